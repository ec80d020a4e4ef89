/*
 * Dims the scene's main light while fading in and spinning a set of child emergency lights, then
 * restores the main light and hides them again. InitAction shows the children and starts the dim
 * phase, and FinishAction switches to the restore phase. FixedUpdate eases intensities each
 * physics step with iTween.FloatUpdate and rotates every child while enabled. The main light is
 * reached through the shared GameplayManagerScript instance.
 */
using UnityEngine;

public class EmergencyLightsScript : DefaultAction {

	public bool m_enabled;

	private bool m_starting;
	private bool m_finishing;

	void Start () {

		m_starting = false;
		m_finishing = false;

		// Children start hidden, and each must carry an EmergencyLightScript, because FixedUpdate
		// reads it from every child.
		foreach (Transform child in transform) {
			child.gameObject.SetActive(false);
		}
	}

	void Update () {

	}

	void FixedUpdate () {

		if (m_enabled) {

			if (m_starting) {

				// The flag is checked before this step's easing, so one more step runs after the
				// light passes 0.08. Easing toward 0.05 always drops it below that threshold,
				// which ends the dim phase.
				if (GameplayManagerScript.mInstance.m_mainLight.GetComponent<Light>().intensity < 0.08f) {
					m_starting = false;
				}

				GameplayManagerScript.mInstance.m_mainLight.GetComponent<Light>().intensity = iTween.FloatUpdate(
					GameplayManagerScript.mInstance.m_mainLight.GetComponent<Light>().intensity,
					0.05f,
					2f);

				foreach (Transform child in transform) {

					child.GetComponent<EmergencyLightScript>().SetIntensity(
						iTween.FloatUpdate(
							child.GetComponent<EmergencyLightScript>().GetIntensity(),
							child.GetComponent<EmergencyLightScript>().GetStartingIntensity(),
							2f));
				}
			}

			if (m_finishing) {

				// The restore phase ends once the main light is within 0.02 of its initial
				// intensity, for example above 0.98 when the initial value is 1.0.
				if (GameplayManagerScript.mInstance.m_mainLight.GetComponent<Light>().intensity > GameplayManagerScript.mInstance.m_mainLightInitialIntensity - 0.02f) {

					m_finishing = false;

					foreach (Transform child in transform) {
						child.gameObject.SetActive(false);
					}

					m_enabled = false;

					GameplayManagerScript.mInstance.ResetMainLight();
				}

				GameplayManagerScript.mInstance.m_mainLight.GetComponent<Light>().intensity = iTween.FloatUpdate(
					GameplayManagerScript.mInstance.m_mainLight.GetComponent<Light>().intensity,
					GameplayManagerScript.mInstance.m_mainLightInitialIntensity,
					2f);

				foreach (Transform child in transform) {

					child.GetComponent<EmergencyLightScript>().SetIntensity(
						iTween.FloatUpdate(
							child.GetComponent<EmergencyLightScript>().GetIntensity(),
							0f,
							2f));
				}
			}

			foreach (Transform child in transform) {
				child.GetComponent<EmergencyLightScript>().Rotate();
			}
		}
	}

	public override void InitAction () {

		foreach (Transform child in transform) {
			child.gameObject.SetActive(true);
		}

		m_enabled = true;
		m_starting = true;
		m_finishing = false;
	}

	public override void FinishAction () {
		m_starting = false;
		m_finishing = true;
	}

}
