/*
 * Sets the global Physics.gravity to a target vector, either once or as a toggle against the
 * gravity captured at Start. It can also play gravity change sounds through the shared manager's
 * SoundsManager.
 */
using UnityEngine;

public class GravityChangerScript : DefaultAction {

	public bool m_enabled;

	public bool m_switchOnOff;

	private Vector3 m_initialGravity;
	public Vector3 m_targetGravity = new Vector3(0f, -19f, 0f);

	public bool m_playLeftSound;
	public bool m_playRightSound;

	void Start () {
		m_initialGravity = Physics.gravity;

		// An object enabled at start applies the change immediately, right after the initial
		// gravity is captured.
		if (m_enabled) {
			InitAction();
		}
	}

	void Update () {
	
	}

	public override void InitAction () {

		if (m_switchOnOff) {

			// In toggle mode, only leaving the initial gravity plays sounds; returning to it is
			// silent.
			if (Physics.gravity == m_initialGravity) {

				Physics.gravity = m_targetGravity;

				if (m_playLeftSound)
					GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayGravityChangeLeft();
				if (m_playRightSound)
					GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayGravityChangeRight();

			} else {
				Physics.gravity = m_initialGravity;
			}

		} else {

			Physics.gravity = m_targetGravity;

			if (m_playLeftSound)
				GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayGravityChangeLeft();
			if (m_playRightSound)
				GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayGravityChangeRight();

		}
	}

}
