/*
 * Applies startup settings: it caps the frame rate and loads the sound, music and quality choices
 * from PlayerPrefs into static fields that other scripts can read. Each of the four quality
 * methods saves its level and sets Unity's quality index. When in-game slider dots are assigned,
 * it also recolors the dots and toggles ScreenOverlay on the main camera; otherwise it toggles
 * FastBloom and ScreenOverlay. The four sensitivity methods save their level and recolor their own
 * row of dots. In both rows, dots up to the chosen index turn white and the rest turn grey.
 */
using UnityEngine;
using System.Collections;

public class ApplicationInitialSetup : MonoBehaviour
{
    /// <summary>
    /// Static, so it stays false across scene loads after the first Awake.
    /// </summary>
    public static bool s_firstInit = true;
    /// <summary>
    /// Static flags filled in Start from PlayerPrefs.
    /// </summary>
    public static bool s_musicEnabled;
    public static bool s_soundsEnabled;


    void Awake()
    {
        if (s_firstInit)
        {
            s_firstInit = false;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Caps rendering at 30 frames per second.
        Application.targetFrameRate = 30;

        // Little trick to allocate memory early and clean the heap. To be clear I'm allocating a 1MB gc to clear it up later
        object[] tmp = new object[1024];
        // 1024 arrays of 1024 bytes each come to 1 MB, and the reference is dropped right after.
        for (int i = 0; i < 1024; i++) tmp[i] = new byte[1024];
        tmp = null;

        // Music initial setting
        s_musicEnabled = false;
        // Both flags start false and turn true only on a stored 1. An unset key defaults to 1, so
        // sound and music are on by default, while any stored value other than 0 or 1 leaves them
        // off.
        s_soundsEnabled = false;

        // For example, a stored 0 leaves s_soundsEnabled false, while a missing key reads as 1 and
        // enables it.
        switch (PlayerPrefs.GetInt("s_soundsEnabled", 1))
        {
            case 0: // SOUNDS OFF
                break;
            case 1: // SOUNDS ON
                s_soundsEnabled = true;
                break;
        }

        switch (PlayerPrefs.GetInt("s_musicEnabled", 1))
        {
            case 0: // MUSIC OFF
                break;
            case 1: // MUSIC ON
                s_musicEnabled = true;
                break;
        }

        // Quality level setting
        s_qualitySettings = PlayerPrefs.GetInt("s_qualitySettings");

        // An unset key reads as 0 and takes the auto branch. Calling level 3 and then level 2
        // leaves a stored 2 and Unity quality index 2. Values above 4 leave Unity's quality as it
        // is while s_qualitySettings keeps the stored number.
        if (s_qualitySettings == 0) // Auto-select some initial setting
        {
            QualityLevel3Selected();
            QualityLevel2Selected();
        }
        else if (s_qualitySettings == 1)
        {
            QualityLevel1Selected();
        }
        else if (s_qualitySettings == 2)
        {
            QualityLevel2Selected();
        }
        else if (s_qualitySettings == 3)
        {
            QualityLevel3Selected();
        }
        else if (s_qualitySettings == 4)
        {
            QualityLevel4Selected();
        }
    }

    // Quality and mouse sensitivity settings
    public static int s_qualitySettings;
    /// <summary>
    /// Written and saved under the same key name by the MouseSensitivityNSelected methods.
    /// </summary>
    public static int s_sensitivitySettings;

    // Ingame Setting nubmer 1 : Quality
    public GameObject m_ingameQualitySliderDot1;
    /// <summary>
    /// The assignment of dot 1 alone decides between the in-game and menu paths, so dots 2 to 4 are
    /// expected to be assigned along with it.
    /// </summary>
    public GameObject m_ingameQualitySliderDot2;
    public GameObject m_ingameQualitySliderDot3;
    public GameObject m_ingameQualitySliderDot4;

    /// <summary>
    /// Choice 1 maps to Unity quality index 0. The full mapping is 1→0, 2→2, 3→3 and 4→3.
    /// </summary>
    public void QualityLevel1Selected()
    {
        s_qualitySettings = 1;
        PlayerPrefs.SetInt("s_qualitySettings", s_qualitySettings);

        QualitySettings.SetQualityLevel(0);

        // This branch only toggles ScreenOverlay; FastBloom is left as it was.
        if (m_ingameQualitySliderDot1 != null) // Ignore this setting while we are in the main menu
        {
            // Select other quality selectors on-the-fly
            CameraSetup.InitSettings();


            Hashtable itweenArgsDot = new Hashtable();
            itweenArgsDot.Add("color", Color.grey);
            itweenArgsDot.Add("time", 0.25f);
            itweenArgsDot.Add("ignoretimescale", true);

            Hashtable itweenArgsDotSelected = new Hashtable();
            itweenArgsDotSelected.Add("color", Color.white);
            itweenArgsDotSelected.Add("time", 0.25f);
            itweenArgsDotSelected.Add("ignoretimescale", true);

            // Only dot 1 turns white. ignoretimescale lets the color change animate even while
            // Time.timeScale is 0.
            iTween.ColorTo(m_ingameQualitySliderDot1, itweenArgsDotSelected);
            iTween.ColorTo(m_ingameQualitySliderDot2, itweenArgsDot);
            iTween.ColorTo(m_ingameQualitySliderDot3, itweenArgsDot);
            iTween.ColorTo(m_ingameQualitySliderDot4, itweenArgsDot);

            // Change isBloom effect on-the-fly
            if (Camera.main.gameObject.GetComponent<ScreenOverlay>() != null)
            {
                // Choices 1 to 3 all switch the overlay off here.
                Camera.main.gameObject.GetComponent<ScreenOverlay>().enabled = false;
            }
        }
        else
        {
            // Change isBloom effect at Level Loaded
            if (Camera.main.gameObject.GetComponent<FastBloom>() != null)
            {
                // The FastBloom check guards both lines, so a camera with FastBloom is expected to
                // also carry ScreenOverlay.
                Camera.main.gameObject.GetComponent<FastBloom>().enabled = false;
                Camera.main.gameObject.GetComponent<ScreenOverlay>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Choice 2 uses Unity quality index 2 and turns dots 1 and 2 white.
    /// </summary>
    public void QualityLevel2Selected()
    {
        s_qualitySettings = 2;
        PlayerPrefs.SetInt("s_qualitySettings", s_qualitySettings);

        QualitySettings.SetQualityLevel(2);

        if (m_ingameQualitySliderDot1 != null) // Ignore this setting while we are in the main menu
        {
            // Select other quality selectors on-the-fly
            CameraSetup.InitSettings();

            Hashtable itweenArgsDot = new Hashtable();
            itweenArgsDot.Add("color", Color.grey);
            itweenArgsDot.Add("time", 0.25f);
            itweenArgsDot.Add("ignoretimescale", true);

            Hashtable itweenArgsDotSelected = new Hashtable();
            itweenArgsDotSelected.Add("color", Color.white);
            itweenArgsDotSelected.Add("time", 0.25f);
            itweenArgsDotSelected.Add("ignoretimescale", true);

            iTween.ColorTo(m_ingameQualitySliderDot1, itweenArgsDotSelected);
            // Dots 1 and 2 white, 3 and 4 grey.
            iTween.ColorTo(m_ingameQualitySliderDot2, itweenArgsDotSelected);
            iTween.ColorTo(m_ingameQualitySliderDot3, itweenArgsDot);
            iTween.ColorTo(m_ingameQualitySliderDot4, itweenArgsDot);

            // Change isBloom effect on-the-fly
            if (Camera.main.gameObject.GetComponent<ScreenOverlay>() != null)
            {
                Camera.main.gameObject.GetComponent<ScreenOverlay>().enabled = false;
            }
        }
        else
        {
            // Change isBloom effect at Level Loaded
            if (Camera.main.gameObject.GetComponent<FastBloom>() != null)
            {
                Camera.main.gameObject.GetComponent<FastBloom>().enabled = false;
                Camera.main.gameObject.GetComponent<ScreenOverlay>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Choice 3 uses index 3 with the effects off.
    /// </summary>
    public void QualityLevel3Selected()
    {
        s_qualitySettings = 3;
        PlayerPrefs.SetInt("s_qualitySettings", s_qualitySettings);

        QualitySettings.SetQualityLevel(3);

        if (m_ingameQualitySliderDot1 != null) // Ignore this setting while we are in the main menu
        {
            // Select other quality selectors on-the-fly
            CameraSetup.InitSettings();

            Hashtable itweenArgsDot = new Hashtable();
            itweenArgsDot.Add("color", Color.grey);
            itweenArgsDot.Add("time", 0.25f);
            itweenArgsDot.Add("ignoretimescale", true);

            Hashtable itweenArgsDotSelected = new Hashtable();
            itweenArgsDotSelected.Add("color", Color.white);
            itweenArgsDotSelected.Add("time", 0.25f);
            itweenArgsDotSelected.Add("ignoretimescale", true);

            iTween.ColorTo(m_ingameQualitySliderDot1, itweenArgsDotSelected);
            iTween.ColorTo(m_ingameQualitySliderDot2, itweenArgsDotSelected);
            // Dots 1 to 3 white, dot 4 grey.
            iTween.ColorTo(m_ingameQualitySliderDot3, itweenArgsDotSelected);
            iTween.ColorTo(m_ingameQualitySliderDot4, itweenArgsDot);

            // Change isBloom effect on-the-fly
            if (Camera.main.gameObject.GetComponent<ScreenOverlay>() != null)
            {
                Camera.main.gameObject.GetComponent<ScreenOverlay>().enabled = false;
            }
        }
        else
        {
            // Change isBloom effect at Level Loaded
            if (Camera.main.gameObject.GetComponent<FastBloom>() != null)
            {
                Camera.main.gameObject.GetComponent<FastBloom>().enabled = false;
                Camera.main.gameObject.GetComponent<ScreenOverlay>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Uses the same Unity index as choice 3 and differs only in switching the screen effects on.
    /// </summary>
    public void QualityLevel4Selected()
    {
        s_qualitySettings = 4;
        PlayerPrefs.SetInt("s_qualitySettings", s_qualitySettings);

        QualitySettings.SetQualityLevel(3);

        if (m_ingameQualitySliderDot1 != null) // Ignore this setting while we are in the main menu
        {
            // Select other quality selectors on-the-fly
            CameraSetup.InitSettings();

            Hashtable itweenArgsDot = new Hashtable();
            itweenArgsDot.Add("color", Color.grey);
            itweenArgsDot.Add("time", 0.25f);
            itweenArgsDot.Add("ignoretimescale", true);

            Hashtable itweenArgsDotSelected = new Hashtable();
            itweenArgsDotSelected.Add("color", Color.white);
            itweenArgsDotSelected.Add("time", 0.25f);
            itweenArgsDotSelected.Add("ignoretimescale", true);

            iTween.ColorTo(m_ingameQualitySliderDot1, itweenArgsDotSelected);
            iTween.ColorTo(m_ingameQualitySliderDot2, itweenArgsDotSelected);
            iTween.ColorTo(m_ingameQualitySliderDot3, itweenArgsDotSelected);
            // All four dots turn white.
            iTween.ColorTo(m_ingameQualitySliderDot4, itweenArgsDotSelected);

            // Change isBloom effect on-the-fly
            if (Camera.main.gameObject.GetComponent<ScreenOverlay>() != null)
            {
                // Only choice 4 turns the overlay on in-game.
                Camera.main.gameObject.GetComponent<ScreenOverlay>().enabled = true;
            }
        }
        else
        {
            // Change isBloom effect at Level Loaded
            if (Camera.main.gameObject.GetComponent<FastBloom>() != null)
            {
                // Only choice 4 enables bloom and overlay when a level loads.
                Camera.main.gameObject.GetComponent<FastBloom>().enabled = true;
                Camera.main.gameObject.GetComponent<ScreenOverlay>().enabled = true;
            }
        }
    }

    // Ingame Setting nubmer 2 : Sensitivity
    public GameObject m_levelBG_shader;
    public GameObject m_levelBG_texture;
    public GameObject m_cameraUIIngame;

    public GameObject m_mouseSensitivitySliderDot1;
    public GameObject m_mouseSensitivitySliderDot2;
    public GameObject m_mouseSensitivitySliderDot3;
    public GameObject m_mouseSensitivitySliderDot4;

    /// <summary>
    /// Sensitivity has no menu check, so all four sensitivity dots must be assigned wherever these
    /// methods are called.
    /// </summary>
    public void MouseSensitivity1Selected()
    {
        s_sensitivitySettings = 1;
        PlayerPrefs.SetInt("s_sensitivitySettings", s_sensitivitySettings);

        Hashtable itweenArgsDot = new Hashtable();
        itweenArgsDot.Add("color", Color.grey);
        itweenArgsDot.Add("time", 0.25f);
        itweenArgsDot.Add("ignoretimescale", true);

        Hashtable itweenArgsDotSelected = new Hashtable();
        itweenArgsDotSelected.Add("color", Color.white);
        itweenArgsDotSelected.Add("time", 0.25f);
        itweenArgsDotSelected.Add("ignoretimescale", true);

        iTween.ColorTo(m_mouseSensitivitySliderDot1, itweenArgsDotSelected);
        iTween.ColorTo(m_mouseSensitivitySliderDot2, itweenArgsDot);
        iTween.ColorTo(m_mouseSensitivitySliderDot3, itweenArgsDot);
        iTween.ColorTo(m_mouseSensitivitySliderDot4, itweenArgsDot);
    }

    /// <summary>
    /// Dots 1 and 2 white, 3 and 4 grey.
    /// </summary>
    public void MouseSensitivity2Selected()
    {
        s_sensitivitySettings = 2;
        PlayerPrefs.SetInt("s_sensitivitySettings", s_sensitivitySettings);

        Hashtable itweenArgsDot = new Hashtable();
        itweenArgsDot.Add("color", Color.grey);
        itweenArgsDot.Add("time", 0.25f);
        itweenArgsDot.Add("ignoretimescale", true);

        Hashtable itweenArgsDotSelected = new Hashtable();
        itweenArgsDotSelected.Add("color", Color.white);
        itweenArgsDotSelected.Add("time", 0.25f);
        itweenArgsDotSelected.Add("ignoretimescale", true);

        iTween.ColorTo(m_mouseSensitivitySliderDot1, itweenArgsDotSelected);
        iTween.ColorTo(m_mouseSensitivitySliderDot2, itweenArgsDotSelected);
        iTween.ColorTo(m_mouseSensitivitySliderDot3, itweenArgsDot);
        iTween.ColorTo(m_mouseSensitivitySliderDot4, itweenArgsDot);
    }

    /// <summary>
    /// Dots 1 to 3 white, dot 4 grey.
    /// </summary>
    public void MouseSensitivity3Selected()
    {
        s_sensitivitySettings = 3;
        PlayerPrefs.SetInt("s_sensitivitySettings", s_sensitivitySettings);

        Hashtable itweenArgsDot = new Hashtable();
        itweenArgsDot.Add("color", Color.grey);
        itweenArgsDot.Add("time", 0.25f);
        itweenArgsDot.Add("ignoretimescale", true);

        Hashtable itweenArgsDotSelected = new Hashtable();
        itweenArgsDotSelected.Add("color", Color.white);
        itweenArgsDotSelected.Add("time", 0.25f);
        itweenArgsDotSelected.Add("ignoretimescale", true);

        iTween.ColorTo(m_mouseSensitivitySliderDot1, itweenArgsDotSelected);
        iTween.ColorTo(m_mouseSensitivitySliderDot2, itweenArgsDotSelected);
        iTween.ColorTo(m_mouseSensitivitySliderDot3, itweenArgsDotSelected);
        iTween.ColorTo(m_mouseSensitivitySliderDot4, itweenArgsDot);
    }


    /// <summary>
    /// Highest setting: all four dots white.
    /// </summary>
    public void MouseSensitivity4Selected()
    {
        s_sensitivitySettings = 4;
        PlayerPrefs.SetInt("s_sensitivitySettings", s_sensitivitySettings);

        Hashtable itweenArgsDot = new Hashtable();
        itweenArgsDot.Add("color", Color.grey);
        itweenArgsDot.Add("time", 0.25f);
        itweenArgsDot.Add("ignoretimescale", true);

        Hashtable itweenArgsDotSelected = new Hashtable();
        itweenArgsDotSelected.Add("color", Color.white);
        itweenArgsDotSelected.Add("time", 0.25f);
        itweenArgsDotSelected.Add("ignoretimescale", true);

        iTween.ColorTo(m_mouseSensitivitySliderDot1, itweenArgsDotSelected);
        iTween.ColorTo(m_mouseSensitivitySliderDot2, itweenArgsDotSelected);
        iTween.ColorTo(m_mouseSensitivitySliderDot3, itweenArgsDotSelected);
        iTween.ColorTo(m_mouseSensitivitySliderDot4, itweenArgsDotSelected);
    }
}
