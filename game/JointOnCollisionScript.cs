/*
 * Welds this object with a FixedJoint to the first "border" or "rotatingFloor" object it touches,
 * connecting the joint to that object's rigidbody.
 */
using UnityEngine;

public class JointOnCollisionScript : MonoBehaviour {

	private bool m_alreadyJoined = false;

	void Start () {
		m_alreadyJoined = false;
	}

	void Update () {
	
	}

	void OnCollisionEnter (Collision collision) {

		if (!m_alreadyJoined) {
			if (collision.collider.gameObject.CompareTag("border") || collision.collider.gameObject.CompareTag("rotatingFloor")) {
				
				FixedJoint joint = this.gameObject.AddComponent("FixedJoint") as FixedJoint;
				
				joint.connectedBody = collision.collider.gameObject.rigidbody;
				
				// Later collisions add no further joints.
				m_alreadyJoined = true;
				
			}
		}

	}

}
