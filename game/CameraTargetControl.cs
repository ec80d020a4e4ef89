using UnityEngine;

/// <summary>
/// The point the camera follows: it eases toward the first ball in play and goes back to where it stood
/// on Reset.
/// </summary>
public class CameraTargetControl : MonoBehaviour
{
	public float m_followSpeed = 2.0f;
	
	private Vector3 m_startPosition;
	
	void Awake()
	{
		m_startPosition = transform.position;
	}
	
	void Update()
	{
		GameObject ball = BallControl.GetFirstActiveBall();
		if(ball != null && BallControl.IsAnyBallStarter())
		{
			transform.position = Vector3.Lerp(transform.position, ball.transform.position, m_followSpeed * Time.deltaTime);
		}
	}
	
	public void Reset()
	{
		transform.position = m_startPosition;
	}
}
