using UnityEngine;

public class LookAtTarget : MonoBehaviour {

	public Transform m_target;
	private Transform m_realTarget;

	private bool m_lookAt;

	// Use this for initialization
	void Start () {
		// An object of its own, which Update eases toward the inspector target.
		m_realTarget = new GameObject("LookAtSmoothedTarget").transform;
		m_realTarget.position = m_target.position;
		m_lookAt = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(!m_lookAt)
			return;
		// Factor deltaTime * 10 closes about one sixth of the gap per frame at 60 fps.
		m_realTarget.position = Vector3.Lerp(m_realTarget.position, m_target.position, Time.deltaTime * 10);
		// Aims the main camera, not this object.
		Camera.main.transform.LookAt(m_realTarget);
	}

	public void EnableLookAt(bool p_lookAt)
	{
		m_lookAt = p_lookAt;
	}
}
