/*
 * Drives the end-of-level results screen. InitAfterLevelAnims first calls Reset, which puts the
 * labels, buttons and texts back to their captured starting state, and then starts a coroutine
 * that fades in the background, the labels and finally the buttons one after another. Most labels
 * hold an "xxx" placeholder, which is replaced at fade-in time with the level number, the scores
 * or the stored high score, and campaign and single play each pick their own label set. While the
 * gameplay substate is level-finished, Update watches the screen orientation and tweens the UI
 * camera's zoom between 1.4 in landscape and 1.0 in portrait. FadeInCompleted exposes a flag that
 * is set once the sequence reaches the buttons.
 */
using UnityEngine;
using System.Collections;

public class AfterLevelItemsAnims : MonoBehaviour
{

    public GameObject m_levelNumberLabel;
    public GameObject m_levelNumberLabelBigger;

    public GameObject m_levelFinishedLabel;

    public GameObject m_levelScoreLabel;
    public GameObject m_levelScoreLabelBigger;
    public GameObject m_levelScoreValueLabel;

    public GameObject m_levelScoreLabel_singlePlay;
    public GameObject m_levelScoreLabel_singlePlayBigger;
    public GameObject m_levelScoreValueLabel_singlePlay;

    public GameObject m_totalScoreLabel;
    public GameObject m_totalScoreLabelBigger;
    public GameObject m_totalScoreValueLabel;

    public GameObject m_levelRecordLabel;
    public GameObject m_levelRecordLabelBigger;

    public GameObject m_levelRecordLabel_singlePlay;
    public GameObject m_levelRecordLabel_singlePlayBigger;

    public GameObject m_newRecordLabel;
    public GameObject m_newRecordLabelBigger;

    public GameObject m_buttonContinue;
    public GameObject m_buttonRestart;
    public GameObject m_buttonMenu;

    public GameObject m_background;

    public GameObject m_disableAds;

    /// <summary>
    /// Starting positions are snapshotted on the first Reset; a zero record-label position is what
    /// marks them as not yet captured.
    /// </summary>
    Vector3 m_newRecordLabelInitialPosition = Vector3.zero;
    Vector3 m_buttonContinueInitialPosition = Vector3.zero;
    Vector3 m_buttonRestartInitialPosition = Vector3.zero;
    Vector3 m_buttonMenuInitialPosition = Vector3.zero;

    /// <summary>
    /// Template texts that still contain the "xxx" placeholder, kept so each run replaces the
    /// placeholder in a fresh copy.
    /// </summary>
    string m_initialLevelNumberString;
    string m_initialScoreString;
    string m_initialHighScoreString;

    string m_minutesS;
    string m_secondsS;
    string m_subsecondsS;

    int m_minutesCounting;
    int m_secondsCounting;
    int m_subsecondsCounting;

    /// <summary>
    /// Cleared by Reset, set at the end of InitAfterLevelAnimsEnum and read through
    /// FadeInCompleted.
    /// </summary>
    bool m_fadeInCompleted;

    void Awake()
    {
    }

