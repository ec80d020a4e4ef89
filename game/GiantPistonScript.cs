/*
 * Makes a piston that, when it lands on the floor or when InitAction is called, shakes the camera
 * and blasts every block rigidbody within 100 units from just below it, subject to a cooldown.
 * Blocks the piston strikes directly begin their destruction. When the piston is reusable, it
 * tweens back to its start position and re-enables a sibling support object after the same delay.
 */
using UnityEngine;
using System.Collections;

public class GiantPistonScript : DefaultAction {

	public float m_earthquakeForce = 10000f;
	private bool m_alreadyEarthquaked = false;
	public float m_returnToInitialPositionTime = 3f;
	public bool m_reusable = false;
	private Vector3 m_initialPosition;

	private GameObject m_supportObject;
	private float m_lastExecutionTime;

	void Start() {
		// Set far in the past so that the first call passes the cooldown check.
		m_lastExecutionTime = -999;
		m_initialPosition = transform.position;
		// The support object is the parent's second child, at index 1.
		m_supportObject = transform.parent.GetChild(1).gameObject;
	}

	void Update () {

	}

	public override void InitAction () {

		StartEarthquake();
	}

	private void StartEarthquake () {

		// Any call within m_returnToInitialPositionTime of the last accepted one is dropped, which
		// is 3 seconds by default.
		if (Time.time - m_lastExecutionTime < m_returnToInitialPositionTime) {
			return;
		} else {
			m_lastExecutionTime = Time.time;
		}

		iTween.Stop(this.gameObject);

		Camera.main.GetComponent<ObjectShake>().Shake(0.5f);

		float m_blastRadius = 100f;

		Collider[] colliders = Physics.OverlapSphere(transform.position, m_blastRadius);

		foreach (Collider hit in colliders) {

			if (hit.gameObject != this.gameObject && hit.gameObject.tag.Contains("Block") && hit.rigidbody != null) {

				// Each component is an integer from -100 to 99 divided by 100, so it falls between
				// -1.00 and 0.99.
				Vector3 randomOffset = new Vector3(Random.Range(-100, 100)/100f, Random.Range(-100, 100)/100f, Random.Range(-100, 100)/100f);

				hit.rigidbody.AddExplosionForce(m_earthquakeForce, hit.transform.position + Vector3.down*5f+randomOffset, m_blastRadius);
			}
		}
	}

	void OnCollisionEnter (Collision collision) {
		if (collision.gameObject.tag.Contains("Block")) {
			collision.gameObject.GetComponent<BlockControl>().InitBlockDestruction(Vector3.zero);
		} else if (collision.gameObject.tag.Contains("floor")) {

			StartEarthquake();

			if (m_reusable) {

				iTween.MoveTo(gameObject, m_initialPosition, m_returnToInitialPositionTime);

				StartCoroutine(ReactivateSupportAfterDelay(m_returnToInitialPositionTime));
			}
		}
	}

	IEnumerator ReactivateSupportAfterDelay (float p_delay) {

		yield return new WaitForSeconds(p_delay);

		m_supportObject.SetActive(true);

	}
}
