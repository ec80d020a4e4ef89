/*
 * Moves the object in two frame-counted effects run from Update. A shake jitters it until a time
 * limit and then snaps it back. A bounce jumps it once by a vector, then eases x and z back toward
 * the saved position. Both effects use private flags, counters and saved positions, most of which
 * Reset returns to zero or false.
 */
using UnityEngine;

public class ObjectShake : MonoBehaviour {
	private float m_shakeStartTime = 0;
	private float m_shakeTimeLimit = 0;
	private bool m_shakeInProgress = false;

	private bool m_bounceInProgress = false;

	private Vector3 m_positionBeforeShake;
	/// <summary>
	/// A zero value means there is no bounce to return from, so a saved position exactly at the
	/// origin is treated the same way.
	/// </summary>
	private Vector3 m_positionBeforeBounce;

	private int m_shakeCounter;
	private int m_bounceCounter;
	private Vector3 m_bounceVector;
	private Vector3 m_tempMoveBackVector;
	private Vector3 m_positionTarget;

	private bool m_randomShake = false;

	void Start()
	{
		Reset();
	}

	public void Reset()
	{
		m_shakeInProgress = false;
		m_randomShake = false;

		m_shakeStartTime = 0;

		m_positionBeforeShake = Vector3.zero;
		m_positionBeforeBounce = Vector3.zero;
		m_bounceVector = Vector3.zero;
		m_tempMoveBackVector = Vector3.zero;
		m_positionTarget = Vector3.zero;

		m_shakeCounter = 0;
		m_bounceCounter = 0;
	}
	
	void Update () {
		if(m_shakeInProgress == true)
		{
			m_shakeCounter++;
			float t_timeElapsed = (Time.time - m_shakeStartTime);

			// Odd frames add a random offset from -0.05 to 0.049 on each axis, and even frames
			// snap back, so the jitter never drifts.
			if(m_shakeCounter % 2 != 0)
			{
				transform.Translate((Random.Range(0,100) - 50)/1000f, (Random.Range(0,100) - 50)/1000f, (Random.Range(0,100) - 50)/1000f);
			}
			else
			{
				transform.position = m_positionBeforeShake;
			}

			// The time check runs after the move, so the last frame always ends at the saved
			// position.
			if(t_timeElapsed > m_shakeTimeLimit)
			{
				m_shakeInProgress = false;
				m_shakeCounter = 0;
				transform.position = m_positionBeforeShake;
			}
		}
		if(m_bounceInProgress == true)
		{
			m_bounceCounter++;

			// The bounce is a single world-space jump on the first frame. The next frame ends it
			// and zeroes the counter, so the return phase counts up from 1.
			if(m_bounceCounter == 1)
			{
				transform.Translate(m_bounceVector, Space.World);
			}
			else
			{
				m_bounceInProgress = false;
				m_bounceCounter = 0;
			}
		}
		else
		{
			if(m_positionBeforeBounce != Vector3.zero)
			{
				m_bounceCounter++;
				if(m_bounceCounter < 50)
				{
					// Subtracting this offset from the current position gives
					// m_positionBeforeBounce again, so the target is the saved position.
					Vector3 t_dirVector =  transform.position - m_positionBeforeBounce;
					m_positionTarget = transform.position - t_dirVector;

					// y is left alone. The fraction grows with the counter: at 25, x and z close
					// half the remaining gap, and from 50 on nothing moves.
					transform.position = new Vector3(
						          					Mathf.Lerp( transform.position.x, //target position
				                                              m_positionTarget.x,//source position
				                                              m_bounceCounter/50f),//current distance
				                          			transform.position.y,
				              						Mathf.Lerp( transform.position.z, //target position
				                                              m_positionTarget.z,//source position
				                                              m_bounceCounter/50f)//current distance
				              		   					);

					m_tempMoveBackVector = new Vector3(	
						                      			Mathf.Lerp( transform.position.x, //target position
				                                              	     m_positionBeforeBounce.x,//source position
				                                              	     m_bounceCounter/50f),//current distance
				                                  		0f,
			                  							Mathf.Lerp( transform.position.z, //target position
				                                              		 m_positionBeforeBounce.z,//source position
				                                              		 m_bounceCounter/50f)//current distance
			              							);


				}
			}
		}
	}

	public void Shake(float p_shakeTime)
	{
	}
	
	public void Bounce(Vector3 p_bounceVector)
	{
	}
}