    /// <summary>
    /// The first call (record label position still zero) snapshots positions and placeholder texts,
    /// and every call restores them. The restore matters because the fade methods replace "xxx" in
    /// place, so a second run without it would find no placeholder and keep showing the previous
    /// values. All referenced labels and buttons must be assigned. A record label that really sits
    /// at the origin would make the snapshot run again on every call.
    /// </summary>
    void Reset()
    {
        if (m_newRecordLabelInitialPosition == Vector3.zero)
        {
            m_newRecordLabelInitialPosition = m_newRecordLabel.transform.position;
            m_buttonContinueInitialPosition = m_buttonContinue.transform.position;
            m_buttonRestartInitialPosition = m_buttonRestart.transform.position;
            m_buttonMenuInitialPosition = m_buttonMenu.transform.position;
            m_initialLevelNumberString = m_levelNumberLabel.GetComponentInChildren<tk2dTextMesh>().text;
            m_initialScoreString = m_levelScoreValueLabel.GetComponentInChildren<tk2dTextMesh>().text;
            m_initialHighScoreString = m_levelRecordLabel.GetComponentInChildren<tk2dTextMesh>().text;
        }

        m_newRecordLabel.transform.position = m_newRecordLabelInitialPosition;

        m_buttonContinue.transform.position = m_buttonContinueInitialPosition;
        m_buttonRestart.transform.position = m_buttonRestartInitialPosition;
        m_buttonMenu.transform.position = m_buttonMenuInitialPosition;

        m_levelNumberLabel.GetComponentInChildren<tk2dTextMesh>().text = m_initialLevelNumberString;

        m_levelScoreValueLabel.GetComponentInChildren<tk2dTextMesh>().text = m_initialScoreString;
        // The single-play and total score value labels are restored from the level score label's
        // template, so all three are expected to start with the same text.
        m_levelScoreValueLabel_singlePlay.GetComponentInChildren<tk2dTextMesh>().text = m_initialScoreString;
        m_totalScoreValueLabel.GetComponentInChildren<tk2dTextMesh>().text = m_initialScoreString;
        // Both record labels share the campaign record label's template text in the same way.
        m_levelRecordLabel.GetComponentInChildren<tk2dTextMesh>().text = m_initialHighScoreString;
        m_levelRecordLabel_singlePlay.GetComponentInChildren<tk2dTextMesh>().text = m_initialHighScoreString;

        m_minutesCounting = 0;
        m_secondsCounting = 0;
        m_subsecondsCounting = 0;


        m_fadeInCompleted = false;

        // The zoom is applied after a 0.25 s delay. m_updateScale is cleared and the current
        // orientation recorded so that Update reacts only to later rotations.
        StartCoroutine(SetInitialHUDScaleAfterDelay(0.25f));
        m_updateScale = false;

        if (Screen.width > Screen.height)
        {
            m_wasHorizontal = true;
        }
        else
        {
            m_wasHorizontal = false;
        }
    }

    /// <summary>
    /// Sets the zoom directly, with no tween: 1.4 when wider than tall, otherwise 1.0. A square
    /// screen counts as portrait because the comparison is strict.
    /// </summary>
    System.Collections.IEnumerator SetInitialHUDScaleAfterDelay(float p_delay)
    {
        yield return new WaitForSeconds(p_delay);

        if (Screen.width > Screen.height)
        {
            UpdateZoomFactor(1.4f);
        }
        else
        {
            UpdateZoomFactor(1.0f);
        }
    }

    public GameObject m_UICamera;
    bool m_updateScale;
    bool m_wasHorizontal;
    /// <summary>
    /// Runs only in the level-finished substate. A rotation away from the recorded orientation
    /// raises m_updateScale, and the zoom is then tweened from its current value over 0.1 s. For
    /// example, with m_wasHorizontal true and a screen of 720x1280, the zoom tweens toward 1.0 and
    /// m_wasHorizontal becomes false. A square screen matches neither test and changes nothing.
    /// </summary>
    void Update()
    {
        if (GameplaySubstatesManager.GetCurrentGameplaySubstate() == GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_LEVEL_FINISHED)
        {

            if (m_wasHorizontal && Screen.width < Screen.height) // Mark to update vertical
            {
                m_updateScale = true;
            }
            else
                if (!m_wasHorizontal && Screen.width > Screen.height) // Mark to update horizontal
                {
                    m_updateScale = true;
                }

            if (m_updateScale)
            {
                if (Screen.width > Screen.height)
                {
                    if (!m_wasHorizontal)
                    {
                        // LeanTween calls UpdateZoomFactor by name with values interpolated from
                        // the current zoom to 1.4.
                        LeanTween.value(gameObject, "UpdateZoomFactor", m_UICamera.GetComponent<tk2dCamera>().ZoomFactor, 1.4f, 0.1f);
                        m_wasHorizontal = true;
                    }
                }
                else
                {
                    if (m_wasHorizontal)
                    {
                        LeanTween.value(gameObject, "UpdateZoomFactor", m_UICamera.GetComponent<tk2dCamera>().ZoomFactor, 1.0f, 0.1f);
                        m_wasHorizontal = false;
                    }
                }

                m_updateScale = false;
            }
        }
    }

    /// <summary>
    /// The target of the LeanTween value tweens; m_UICamera must carry a tk2dCamera.
    /// </summary>
    public void UpdateZoomFactor(float p_value)
    {
        m_UICamera.GetComponent<tk2dCamera>().ZoomFactor = p_value;
    }

