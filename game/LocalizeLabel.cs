using UnityEngine;

/// <summary>
/// The localize label, consider calling this localizeTextMesh script instead
/// </summary>
public class LocalizeLabel : MonoBehaviour {

	/// <summary>
	/// whether the tk2dTextMesh on this object gets localized
	/// </summary>
	public bool m_localizetk2dTextMesh = true;

	// Use this for initialization
	void Awake () {
		// Do not Start() it, Awake is better
		if (m_localizetk2dTextMesh) {
			(gameObject.GetComponent("tk2dTextMesh") as tk2dTextMesh).text = LocalizationScript.Instance.GetLocalizedText((gameObject.GetComponent("tk2dTextMesh") as tk2dTextMesh).text);
            (gameObject.GetComponent("tk2dTextMesh") as tk2dTextMesh).maxChars = (gameObject.GetComponent("tk2dTextMesh") as tk2dTextMesh).text.Length * 2;

        }
	}
	
	void Start () {	
	}
}
