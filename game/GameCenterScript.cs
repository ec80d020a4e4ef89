using UnityEngine;

/// <summary>
/// Singleton reached through Instance; it is created lazily, so the first access starts a silent
/// sign-in attempt.
/// </summary>
public class GameCenterScript : MonoBehaviour
{
    // static instance of this GameCenterScript
    private static GameCenterScript mInstance = null;

    // return the instance of this object
    public static GameCenterScript Instance
    {
        get
        {
            // if instance is not valid, try to find it in scene
            if (mInstance == null)
            {
                // A scene copy is preferred, so only one component exists even if Instance is read
                // before that copy's Awake has run.
                mInstance = FindObjectOfType(typeof(GameCenterScript)) as GameCenterScript;

                // if is not valid, create game object with this script
                if (mInstance == null)
                    if (GameObject.Find("GameCenterManager") != null)
                    {
                        mInstance = GameObject.Find("GameCenterManager").AddComponent<GameCenterScript>();
                    }
                    else
                    {
                        // With no "GameCenterManager" object in the scene, one is created so
                        // callers never receive null.
                        mInstance = new GameObject() { name = "GameCenterManager" }.AddComponent<GameCenterScript>();
                    }

                // Initialize runs once per lazy creation, which resets the visible-login counter
                // and tries a silent sign-in.
                mInstance.Initialize();
            }

            return mInstance;
        }
    }

    // method executed when object is created
    private void Awake()
    {
        // An object placed in the scene registers itself here, and that registration is what
        // triggers Initialize.
        if (mInstance == null)
            mInstance = Instance;
    }

    // method executed before the first frame update
    private void Start()
    {
        // Keeps the manager across scene loads so the sign-in state and login counter survive.
        DontDestroyOnLoad(this);
    }

    // method executed when object is initialized
    public void Initialize()
    {
        m_visibleLoginAppempts = 0;

        Debug.Log("trying invisible login");
        PlayGameServices.attemptSilentAuthentication();
    }

    public void TryVisibleLogin()
    {
        // At most three visible login prompts per Initialize, so a player who keeps declining is
        // not asked forever.
        if (m_visibleLoginAppempts < 3)
        {
            Debug.Log("trying visible login");
            PlayGameServices.authenticate();
            m_visibleLoginAppempts++;
        }
    }

    // reports whether user is signed in (always reports not signed in)
    public bool IsUserAuthenticated()
    {
        return false;
    }

    // shows native game center interface
    public void ShowGC()
    {
        PlayGameServices.showAchievements();
    }

    // shows native game center interface - leaderboards
    public void ShowGCLeaderboards()
    {
        PlayGameServices.showLeaderboard("YOUR_LEADERBOARD_ID", GPGLeaderboardTimeScope.AllTime);
    }

    // reports score
    public void ReportScore(int score)
    {
        PlayGameServices.submitScore("YOUR_LEADERBOARD_ID", score);
    }

    // reports achievement
    public void ReportAchievement(string p_achievementID, int p_precentage)
    {
        // -1 is the unlock signal; any other value is clamped to 0..100, so 150 becomes 100 and -5
        // becomes 0.
        if (p_precentage == -1) // unlock
        {
            PlayGameServices.unlockAchievement(p_achievementID, true);
        }
        else
        {
            if (p_precentage < 0)
            {
                p_precentage = 0;
            }
            if (p_precentage > 100)
            {
                p_precentage = 100;
            }

            PlayGameServices.incrementAchievement(p_achievementID, p_precentage);
        }
    }

    // number of visible login attempts
    int m_visibleLoginAppempts;
}