    /// <summary>
    /// A near-instant (0.01 s) tween back to the portrait zoom of 1.0.
    /// </summary>
    public void ResetUICameraZoom()
    {
        LeanTween.value(gameObject, "UpdateZoomFactor", m_UICamera.GetComponent<tk2dCamera>().ZoomFactor, 1.0f, 0.01f);
    }

    #region Numbers settings
    /// <summary>
    /// Reset must run before the coroutine so the placeholders and positions are back in place when
    /// the fades begin replacing text.
    /// </summary>
    public void InitAfterLevelAnims(float p_delay)
    {
        Reset();
        StartCoroutine(InitAfterLevelAnimsEnum(p_delay));
    }

    /// <summary>
    /// Each step waits 0.25 s after p_delay. Campaign runs 8 steps (2.0 s) before the record check
    /// and single play runs 6 (1.5 s); a new record adds another 0.45 s before the buttons.
    /// </summary>
    IEnumerator InitAfterLevelAnimsEnum(float p_delay)
    {

        yield return new WaitForSeconds(p_delay);

        FadeInBackground();
        yield return new WaitForSeconds(0.25f);

        FadeInLevelNumberLabel();
        yield return new WaitForSeconds(0.25f);


        FadeInLevelFinisedLabel();
        yield return new WaitForSeconds(0.25f);

        // Both branches share the score and high-score steps; only campaign adds the total score
        // label and value.
        if (GameplayManagerScript.mInstance.IsCampaing())
        {
            FadeInLevelScoreLabel();
            yield return new WaitForSeconds(0.25f);

            FadeInLevelScoreValueLabel();
            yield return new WaitForSeconds(0.25f);

            FadeInLevelHighScoreLabel();
            yield return new WaitForSeconds(0.25f);

            FadeInTotalScoreLabel();
            yield return new WaitForSeconds(0.25f);

            FadeInTotalScoreValueLabel();
            yield return new WaitForSeconds(0.25f);
        }
        else
        {
            FadeInLevelScoreLabel();
            yield return new WaitForSeconds(0.25f);

            FadeInLevelScoreValueLabel();
            yield return new WaitForSeconds(0.25f);

            FadeInLevelHighScoreLabel();
            yield return new WaitForSeconds(0.25f);

        }

        // Calculate whether current score is greater than high score before yeilding return
        int previousLevelHighScore = PlayerPrefs.GetInt("PreviousLevelHighScore" + (GameplayManagerScript.mInstance.GetCurrentLevel()-1));
        int newLevelScore = GameplayManagerScript.mInstance.GetLevelScore();
        // The key uses the current level minus one, the same key FadeInLevelHighScoreLabel
        // displays. For example, level 5 reads "PreviousLevelHighScore4". A missing key reads as
        // 0, so any positive score counts as a new record.
        if (newLevelScore > previousLevelHighScore)
        {
            // The record label slides in first, and its looping fade starts 0.25 s later.
            MoveInNewLevelRecordLabel();
            yield return new WaitForSeconds(0.25f);

            // Add color tween to this
            InitNewLevelRecordColorTween();
            yield return new WaitForSeconds(0.2f);


        }

        // The flag is set right after the button fades start, so those fades may still be running
        // when FadeInCompleted returns true.
        MoveInButtons();

        m_fadeInCompleted = true;
    }


    /// <summary>
    /// The background fades only to 0.75, leaving the scene behind it partly visible.
    /// </summary>
    void FadeInBackground()
    {

        Hashtable itweenArgs = new Hashtable();
        itweenArgs.Add("amount", 0.75f);
        itweenArgs.Add("time", 0.25f);
        itweenArgs.Add("easetype", iTween.EaseType.linear);

        iTween.FadeTo(m_background, itweenArgs);
    }


    void FadeInLevelNumberLabel()
    {

        // The placeholder becomes "level minus one / level count". For example, GetCurrentLevel 5
        // with s_levelsCount 60 gives "4/60".
        m_levelNumberLabel.GetComponentInChildren<tk2dTextMesh>().text = m_levelNumberLabel.GetComponentInChildren<tk2dTextMesh>().text.Replace("xxx", (GameplayManagerScript.mInstance.GetCurrentLevel() - 1).ToString() + "/" + LevelControl.s_levelsCount.ToString());

        Hashtable itweenArgs = new Hashtable();
        itweenArgs.Add("amount", 1.0f);
        itweenArgs.Add("time", 0.25f);
        itweenArgs.Add("easetype", iTween.EaseType.linear);

        iTween.FadeTo(m_levelNumberLabel, itweenArgs);
    }

