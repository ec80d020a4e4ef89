using UnityEngine;

/// <summary>
/// Hides this object, when its flag is set, while the selected language is not English
/// </summary>
public class LocalizeSprite : MonoBehaviour {
	
	/// <summary>
	/// Used in multiple scenarios:
	/// - for labels which have special localization
	/// - for background gradients which do not need localization (other than english)
	/// </summary>
	public bool m_disableOnOtherThanEnglish = true;

	// Use this for initialization
	void Start () {
		// Runs in Start so LocalizationScript has picked its language in OnEnable first.
		if (m_disableOnOtherThanEnglish && LocalizationScript.Instance.GetLanguage () != LocalizationScript.Language.ENGLISH) {
			gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
