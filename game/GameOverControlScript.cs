/*
 * Shows and hides the game-over popup. StartGameOver activates the popup under its parent,
 * choosing the campaign or single-game text by IsCampaing, and fades it in. The continue button
 * fades the buttons out, schedules a coroutine that hides the popup 0.6 s later, continues the
 * campaign if one is running, and restarts play through StartGame(true). The menu button, or
 * Escape in the all-lives-lost substate, switches to the main menu. m_restarting blocks repeat
 * continue presses until the coroutine clears it, and m_firstFade picks FadeFrom on the first show
 * and FadeTo on later ones.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameOverControlScript : MonoBehaviour
{
    public GameObject m_infoPopup_bg;
    public GameObject m_infoPopup_text;
    public GameObject m_infoPopup_text_singleGame;
    public GameObject m_continueButton;
    public GameObject m_menuButton;

    // restarting
    bool m_restarting;
    /// <summary>
    /// Later shows use FadeTo 1 because continuing fades both buttons to 0, and the coroutine
    /// resets only the background and text alpha.
    /// </summary>
    bool m_firstFade;

    // Use this for initialization
    void Start()
    {
        m_infoPopup_bg.SetActive(false);
        m_infoPopup_text.SetActive(false);
        m_infoPopup_text_singleGame.SetActive(false);

        m_restarting = false;
        m_firstFade = true;
    }

    // Update is called once per frame
    void Update()
    {
        // check if back button is pressed
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // if we are in all lives lost state, return to main menu state
            if (GameplaySubstatesManager.GetCurrentGameplaySubstate() == GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_ALL_LIVES_LOST)
            {
                // Update runs in every substate, so Escape is handled only while all lives are
                // lost.
                MenuButtonAfterGameOverPressed();
            }
        }
    }

    // method executed at start of this game state
    public void StartGameOver()
    {
        // set parent of this object active
        m_infoPopup_bg.transform.parent.gameObject.SetActive(true);
        // deactivate all its children
        foreach (Transform child in m_infoPopup_bg.transform.parent)
        {
            // Every child of the parent is switched off first, so only the pieces activated below
            // are visible.
            child.gameObject.SetActive(false);
        }

        // show itself
        m_infoPopup_bg.SetActive(true);
        // The coroutine repeats this IsCampaing check to choose which text to hide, so the mode
        // must not change while the popup is shown.
        if (GameplayManagerScript.mInstance.IsCampaing())
        {
            m_infoPopup_text.SetActive(true);
        }
        else
        {
            m_infoPopup_text_singleGame.SetActive(true);
        }
        m_continueButton.SetActive(true);
        m_menuButton.SetActive(true);

        // fade animation
        if (m_firstFade)
        {
            iTween.FadeFrom(m_infoPopup_bg, 0.0f, 0.5f);
            if (GameplayManagerScript.mInstance.IsCampaing())
            {
                iTween.FadeFrom(m_infoPopup_text, 0.0f, 0.5f);
            }
            else
            {
                iTween.FadeFrom(m_infoPopup_text_singleGame, 0.0f, 0.5f);
            }
            iTween.FadeFrom(m_continueButton, 0.0f, 0.5f);
            iTween.FadeFrom(m_menuButton, 0.0f, 0.5f);

            m_firstFade = false;
        }
        else
        {
            iTween.FadeTo(m_infoPopup_bg, 1.0f, 0.5f);
            if (GameplayManagerScript.mInstance.IsCampaing())
            {
                iTween.FadeTo(m_infoPopup_text, 1.0f, 0.5f);
            }
            else
            {
                iTween.FadeTo(m_infoPopup_text_singleGame, 1.0f, 0.5f);
            }
            iTween.FadeTo(m_continueButton, 1.0f, 0.5f);
            iTween.FadeTo(m_menuButton, 1.0f, 0.5f);
        }
    }

    // listeners
    public void MenuButtonAfterGameOverPressed()
    {
        // switch to main menu state
        GameplaySubstatesManager.mInstance.SwitchGameplaySubstate(GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_SWITCH_TO_MAIN_MENU, false, false);
    }

    public void ContinueButtonAfterGameOverPressed()
    {
        // continue
        if (m_restarting)
        {
            // A press within the 0.6 s before the coroutine clears the flag is ignored, so
            // StartGame is not called twice.
            return;
        }

        m_restarting = true;

        // fade animation
        iTween.FadeTo(m_continueButton, 0.0f, 0.5f);
        iTween.FadeTo(m_menuButton, 0.0f, 0.5f);
        // deactivate popup after delay
        StartCoroutine(DeactivatePopupAfterDelay(0.6f));

        // continue game
        if (GameplayManagerScript.mInstance.IsCampaing())
        {
            // Only a campaign needs ContinueCompaing; both modes then restart through StartGame.
            GameplayManagerScript.mInstance.ContinueCompaing();
        }
        GameplayManagerScript.mInstance.StartGame(true);
    }

    // deactivate popup after delay
    IEnumerator DeactivatePopupAfterDelay(float p_delay)
    {
        // The 0.6 s wait outlasts the 0.5 s button fades, so the buttons finish fading before they
        // are deactivated.
        yield return new WaitForSeconds(p_delay);

        // hide itself without animation
        iTween.FadeTo(m_infoPopup_bg, 1.0f, 0.0f);
        // The zero-duration FadeTo to 1 just before this leaves the background opaque for the next
        // show.
        m_infoPopup_bg.SetActive(false);
        if (GameplayManagerScript.mInstance.IsCampaing())
        {
            iTween.FadeTo(m_infoPopup_text, 1.0f, 0.0f);
            m_infoPopup_text.SetActive(false);
        }
        else
        {
            iTween.FadeTo(m_infoPopup_text_singleGame, 1.0f, 0.0f);
            m_infoPopup_text_singleGame.SetActive(false);
        }

        // deactivate its parent gameobject
        m_infoPopup_bg.transform.parent.gameObject.SetActive(false);
        // deactivate buttons
        m_continueButton.SetActive(false);
        m_menuButton.SetActive(false);

        // The flag is cleared only after everything is hidden, so continue works again on the next
        // game over.
        m_restarting = false;
    }
}
