/*
 * Keeps a mirrored copy of the shared pad, offset by m_positionShift. The copy is created on Start
 * when enabled or by InitAction, and destroyed by FinishAction or when this object is destroyed.
 */
using UnityEngine;

public class PadClonerScript : DefaultAction {

	public bool m_enabled = true;

	private GameObject m_orginalPadObject;

	private GameObject m_clonedPadObject;

	public Vector3 m_positionShift = new Vector3(0, 0, 20f);

	void Start () {

		m_orginalPadObject = GameplayManagerScript.mInstance.m_padObject;
	
		if (m_enabled) {
			ClonePad();
		}
	}

	void Update () {
	
	}

	private Vector3 tmpVector3;
	void FixedUpdate () {

		if (m_enabled) {
	
			tmpVector3 = m_clonedPadObject.transform.position;
			// Only x tracks the original pad; y and z stay where the copy was placed, for example
			// 20 units along z with the default shift.
			tmpVector3.x = m_orginalPadObject.transform.position.x + m_positionShift.x;
			m_clonedPadObject.transform.position = tmpVector3;
		}
	}

	public override void InitAction() {

		ClonePad();
		m_enabled = true;
	}

	public override void FinishAction() {

		Destroy(m_clonedPadObject);
		m_enabled = false;
	}

	private void ClonePad () {
		m_clonedPadObject = Instantiate(m_orginalPadObject, m_orginalPadObject.transform.position + m_positionShift, m_orginalPadObject.transform.rotation) as GameObject;
		// The copy faces the opposite way to the original.
		m_clonedPadObject.transform.Rotate(0f, 180f, 0f);
		m_clonedPadObject.GetComponent<PadControl>().SetClone(true);
	}

	void OnDestroy () {

		FinishAction();
	}

}
