/*
 * Shows and hides the popup that appears when no next level can be played. It offers a return to
 * the menu, or a continue that switches to the campaign and starts a game.
 * StartNextLevelNotAvailable fades the popup in. Continue fades the buttons out and starts the
 * game, and a coroutine hides everything shortly after. Escape acts as the menu button only while
 * the gameplay substate is the one for this popup.
 */
using UnityEngine;
using System.Collections;

public class NextLevelNotAvailableControlScript : MonoBehaviour {

	public GameObject m_infoPopup_bg;
	public GameObject m_infoPopup_text;
	public GameObject m_continueButton;
	public GameObject m_menuButton;

	/// <summary>
	/// Blocks repeated continue presses until the coroutine has hidden the popup.
	/// </summary>
	private bool m_restarting;
	/// <summary>
	/// The first showing uses FadeFrom. Later showings must FadeTo 1, because dismissal leaves the
	/// buttons at alpha 0.
	/// </summary>
	private bool m_firstFade;

	// Use this for initialization
	void Start () {
		m_infoPopup_bg.SetActive(false);
		m_infoPopup_text.SetActive(false);

		m_restarting = false;
		m_firstFade = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(GameplaySubstatesManager.GetCurrentGameplaySubstate() == GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_NEXT_LEVEL_NOT_AVAILABLE)
			{
				MenuButtonAfterGameFinishedSingleLevelPressed();
			}
		}
	}

	public void StartNextLevelNotAvailable()
	{
		m_infoPopup_bg.transform.parent.gameObject.SetActive(true);
		// Turns off every child of the popup's parent, so only the four popup objects switched on
		// below are visible.
		foreach(Transform childTrans in m_infoPopup_bg.transform.parent)
		{
			childTrans.gameObject.SetActive(false);
		}

		m_infoPopup_bg.SetActive(true);
		m_infoPopup_text.SetActive(true);
		m_continueButton.SetActive(true);
		m_menuButton.SetActive(true);
		if(m_firstFade == true)
		{
			iTween.FadeFrom(m_infoPopup_bg, 0, 0.5f);
			iTween.FadeFrom(m_infoPopup_text, 0, 0.5f);
			iTween.FadeFrom(m_continueButton, 0, 0.5f);
			iTween.FadeFrom(m_menuButton, 0, 0.5f);
			m_firstFade = false;
		}
		else
		{
			iTween.FadeTo(m_infoPopup_bg, 1, 0.5f);
			iTween.FadeTo(m_infoPopup_text, 1, 0.5f);
			iTween.FadeTo(m_continueButton, 1, 0.5f);
			iTween.FadeTo(m_menuButton, 1, 0.5f);
		}
	}

	public void MenuButtonAfterGameFinishedSingleLevelPressed()
	{
		GameplaySubstatesManager.mInstance.SwitchGameplaySubstate(GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_SWITCH_TO_MAIN_MENU, false, false);
	}
	public void ContinueButtonAfterGameFinishedSingleLevelPressed()
	{
		if(m_restarting == true)
		{
			return;
		}
		m_restarting = true;
		
		iTween.FadeTo(m_continueButton, 0, 0.5f);
		iTween.FadeTo(m_menuButton, 0, 0.5f);

		// The 0.6 s delay lets the 0.5 s button fades finish before the objects are deactivated.
		StartCoroutine(DeactivatePopupAfterDelay(0.6f));
		
		GameplayManagerScript.mInstance.SwitchFromSingleGameToCampaing();
		GameplayManagerScript.mInstance.StartGame(false);
	}

	IEnumerator DeactivatePopupAfterDelay(float p_delay)
	{
		yield return new WaitForSeconds(p_delay);

		// Background and text alpha are restored instantly, so the next showing starts opaque.
		iTween.FadeTo(m_infoPopup_bg, 1, 0);
		iTween.FadeTo(m_infoPopup_text, 1, 0);

		m_infoPopup_bg.SetActive(false);
		m_infoPopup_text.SetActive(false);
		
		m_infoPopup_bg.transform.parent.gameObject.SetActive(false);
		m_continueButton.SetActive(false);
		m_menuButton.SetActive(false);

		m_restarting = false;
	}
}