    void FadeInLevelFinisedLabel()
    {

        Hashtable itweenArgs = new Hashtable();
        itweenArgs.Add("amount", 1.0f);
        itweenArgs.Add("time", 0.25f);
        itweenArgs.Add("easetype", iTween.EaseType.linear);

        iTween.FadeTo(m_levelFinishedLabel, itweenArgs);
    }

    /// <summary>
    /// Always returns true; the coroutine ignores the result.
    /// </summary>
    bool FadeInLevelScoreLabel()
    {

        Hashtable itweenArgs = new Hashtable();
        itweenArgs.Add("amount", 1.0f);
        itweenArgs.Add("time", 0.25f);
        itweenArgs.Add("easetype", iTween.EaseType.linear);

        if (GameplayManagerScript.mInstance.IsCampaing())
        {
            iTween.FadeTo(m_levelScoreLabel, itweenArgs);
        }
        else
        {
            iTween.FadeTo(m_levelScoreLabel_singlePlay, itweenArgs);
        }

        return true;

    }

    bool FadeInLevelScoreValueLabel()
    {
        // The score goes into the campaign or single-play value label, matching the label set
        // faded in by FadeInLevelScoreLabel.
        int currentLevelLastScore = GameplayManagerScript.mInstance.GetLevelScore();
        if (GameplayManagerScript.mInstance.IsCampaing())
        {
            m_levelScoreValueLabel.GetComponentInChildren<tk2dTextMesh>().text = m_levelScoreValueLabel.GetComponentInChildren<tk2dTextMesh>().text.Replace("xxx", currentLevelLastScore.ToString());
        }
        else
        {
            m_levelScoreValueLabel_singlePlay.GetComponentInChildren<tk2dTextMesh>().text = m_levelScoreValueLabel_singlePlay.GetComponentInChildren<tk2dTextMesh>().text.Replace("xxx", currentLevelLastScore.ToString());
        }


        Hashtable itweenArgs = new Hashtable();
        itweenArgs.Add("amount", 1.0f);
        itweenArgs.Add("time", 0.25f);
        itweenArgs.Add("easetype", iTween.EaseType.linear);

        if (GameplayManagerScript.mInstance.IsCampaing())
        {
            iTween.FadeTo(m_levelScoreValueLabel, itweenArgs);
        }
        else
        {
            iTween.FadeTo(m_levelScoreValueLabel_singlePlay, itweenArgs);
        }

        return true;

    }

    bool FadeInTotalScoreLabel()
    {
       Hashtable itweenArgs = new Hashtable();
        itweenArgs.Add("amount", 1.0f);
        itweenArgs.Add("time", 0.25f);
        itweenArgs.Add("easetype", iTween.EaseType.linear);

        iTween.FadeTo(m_totalScoreLabel, itweenArgs);

        return true;
    }

    bool FadeInTotalScoreValueLabel()
    {
        // Only campaign runs this step, so only the campaign total label's placeholder is ever
        // filled.
        int totalScore = GameplayManagerScript.mInstance.GetTotalScore();
        m_totalScoreValueLabel.GetComponentInChildren<tk2dTextMesh>().text = m_totalScoreValueLabel.GetComponentInChildren<tk2dTextMesh>().text.Replace("xxx", totalScore.ToString());

        Hashtable itweenArgs = new Hashtable();
        itweenArgs.Add("amount", 1.0f);
        itweenArgs.Add("time", 0.25f);
        itweenArgs.Add("easetype", iTween.EaseType.linear);

        iTween.FadeTo(m_totalScoreValueLabel, itweenArgs);

        return true;
    }

