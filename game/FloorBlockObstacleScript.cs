/*
 * Raises a block by m_moveHeight and lowers it back to its starting height, and reports how fast
 * it moves to the sound manager every frame. A move starts either at random during physics steps
 * or when a ball enters its trigger, but never both, since m_randomInit blocks the trigger path.
 * InitMove queues the rise and the return together. The return's delay counts from that call, not
 * from the end of the rise.
 */
using UnityEngine;

public class FloorBlockObstacleScript : MonoBehaviour {
	
	public float m_moveHeight = 10.0f;
	
	public float m_moveDuration = 1.0f;
	
	private float m_initialPositionY;
	
	public float m_moveDelayBeforeMovingBack = 2.0f;
	
	public bool m_randomInit = false;
	
	public int m_randomProbability = 3000;
	
	public bool m_easeQuadInOut = false;

	private float m_previousMovementSpeed;
	private float m_currentMovementSpeed;
	private Vector3 m_previousPosition;

	// Use this for initialization
	void Start () 
	{
		gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x,gameObject.transform.localScale.y*0.975f,gameObject.transform.localScale.z);
		m_initialPositionY = transform.position.y;
		m_currentMovementSpeed = 0;
		// Update's speed always lies between 0 and 1, so -999 makes the first frame always send a
		// sound update.
		m_previousMovementSpeed = -999;
		m_previousPosition = transform.position;
	}
	
	// Update is called once per frame
	void FixedUpdate () 
	{
		// The exclusive upper bound gives 0 to 2999 with the default 3000, so each physics step
		// has a 1 in 3000 chance. The move starts only while the block sits exactly at its rest
		// height.
		if(m_randomInit && Random.Range(0,m_randomProbability)==1)
		{
			if(transform.position.y==m_initialPositionY)
			{
				InitMove();
			}
		}
	}

	void Update()
	{
		// This is the distance moved since last frame, scaled by 5 and capped at 1. For example,
		// 0.1 units gives 0.5, and 0.3 units gives 1.
		m_currentMovementSpeed = Vector3.Distance(m_previousPosition,transform.position);
		m_currentMovementSpeed*=5;
		if(m_currentMovementSpeed>1)
		{
			m_currentMovementSpeed=1;
		}
		// The sound is updated only when the value changes, and a resting block sends 0 just once.
		if(m_currentMovementSpeed!=m_previousMovementSpeed)
		{
			GameplayManagerScript.mInstance.gameObject.GetComponent<SoundsManager>().UpdateWallMoveSound(m_currentMovementSpeed);
		}
		m_previousMovementSpeed = m_currentMovementSpeed;
		m_currentMovementSpeed = 0;
		m_previousPosition = transform.position;
	}
	
	void OnTriggerEnter(Collider p_collider)
	{
		if(m_randomInit)
		{
			return;
		}
		if(p_collider.gameObject.tag.Equals("ball"))
		{
			// Both the rest height and a zero rigidbody velocity are required before a ball can
			// start another move.
			if(transform.position.y==m_initialPositionY && rigidbody.velocity==Vector3.zero)
			{
				InitMove();
			}
		}
	}

	void InitMove()
	{
		
		if(m_easeQuadInOut)
		{
			LeanTween.moveY(gameObject,gameObject.transform.position.y+m_moveHeight,m_moveDuration).
				setEase(LeanTweenType.easeInOutQuad);
			LeanTween.moveY(gameObject,m_initialPositionY,m_moveDuration).
				setEase(LeanTweenType.easeInOutQuad).
				setDelay(m_moveDelayBeforeMovingBack);
		}
		else
		{
			LeanTween.moveY(gameObject,gameObject.transform.position.y+m_moveHeight,m_moveDuration).
				setEase(LeanTweenType.easeOutQuad);
			LeanTween.moveY(gameObject,m_initialPositionY,m_moveDuration).
				setEase(LeanTweenType.easeInQuad).
				setDelay(m_moveDelayBeforeMovingBack);
		}
	}
}
