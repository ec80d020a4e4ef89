using UnityEngine;

public class LookAtTarget : MonoBehaviour {

	public Transform m_target;
	private Transform m_realTarget;

	private bool m_lookAt;

	// Use this for initialization
	void Start () {
		// This assigns the same Transform, so the Lerp in Update moves the inspector target itself
		// toward its own position.
		m_realTarget = m_target;
		m_lookAt = true;
	}
	
	// Update is called once per frame
	void Update () {
		// Factor deltaTime * 10 closes about one sixth of the gap per frame at 60 fps.
		m_realTarget.position = Vector3.Lerp(m_realTarget.position, m_target.position, Time.deltaTime * 10);
		// Aims the main camera, not this object.
		Camera.main.transform.LookAt(m_realTarget);
	}

	public void EnableLookAt(bool p_lookAt)
	{
		// Stored only; Update does not check it.
		m_lookAt = p_lookAt;
	}
}