    bool FadeInLevelHighScoreLabel()
    {

        // This reads the same key as the record check in InitAfterLevelAnimsEnum, so the number
        // shown is the value the new score was compared against.
        int currentLevelLastHighScore = PlayerPrefs.GetInt("PreviousLevelHighScore" + (GameplayManagerScript.mInstance.GetCurrentLevel()-1));
        int currentLevelLastScore = GameplayManagerScript.mInstance.GetLevelScore();
        if (GameplayManagerScript.mInstance.IsCampaing())
        {
            m_levelRecordLabel.GetComponentInChildren<tk2dTextMesh>().text = m_levelRecordLabel.GetComponentInChildren<tk2dTextMesh>().text.Replace("xxx", currentLevelLastHighScore.ToString());
        }
        else
        {
            m_levelRecordLabel_singlePlay.GetComponentInChildren<tk2dTextMesh>().text = m_levelRecordLabel_singlePlay.GetComponentInChildren<tk2dTextMesh>().text.Replace("xxx", currentLevelLastHighScore.ToString());
        }


        Hashtable itweenArgs = new Hashtable();
        itweenArgs.Add("amount", 1.0f);
        itweenArgs.Add("time", 0.25f);
        itweenArgs.Add("easetype", iTween.EaseType.linear);

        if (GameplayManagerScript.mInstance.IsCampaing())
        {
            iTween.FadeTo(m_levelRecordLabel, itweenArgs);
        }
        else
        {
            iTween.FadeTo(m_levelRecordLabel_singlePlay, itweenArgs);
        }

        return true;
    }

    void MoveInButtons()
    {
        Hashtable itweenArgs = new Hashtable();
        itweenArgs.Add("amount", 1.0f);
        itweenArgs.Add("time", 0.25f);
        itweenArgs.Add("easetype", iTween.EaseType.linear);


        // Continue is shown and clickable in campaign. In single play it needs level minus one
        // below 60: at level 61, 60 is not below 60, so its collider is disabled and it is not
        // faded in.
        if (GameplayManagerScript.mInstance.IsCampaing() || (!GameplayManagerScript.mInstance.IsCampaing() && (GameplayManagerScript.mInstance.GetCurrentLevel() - 1) < 60))
        {
            iTween.FadeTo(m_buttonContinue, itweenArgs);
            m_buttonContinue.GetComponentInChildren<BoxCollider>().enabled = true;
        }
        else
        {
            m_buttonContinue.GetComponentInChildren<BoxCollider>().enabled = false;
        }

        iTween.FadeTo(m_buttonRestart, itweenArgs);
        iTween.FadeTo(m_buttonMenu, itweenArgs);


        // The disable-ads item is optional. It fades in only when "adsDisabled" reads 0, which is
        // also the value when the key is unset.
        if (m_disableAds != null)
        {
            if (PlayerPrefs.GetInt("adsDisabled") == 0)
            {
                iTween.FadeTo(m_disableAds, itweenArgs);
            }
        }
    }

    /// <summary>
    /// Fades the record label with a pingPong loop, so it pulses back and forth every 0.25 s.
    /// </summary>
    void InitNewLevelRecordColorTween()
    {
        Hashtable itweenArgsLeft = new Hashtable();
        itweenArgsLeft.Add("amount", 1.0f);
        itweenArgsLeft.Add("looptype", iTween.LoopType.pingPong);
        itweenArgsLeft.Add("time", 0.25f);
        itweenArgsLeft.Add("easetype", iTween.EaseType.linear);
        itweenArgsLeft.Add("oncomplete", "FlashTutorialsStepFour");
        itweenArgsLeft.Add("oncompletetarget", gameObject);

        iTween.FadeTo(m_newRecordLabel, itweenArgsLeft);

    }

    /// <summary>
    /// Public entry that starts the record label's pulsing fade again.
    /// </summary>
    public void NewRecordColorTweenCompleted()
    {
        InitNewLevelRecordColorTween();
    }

    /// <summary>
    /// Moves the label left by a full screen width in local space over 0.25 s with ease-out.
    /// Because Reset restores the captured position first, each run's slide starts from the same
    /// place.
    /// </summary>
    void MoveInNewLevelRecordLabel()
    {
        Hashtable itweenArgs = new Hashtable();
        itweenArgs.Add("amount", new Vector3(-Screen.width, 0, 0));
        itweenArgs.Add("time", 0.25f);
        itweenArgs.Add("isLocal", true);
        itweenArgs.Add("easetype", iTween.EaseType.easeOutQuad);

        iTween.MoveBy(m_newRecordLabel, itweenArgs);
    }

    /// <summary>
    /// Polled by callers to learn whether the sequence has reached the buttons.
    /// </summary>
    public bool FadeInCompleted()
    {
        return m_fadeInCompleted;
    }

    #endregion
}
