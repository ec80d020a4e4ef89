using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Popup shown when the game is finished; it fades in and offers a return to the menu, or a restart
/// from level 1.
/// </summary>
public class GameFinishedControlScript : MonoBehaviour
{
    public GameObject m_infoPopup_bg;
    public GameObject m_infoPopup_text;
    public GameObject m_restartButton;
    public GameObject m_menuButton;

    bool m_restarting;
    bool m_firstFade;

    // Use this for initialization
    void Start()
    {
        m_infoPopup_bg.SetActive(false);
        m_infoPopup_text.SetActive(false);

        m_restarting = false;
        // The first showing fades in from transparent, and later showings fade back to opaque.
        m_firstFade = true;
    }

    // Update is called once per frame
    void Update()
    {
        // check if back button is pressed
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // if we are in game finished state, return to main menu state
            if (GameplaySubstatesManager.GetCurrentGameplaySubstate() == GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_GAME_FINISHED)
            {
                MenuButtonAfterGameFinishedPressed();
            }
        }
    }

    // method executed at start of this game state
    public void StartGameFinished()
    {
        // set parent of this object active
        m_infoPopup_bg.transform.parent.gameObject.SetActive(true);
        // deactivate all its children
        foreach (Transform child in m_infoPopup_bg.transform.parent)
        {
            // Sibling popups under the same parent are hidden so only this popup is shown.
            child.gameObject.SetActive(false);
        }

        // show itself
        m_infoPopup_bg.SetActive(true);
        m_infoPopup_text.SetActive(true);
        m_menuButton.SetActive(true);

        // fade animation
        if (m_firstFade)
        {
            // FadeFrom animates from alpha 0 to the current alpha, so it only suits the first
            // showing, while the objects are still at full alpha.
            iTween.FadeFrom(m_infoPopup_bg, 0.0f, 0.5f);
            iTween.FadeFrom(m_infoPopup_text, 0.0f, 0.5f);
            iTween.FadeFrom(m_menuButton, 0.0f, 0.5f);

            m_firstFade = false;
        }
        else
        {
            // Later showings start from the alpha a restart leaves behind, so they fade to full
            // alpha instead.
            iTween.FadeTo(m_infoPopup_bg, 1.0f, 0.5f);
            iTween.FadeTo(m_infoPopup_text, 1.0f, 0.5f);
            iTween.FadeTo(m_menuButton, 1.0f, 0.5f);
        }
    }

    // listeners
    public void MenuButtonAfterGameFinishedPressed()
    {
        // switch to main menu state
        GameplaySubstatesManager.mInstance.SwitchGameplaySubstate(GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_SWITCH_TO_MAIN_MENU, false, false);
    }

    public void RestartButtonAfterGameFinishedPressed()
    {
        // Ignores repeated taps until the hide coroutine clears the flag after 0.6 s.
        if (m_restarting)
        {
            return;
        }

        m_restarting = true;

        // fade animation
        iTween.FadeTo(m_menuButton, 0.0f, 0.5f);
        // deactivate popup after delay
        StartCoroutine(DeactivatePopupAfterDelay(0.6f));

        // restart game
        GameplayManagerScript.mInstance.SetCurrentLevel(1, true);
        GameplayManagerScript.mInstance.StartGame(false);
    }

    // deactivate popup after delay
    IEnumerator DeactivatePopupAfterDelay(float p_delay)
    {
        yield return new WaitForSeconds(p_delay);

        // hide itself without animation
        iTween.FadeTo(m_infoPopup_bg, 1.0f, 0.0f);
        iTween.FadeTo(m_infoPopup_text, 1.0f, 0.0f);
        m_infoPopup_bg.SetActive(false);
        m_infoPopup_text.SetActive(false);
        // deactivate its parent gameobject
        m_infoPopup_bg.transform.parent.gameObject.SetActive(false);
        // deactivate button
        m_menuButton.SetActive(false);

        m_restarting = false;
    }
}
