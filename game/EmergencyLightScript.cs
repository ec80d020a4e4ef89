/*
 * Dims and restores a Light on the same object. Start records the light's configured intensity and
 * then switches it off, so a later SetIntensityToDefault brings back that recorded value rather
 * than zero.
 */
using UnityEngine;

public class EmergencyLightScript : MonoBehaviour {

	private float m_startingIntensity;
	
	public float m_rotationSpeed = 1.0f;

	// Use this for initialization
	void Start () {
		m_startingIntensity = gameObject.GetComponent<Light>().intensity;
		SetIntensityToZero();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Rotate()
	{	
		// Each call turns the object by m_rotationSpeed degrees around its own X axis, so it only
		// spins while something keeps calling this.
		transform.Rotate(m_rotationSpeed,0 , 0, Space.Self);
	}

	public void SetIntensityToZero()
	{
		gameObject.GetComponent<Light>().intensity = 0;
	}

	public void SetIntensityToDefault()
	{
		gameObject.GetComponent<Light>().intensity = m_startingIntensity;
	}

	public void SetIntensity(float p_val)
	{
		gameObject.GetComponent<Light>().intensity = p_val;
	}

	public float GetIntensity()
	{
		return gameObject.GetComponent<Light>().intensity;
	}

	public float GetStartingIntensity()
	{
		return m_startingIntensity;
	}
}
