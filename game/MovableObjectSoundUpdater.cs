/*
 * Turns how far the object moved in each physics step into a 0–1 level for the wall-move sound.
 * The level goes to the SoundsManager only when it changes.
 */
using UnityEngine;

public class MovableObjectSoundUpdater : MonoBehaviour {
	
	private float m_previousMovementSpeed;
	private float m_currentMovementSpeed;
	private Vector3 m_previousPosition;
	
	// Use this for initialization
	void Start () {
		m_currentMovementSpeed = 0;
		// -999 can never equal a computed level, so the first step always reports.
		m_previousMovementSpeed = -999;
		m_previousPosition = transform.position;
	}
	
	void FixedUpdate () {
		UpdateMovementSound();
	}
	
	private void UpdateMovementSound()
	{
		m_currentMovementSpeed = Vector3.Distance(m_previousPosition, transform.position);
		// Example: moving 0.1 units in one step gives 0.5; moving 0.2 or more clamps to 1.
		m_currentMovementSpeed *= 5;
		if(m_currentMovementSpeed > 1)
		{
			m_currentMovementSpeed = 1;
		}
		if(m_currentMovementSpeed != m_previousMovementSpeed)
		{
			GameplayManagerScript.mInstance.gameObject.GetComponent<SoundsManager>().UpdateWallMoveSound(m_currentMovementSpeed);
		}
		m_previousMovementSpeed = m_currentMovementSpeed;
		m_currentMovementSpeed = 0;
		m_previousPosition = transform.position;
	}
}
