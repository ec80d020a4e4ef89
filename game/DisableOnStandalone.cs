/*
 * On Awake, sets the object's active state and its box collider's enabled flag from inspector
 * flags, checked in a fixed order so a later matching flag overrides an earlier one.
 */
using UnityEngine;

public class DisableOnStandalone : MonoBehaviour
{
    public bool m_disableOnStandalone = true;
    public bool m_enableOnStandalone;
    public bool m_disableOnIOS;
    public bool m_disableOnAndroid;
    public bool m_disableColliderOnStandalone;
    public bool m_workInEditor = true;

    private void Awake() {
        if (m_disableOnStandalone == true) {
            this.gameObject.SetActive(true);
        }
        // Checked after the first flag, so with both set the object ends up inactive.
        if (m_enableOnStandalone == true) {
            this.gameObject.SetActive(false);
        }
        // Needs a BoxCollider on this same object, or reading its enabled flag fails.
        if (m_disableColliderOnStandalone == true) {
            this.gameObject.GetComponent<BoxCollider>().enabled = true;
        }
        if (m_disableOnAndroid == true) {
            this.gameObject.SetActive(false);
        }
    }
}
