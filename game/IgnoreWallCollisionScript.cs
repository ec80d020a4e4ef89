/*
 * On contact, stops colliding with "border" objects, and on a "conveyorBelt" it locks its vertical
 * position and all rotation.
 */
using UnityEngine;

public class IgnoreWallCollisionScript : MonoBehaviour {

	void Start () {

	}

	void Update () {
	
	}

	void OnCollisionEnter (Collision collision) {

		if (collision.gameObject.CompareTag("border")) {

			Physics.IgnoreCollision(this.rigidbody.collider, collision.collider);

		}

		if (collision.gameObject.CompareTag("conveyorBelt")) {
			// This replaces any previous constraints rather than adding to them.
			rigidbody.constraints = RigidbodyConstraints.FreezePositionY
				| RigidbodyConstraints.FreezeRotation;
		}

	}

}
