/*
 * Runs one play session of a paddle-and-ball game. At Start it loads campaign or single-level
 * state from PlayerPrefs. Each frame it advances play timers and launches balls from touches, and
 * each physics step it drains the score multiplier bar. Other scripts call in through the static
 * mInstance for level changes (InitNextLevel, RestartGame, LevelFinished, LiveLost), scoring
 * (AddPoints, AddMultiplerFillBarValue) and achievement counters. StopGameplay raises a stopped
 * flag that blocks the per-frame timers and launches; RestartGame clears it at once, and
 * InitNextLevel clears it through a coroutine after 1.25 seconds.
 */
using UnityEngine;
using System.Collections;

public class GameplayManagerScript : MonoBehaviour 
{
	public 		GameObject m_padObject = null;
	public 		GameObject m_initialBallObject = null;
	public 		GameObject m_cameraTrgetToFollow = null;
	public 		GameObject m_currentLevelLayout = null;
	public		GameObject mHUDControl = null;
	public		GameObject m_mainLight = null;
	
	/// <summary>
	/// Set by StopGameplay and cleared by UnblockGameplay or RestartGame; while true, Update skips
	/// its timers and touch launches.
	/// </summary>
	private 	bool m_gameplayStopped = false;
	
	public 		float m_mainLightInitialIntensity = 0.0f;
	/// <summary>
	/// Grows only while a ball has been started in main gameplay, is capped at 3600 seconds, and is
	/// zeroed by InitNextLevel.
	/// </summary>
	public		float m_totalLevelPlayingTime = 0.0f;
	
	private		bool	m_paused = false;
	
	public	GUIText m_levelPlayTimeDisplay = null;
	
	public	GameObject m_floorObject;
	
	#region FLOOR LOOK DEBUG
	public	bool m_forceLightedFloorON = false;
	public	bool m_forceLightedFloorOFF = false;
	#endregion

	#region FORCED DEBUG VALUES
	public		bool	m_forceMagneticPickups = false;
	#endregion
	
	#region POINTS
	/// <summary>
	/// Campaign running total, saved to PlayerPrefs by LevelFinished and loaded again by
	/// InitialGameSetup.
	/// </summary>
	private			int		m_points = 0;
	private			string	m_pointsString = string.Empty;
	
	/// <summary>
	/// Snapshot of m_points taken in InitNextLevel, so that RestartGame can roll the total back to
	/// it.
	/// </summary>
	private 		int		m_pointsOnLevelStart = 0;
	/// <summary>
	/// Points scored in the current level only; this value feeds the per-level high scores and is
	/// what single-level mode displays.
	/// </summary>
	private			int		m_pointsOnSingleLevel = 0;
	/// <summary>
	/// Starts at 0. ResetPoints and LiveLost set it to 1, AddMultiplerFillBarValue raises it up to
	/// 9, and FixedUpdate lowers it while it is above 1.
	/// </summary>
	private			int		m_multipler = 0;
	private			string	m_multiplerString = string.Empty;
	
	/// <summary>
	/// Fill fraction toward the next multiplier step, kept between 0 and 1 except for the brief
	/// drop below 0 that FixedUpdate handles.
	/// </summary>
	private			float	m_multiplerFillBarValue = 0;

	#endregion
	
	#region LEVELS AND LIVES
	public			int		m_lives		= 0;
	
	/// <summary>
	/// Current level number. SetCurrentLevel marks the campaign finished once this reaches 61.
	/// </summary>
	private			int	m_levelToLoad = 1;
	public			int	m_initialLives = 5;
	
	/// <summary>
	/// Passed to PushBall so the first launch after a level load also resets the scripted-action
	/// timers; PushBall clears it at that point.
	/// </summary>
	private			bool	m_newLevelLoaded = false;
	#endregion
	
	public			GameObject	m_mainCamera = null;
	public			GameObject	m_hudCamera = null;
	
	private			float	m_gameplayTime = 0.0f;
	
	#region AUDIO
	private	float m_doubleTapDelay 		= 1.0f;
	#endregion
	
	#region ACHIEVEMENT appiness COUNTERS
	private 	int m_ballPadBounceCounter = 0;
	
	private		bool m_playMoreThan5MinsReported = false;
	private		bool m_playMoreThan60MinsReported = false;
	private		bool m_playMoreThan240MinsReported = false;
	
	private 	bool m_bonusUsedOnLevel = false;
	private 	bool m_magnetUsedOnLevel = false;
	private		float m_currentLevelGameplayTime = 0.0f;
	
	private		float m_playingWithLastBlockOnBoardStartTime = 0;
	private		bool m_playingWithLastBlockOnBoard = false;
	private		bool m_playingWithLastBlockOnBoardReported = false;

	private 	int	m_destroyedBlocksCounter = 0;
	private 	int	m_magnetActivationsCounter = 0;
	#endregion
		
	#region SEAL THE GAP BONUS
	public 		GameObject 	m_sealGapDeactivatedFX = null;
	private		float		m_sealGapDeactivatedFXDuration = 1.5f;
	private		float		m_sealGapDeactivatedFXStartTime = 0.0f;
	#endregion

	private 	bool			m_playingCampaing = true;
	public		Material		m_androidSealGapMaterial = null;
	public		GameObject		m_ads = null;
	
	/// <summary>
	/// The first instance to run Awake becomes the shared one; later instances never replace it.
	/// </summary>
	public static GameplayManagerScript mInstance = null;

	static private int s_previousLevel = 0;

	/// <summary>
	/// Lazy lookup: if no instance is set, it searches the scene and, failing that, adds the
	/// component to the object named "GameplayManager".
	/// </summary>
	private static GameplayManagerScript instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(GameplayManagerScript)) as GameplayManagerScript;
				
				if (mInstance == null)
				{
					mInstance = GameObject.Find("GameplayManager").AddComponent<GameplayManagerScript>();
				}
			}
			
			return mInstance;
		}
	}
	
	void Awake()
    {
		if(mInstance == null)
		{
			mInstance = this;
		}
		
		// Tells PadUIControl that a play scene is active.
		PadUIControl.s_isInGame = true;
	}
	
	// Use this for initialization
	void Start () 
	{
		// GameObject.Find returns null when no object has this name.
		Destroy(GameObject.Find("SFX not destroyable"));
		
		InitialGameSetup();
		
		// InitialGameSetup has to run first, so the lives shown on the HUD by StartGame are the
		// loaded ones.
		StartGame(false);
		
        // Time.timeScale is global and survives scene loads, so a value of 0 left by PauseGame
        // would otherwise freeze the new session.
        Time.timeScale = 1.0f;
	}
	
	/// <summary>
	/// Resets the session counters and reloads the once-only achievement flags; a stored value of 1
	/// means the flag was already reported.
	/// </summary>
	private void InitialGameSetup()
	{
		m_gameplayTime = 0.0f;
		
		m_ballPadBounceCounter = 0;
		
		m_destroyedBlocksCounter = 0;
		m_magnetActivationsCounter = 0;

		m_playMoreThan5MinsReported = false;
		if(PlayerPrefs.GetInt("m_playMoreThan5MinsReported")==1)
			m_playMoreThan5MinsReported = true;
		
		m_playMoreThan60MinsReported = false;
		if(PlayerPrefs.GetInt("m_playMoreThan60MinsReported")==1)
			m_playMoreThan60MinsReported = true;
		
		m_playMoreThan240MinsReported = false;
		if(PlayerPrefs.GetInt("m_playMoreThan240MinsReported")==1)
			m_playMoreThan240MinsReported = true;

		m_playingWithLastBlockOnBoardReported = false;
		if(PlayerPrefs.GetInt("m_playingWithLastBlockOnBoardReported")==1)
			m_playingWithLastBlockOnBoardReported = true;
		
		m_bonusUsedOnLevel = false;
		m_magnetUsedOnLevel = false;
		
		m_currentLevelGameplayTime = 0.0f;
		m_playingWithLastBlockOnBoard = false;
		
		
		// A missing or zero singlePlayLevelToLoad means campaign mode, with the saved level
		// (default 1) and lives (default m_initialLives). Any other value is the level to play
		// alone, with full lives.
		if(PlayerPrefs.GetInt("singlePlayLevelToLoad") == 0)
		{
			m_playingCampaing = true;
			
			m_levelToLoad = PlayerPrefs.GetInt("m_levelToLoad", 1);
			m_lives	= PlayerPrefs.GetInt("m_lives", m_initialLives);
		}
		else
		{
			m_playingCampaing = false;
			
			m_levelToLoad = PlayerPrefs.GetInt("singlePlayLevelToLoad");
			m_lives = m_initialLives;
		}
		
		// Starting at 0 means the music-fade check in LevelFinished never matches the previous
		// level on the first level of a session.
		s_previousLevel = 0;
		
		// Loaded in both modes, but single-level mode displays m_pointsOnSingleLevel instead. The
		// format pads to eight digits, so 1234 becomes "00001234".
		m_points = PlayerPrefs.GetInt("m_points");
		m_pointsString = m_points.ToString("00000000");

	    m_pointsOnSingleLevel = 0;

		// Adding zero only rebuilds the score text and pushes it to the HUD.
		AddPoints(0);
	}	
	
	/// <summary>
	/// Lives are refilled only after the substate manager has started, and the HUD is refreshed a
	/// second time to show the refill.
	/// </summary>
	public	void StartGame(bool p_reinitLives = false)
	{
		m_paused = false;
		mHUDControl.GetComponent<HUDConrolScript>().UpdateLivesOnHUD();
		
		this.gameObject.GetComponent<GameplaySubstatesManager>().StartGame();
		
		if(p_reinitLives == true)
		{
			m_lives = m_initialLives;
			mHUDControl.GetComponent<HUDConrolScript>().UpdateLivesOnHUD();
		}
	}
	
	void Reset()
	{
	}
	
	void Update()
	{
		// Escape goes through the HUD pause button, so pausing follows the same path as a tap; it
		// is ignored outside main gameplay or while already paused.
		if((Input.GetKeyDown(KeyCode.Escape)) && (GameplaySubstatesManager.GetCurrentGameplaySubstate() == GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_MAIN_GAMEPLAY) && (m_paused == false))
		{
			mInstance.mHUDControl.GetComponent<HUDConrolScript>().PauseButtonPressed();
		}
			
		if((IsGameplayStopped() == false) && (m_paused == false) && (GameplaySubstatesManager.GetCurrentGameplaySubstate() == GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_MAIN_GAMEPLAY))
		{
			// Time.deltaTime is scaled, so these timers stand still while PauseGame holds
			// timeScale at 0.
			m_gameplayTime += Time.deltaTime;
			m_currentLevelGameplayTime += Time.deltaTime;
			
			// Thresholds are in seconds of play in this session (300 s is 5 minutes, 3600 s is 60,
			// 14400 s is 240). The saved flags make each one fire at most once across sessions.
			if((m_playMoreThan5MinsReported == false) && (m_gameplayTime >= 300))
			{
				m_playMoreThan5MinsReported = true;
				PlayerPrefs.SetInt("m_playMoreThan5MinsReported", 1);
			}
			if((m_playMoreThan60MinsReported == false) && (m_gameplayTime >= 3600))
			{
				m_playMoreThan60MinsReported = true;
				PlayerPrefs.SetInt("m_playMoreThan60MinsReported", 1);
			}
		if((m_playMoreThan240MinsReported == false) && (m_gameplayTime >= 14400))
			{
				m_playMoreThan240MinsReported = true;
				PlayerPrefs.SetInt("m_playMoreThan240MinsReported", 1);
			}
			// Fires once, after 30 seconds of Time.time since PlayingWithLastBlockOnBoard was
			// called, and the saved flag keeps it from repeating in later sessions.
			if((m_playingWithLastBlockOnBoard == true) && ((Time.time -m_playingWithLastBlockOnBoardStartTime)>=30) && m_playingWithLastBlockOnBoardReported==false)
			{
				GameCenterScript.Instance.ReportAchievement("ACHIEVEMENT_ID_LAST_BLOCK_30_SECONDS", -1);
				m_playingWithLastBlockOnBoardReported = true;
				PlayerPrefs.SetInt("m_playingWithLastBlockOnBoardReported", 1);
			}
			
			// With the sticky pad on, a double tap or a swipe straight up (positive y, x delta
			// exactly 0) releases every caught ball. One touch can meet both tests in the same
			// frame.
			if(gameObject.GetComponent<BonusControl>().GetBonusActive(BonusControl.BONUS_TYPE_STICKY_PAD) == true)
			{
				foreach(Touch touch in Input.touches)
				{
					if(touch.tapCount == 2)
					{
	    				PushStickedBall();
					}
			
					if(touch.phase == TouchPhase.Moved)
					{
						if(touch.deltaPosition.y > 0.0f)
						{
							if(touch.deltaPosition.x == 0)
							{
	    						PushStickedBall();
							}
						}	
					}

				}
				
				if(PadUIControl.mInstance.m_clickedUIButtonInThisMove == false)
				{
				}
			}

			
			// No ball launched yet: with zero active balls the method returns early, which also
			// skips the tutorial and playing-time code below for this frame.
			if(BallControl.IsAnyBallStarter() == false)
			{
				if(BallControl.GetActiveBallsCount() <= 0)
				{
					return;
				}
				
				foreach(Touch touch in Input.touches)
				{
					if(touch.tapCount == 2)
					{
						// The launch gestures are the same as for the sticky pad, but only the
						// first active ball is kicked.
						PushBall(m_newLevelLoaded);
					}

					if(touch.phase == TouchPhase.Moved)
					{
						if(touch.deltaPosition.y > 0.0f)
						{
							if(touch.deltaPosition.x == 0)
							{
	    						PushBall(m_newLevelLoaded);
							}
						}	
					}
					
										
				}
				
				if(PadUIControl.mInstance.m_clickedUIButtonInThisMove == false)
				{
				}
			}
		}


		// On level 1, tutorial step 2 completes as soon as any ball has been launched during main
		// gameplay.
		if((GameplaySubstatesManager.GetCurrentGameplaySubstate() == GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_MAIN_GAMEPLAY) && (BallControl.IsAnyBallStarter() == true) && (mInstance.GetCurrentLevel() == 1) && (mInstance.GetComponent<TutorialControlScript>().IsTutorialActive()) && (mInstance.GetComponent<TutorialControlScript>().GetCurrentTutorialStep() == 2))
		{
			mInstance.gameObject.GetComponent<TutorialControlScript>().FinishTutorialStep(2);
		}
		
        if (GameplaySubstatesManager.GetCurrentGameplaySubstate() == GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_MAIN_GAMEPLAY)
        {
			if(BallControl.IsAnyBallStarter() == true)
			{
				m_totalLevelPlayingTime += Time.deltaTime;

				if(m_totalLevelPlayingTime >= 3600f)
				{
					m_totalLevelPlayingTime = 3600f;
				}
			}
		}
	}
	
	/// <summary>
	/// Drains the bar by 0.00065 per physics step. At Unity's default 0.02 s step, a full bar
	/// empties in about 1/0.00065 ≈ 1539 steps, roughly 31 seconds.
	/// </summary>
	void FixedUpdate()
    {
        
		//decrease multipler filll bar
		if (GameplaySubstatesManager.GetCurrentGameplaySubstate() == GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_MAIN_GAMEPLAY)
		{
			if(m_multiplerFillBarValue > 0)
            {
				m_multiplerFillBarValue -= 0.00065f;
            }
            else if(m_multiplerFillBarValue < 0)
            {
				if(m_multipler > 1)
				{
					m_multipler--;
					m_multiplerFillBarValue = 1;
					m_multiplerString = "x" + m_multipler.ToString();
					mHUDControl.GetComponent<HUDConrolScript>().UpdateMultiplerOnHUD(m_multiplerString, m_multiplerFillBarValue);			
				}
				else
				{
					m_multiplerFillBarValue = 0.0f;
				}
				
				// Rebuilds the score text so the HUD matches the changed multiplier.
				AddPoints(0);
           }
			
			// Passing null as the label sends only the bar value each step.
			mHUDControl.GetComponent<HUDConrolScript>().UpdateMultiplerOnHUD(null, m_multiplerFillBarValue);
		}
    }

	public	void SetNewLevelLoaded(bool p_laoded)
	{
		mInstance.m_newLevelLoaded = p_laoded;
	}
		
	/// <summary>
	/// On level 1, launches are ignored until tutorial step 2 is reached.
	/// </summary>
	public	void PushBall(bool p_levelStart)
	{
		//prevent pushig ball before tap at screen lower part on first level
		if((mInstance.GetCurrentLevel() == 1) && (mInstance.gameObject.GetComponent<TutorialControlScript>().GetCurrentTutorialStep() <= 1))
		{
			return;
		}
		
		BallControl.GetFirstActiveBall().GetComponent<BallControl>().AddKickOutForce();
		
		// Only the launch right after a level load restarts the scripted-action timers, so they
		// count from the first kick rather than from loading.
		if(p_levelStart == true)
		{
			ScriptedActionController [] actions = mInstance.m_currentLevelLayout.GetComponentsInChildren<ScriptedActionController>();
            
            foreach(ScriptedActionController element in actions)
			{
				element.ResetTimer();
			}
			
			mInstance.SetNewLevelLoaded(false);
		}
	}
	/// <summary>
	/// Kicks only the balls in the pool that are active and caught by the sticky pad; null entries
	/// are skipped.
	/// </summary>
	private	void PushStickedBall()
	{
		if(BallControl.s_ballsPool.Count > 0)
		{
			foreach(GameObject ballObject in BallControl.s_ballsPool)
			{
				if((ballObject != null) && (ballObject.GetComponent<BallControl>().IsBallActive()) && (ballObject.GetComponent<BallControl>().m_stickyPadCatchedBall))
				{
					ballObject.GetComponent<BallControl>().AddKickOutForce();
				}
			}
		}
	}
	
	/// <summary>
	/// When no music is playing, picks a track by level band: 1–5 track 1, 6–10 track 2, 11–15
	/// track 6, 16–21 track 5, 22–24 track 4, and so on, with anything above 55 getting track 6.
	/// For example, level 23 plays track 4.
	/// </summary>
	public 	void InitNextLevel()
	{
		if(gameObject.GetComponent<SoundsManager>().IsMusicPlaying() == false)
		{
			if(mInstance.GetCurrentLevel() <= 5)
			{
				gameObject.GetComponent<SoundsManager>().PlayMusicTrack(1);
			}
			else if(mInstance.GetCurrentLevel() <= 10)
			{
				gameObject.GetComponent<SoundsManager>().PlayMusicTrack(2);
			}
			else if(mInstance.GetCurrentLevel() <= 15)
			{
				gameObject.GetComponent<SoundsManager>().PlayMusicTrack(6);
			}
			else if(mInstance.GetCurrentLevel() <= 21)
			{
				gameObject.GetComponent<SoundsManager>().PlayMusicTrack(5);
			}
			else if(mInstance.GetCurrentLevel() <= 24)
			{
				gameObject.GetComponent<SoundsManager>().PlayMusicTrack(4);
			}
			else if(mInstance.GetCurrentLevel() <= 29)
			{
				gameObject.GetComponent<SoundsManager>().PlayMusicTrack(2);
			}
			else if(mInstance.GetCurrentLevel() <= 35)
			{
				gameObject.GetComponent<SoundsManager>().PlayMusicTrack(6);
			}
			else if(mInstance.GetCurrentLevel() <= 40)
			{
				gameObject.GetComponent<SoundsManager>().PlayMusicTrack(3);
			}
			else if(mInstance.GetCurrentLevel() <= 45)
			{
				gameObject.GetComponent<SoundsManager>().PlayMusicTrack(5);
			}
			else if(mInstance.GetCurrentLevel() <= 50)
			{
				gameObject.GetComponent<SoundsManager>().PlayMusicTrack(4);
			}
			else if(mInstance.GetCurrentLevel() <= 55)
			{
				gameObject.GetComponent<SoundsManager>().PlayMusicTrack(2);
			}
			else
			{
				gameObject.GetComponent<SoundsManager>().PlayMusicTrack(6);
			}
		}

		// The coroutine runs up to its wait before StopGameplay is called, so the delayed unblock
		// always lands after the stop below.
		mInstance.StartCoroutine(mInstance.UnblockGameplayAfterDelay(1.25f));
		
        StopGameplay();
		
		ResetMainLight();
		
		m_initialBallObject.GetComponent<BallControl>().Reset(true);
		BallControl.LevelFinished();
		
		m_padObject.GetComponent<PadControl>().Reset();
		gameObject.GetComponent<LevelControl>().Reset();
		m_cameraTrgetToFollow.GetComponent<CameraTargetControl>().Reset();
	
		Camera.main.GetComponent<ObjectShake>().Reset();
		
		m_totalLevelPlayingTime = 0.0f;
		
		m_bonusUsedOnLevel = false;
		m_magnetUsedOnLevel = false;
		m_currentLevelGameplayTime = 0.0f;
		
		m_playingWithLastBlockOnBoard = false;
		
		Camera.main.transform.parent.gameObject.GetComponent<GlobalCameraGroupMovement>().InitLevelStartMove(1.5f);
		
		AnaliticsScript.StartedLevel(mInstance.GetCurrentLevel());
		
		RandomizeFloorShaderLook();
		
		// Taken before ResetPoints so that RestartGame can return the total to its value at level
		// start.
		m_pointsOnLevelStart = m_points;
		ResetPoints();
	}
	
	/// <summary>
	/// With p_updateLevelNumber, the level steps back by one, the reverse of LevelFinished's
	/// advance, and that change is not saved. Unlike InitNextLevel, the stop flag is cleared at
	/// once.
	/// </summary>
	public	void RestartGame(bool p_updateLevelNumber = true)
	{
		Debug.Log("restrating game");
		if(p_updateLevelNumber == true)
		{
			mInstance.SetCurrentLevel(mInstance.GetCurrentLevel()-1, false);
		}
		
		StopGameplay();
		
		ResetMainLight();
		
		m_initialBallObject.GetComponent<BallControl>().Reset(true);
		BallControl.LevelFinished();
		
		gameObject.GetComponent<LevelControl>().Reset();
		m_padObject.GetComponent<PadControl>().Reset();

		m_cameraTrgetToFollow.GetComponent<CameraTargetControl>().Reset();
	
		Camera.main.GetComponent<ObjectShake>().Reset();
		
		m_gameplayStopped = false;
		
		RandomizeFloorShaderLook();
		
		// Discards the points earned during the failed attempt.
		m_points = m_pointsOnLevelStart;
		ResetPoints();
		
		m_playingWithLastBlockOnBoard = false;
		
		m_currentLevelGameplayTime = 0.0f;
		
	}
	
	/// <summary>
	/// Takes one life. At zero or below it resets the ball fully and switches to the all-lives-lost
	/// substate; otherwise it resets the ball for another try. In both cases the multiplier returns
	/// to x1 with an empty bar.
	/// </summary>
	public	void LiveLost()
	{
		Reset();

		gameObject.GetComponent<SoundsManager>().StopChargeSound();

		Camera.main.GetComponent<ObjectShake>().Reset();
	
		foreach(BouncyWallScript wall in m_currentLevelLayout.GetComponentsInChildren<BouncyWallScript>())
		{
			wall.Reset();
		}
		
		m_lives--;
		if(m_lives <= 0)
		{
			m_initialBallObject.GetComponent<BallControl>().Reset(true);
			
			AnaliticsScript.GameOverOnLevel(mInstance.GetCurrentLevel());
			GameplaySubstatesManager.mInstance.SwitchGameplaySubstate(GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_ALL_LIVES_LOST);
			
		}
		else
		{
			m_initialBallObject.GetComponent<BallControl>().Reset(false);
			mHUDControl.GetComponent<HUDConrolScript>().UpdateLivesOnHUD();
		}
		
		m_multipler = 1;
		m_multiplerString = "x" + m_multipler.ToString();
		mHUDControl.GetComponent<HUDConrolScript>().UpdateMultiplerOnHUD(m_multiplerString, 0);
		
		m_multiplerFillBarValue = 0.0f;

		gameObject.GetComponent<BonusControl>().ResetOnLiveLose();
		
		AnaliticsScript.LiveLostOnLevel(mInstance.GetCurrentLevel());
	}
	
	/// <summary>
	/// The flag is set first so Update stops launches and timers right away, then the ball,
	/// bonuses, sounds, HUD, walls, scripted actions and blocks are reset.
	/// </summary>
	public	void StopGameplay()
	{
		m_gameplayStopped = true;
		
		Reset();
		m_initialBallObject.GetComponent<BallControl>().Reset(true);
		gameObject.GetComponent<BonusControl>().Reset();
		gameObject.GetComponent<SoundsManager>().Reset();
		
		mHUDControl.GetComponent<HUDConrolScript>().Reset();	
		
		BallControl.SetMagnetic(false);

		foreach(BouncyWallScript wall in m_currentLevelLayout.GetComponentsInChildren<BouncyWallScript>())
		{
			wall.Reset();
		}
		
		ScriptedActionController [] actions = mInstance.m_currentLevelLayout.GetComponentsInChildren<ScriptedActionController>();
            
        foreach(ScriptedActionController element in actions)
		{
			element.Reset();
		}
		
		BlockControl.ResetLevel();
	}
	
	public int GetCurrentLevel()
	{
		// Reads through mInstance, so any instance reports the shared instance's level.
		return(mInstance.m_levelToLoad);
	}
	
	/// <summary>
	/// Progress is saved only when it is higher than the stored value, so replaying an earlier
	/// level never lowers it. For example, with 12 stored, finishing level 7 sets level 8 in memory
	/// only.
	/// </summary>
	public void SetCurrentLevel(int p_level, bool p_saveProgress = false)
	{
		if(p_level >= 61)
		{
			PlayerPrefs.SetInt("campaingFinished", 1);
		}
		
		mInstance.m_levelToLoad = p_level;
		
		if(p_saveProgress && m_playingCampaing && (p_level > PlayerPrefs.GetInt("m_levelToLoad")))
		{
			PlayerPrefs.SetInt("m_levelToLoad", m_levelToLoad);
			PlayerPrefs.SetInt("campaingProgress", m_levelToLoad);
		}
		
		if(p_saveProgress && (m_playingCampaing == false) && (p_level > PlayerPrefs.GetInt("singlePlayLevelToLoad")))
		{
			PlayerPrefs.SetInt("singlePlayLevelToLoad", m_levelToLoad);
		}
	}
	
	/// <summary>
	/// Saves play time, plus points and lives when in the campaign, then reports the total score
	/// and level achievements. After that it stops play, updates the level high score and moves to
	/// the next level, saving the progress.
	/// </summary>
	public	void LevelFinished()
	{
		int achivValue = 0;
		
		
		//store data
		PlayerPrefs.SetFloat("m_gameplayTime", m_gameplayTime);
		
		if(IsCampaing())
		{
			PlayerPrefs.SetInt("m_points", m_points);
			PlayerPrefs.SetInt("m_lives", m_lives);
		}
		//store data end

		GameCenterScript.Instance.ReportScore(GetTotalScore());
		
		if(m_currentLevelGameplayTime < 30)
		{
        	GameCenterScript.Instance.ReportAchievement("ACHIEVEMENT_ID_FAST_LEVEL", -1);
		}
		
		if(m_bonusUsedOnLevel == false)
		{
        	GameCenterScript.Instance.ReportAchievement("ACHIEVEMENT_ID_NO_BONUS", -1);
		}
		
		if(m_magnetUsedOnLevel == false)
		{
        	GameCenterScript.Instance.ReportAchievement("ACHIEVEMENT_ID_NO_MAGNET", -1);
		}

		// Progress is reported as an integer percentage. For example, 450 bounces give
		// 450*100/1000 = 45 and 450*100/5000 = 9.
		achivValue = ((m_ballPadBounceCounter * 100) / 1000);
        GameCenterScript.Instance.ReportAchievement("ACHIEVEMENT_ID_BOUNCES_1000", achivValue);
		achivValue = ((m_ballPadBounceCounter * 100) / 5000);
		GameCenterScript.Instance.ReportAchievement("ACHIEVEMENT_ID_BOUNCES_5000", achivValue);
		m_ballPadBounceCounter = 0;

		achivValue = ((m_destroyedBlocksCounter * 100) / 1000);
        GameCenterScript.Instance.ReportAchievement("ACHIEVEMENT_ID_BLOCKS_1000", achivValue);
		achivValue = ((m_destroyedBlocksCounter * 100) / 5000);
		GameCenterScript.Instance.ReportAchievement("ACHIEVEMENT_ID_BLOCKS_5000", achivValue);
		
		m_destroyedBlocksCounter = 0;
		
		// Multiplying by 100 and dividing by 100 reports the activation count itself as the
		// percentage.
		achivValue = ((m_magnetActivationsCounter * 100) / 100);
        GameCenterScript.Instance.ReportAchievement("ACHIEVEMENT_ID_MAGNET_100", achivValue);
		
		m_magnetActivationsCounter = 0;
		// Compared before the level number is advanced below.
		if(GetCampaingProgress() == GetCurrentLevel())
		{
			achivValue = 1;
        	GameCenterScript.Instance.ReportAchievement("ACHIEVEMENT_ID_CAMPAIGN_PROGRESS", achivValue);
		}
		
		// Uses this session's play time; for example, 150 s gives (int)(15000/300) = 50.
		achivValue = (int)((m_gameplayTime * 100.0f) / 300);
        GameCenterScript.Instance.ReportAchievement("ACHIEVEMENT_ID_PLAY_5_MINUTES", achivValue);
		
		achivValue = (int)((m_gameplayTime * 100.0f) / 3600);
        GameCenterScript.Instance.ReportAchievement("ACHIEVEMENT_ID_PLAY_60_MINUTES", achivValue);
		
		achivValue = (int)((m_gameplayTime * 100.0f) / 14400);
        GameCenterScript.Instance.ReportAchievement("ACHIEVEMENT_ID_PLAY_240_MINUTES", achivValue);
		
		if((mInstance.GetCurrentLevel() == 1) || (mInstance.GetCurrentLevel() == 2))
		{
			mInstance.gameObject.GetComponent<TutorialControlScript>().FinishTutorialStep(1);
			mInstance.gameObject.GetComponent<TutorialControlScript>().FinishTutorialStep(2);
			mInstance.gameObject.GetComponent<TutorialControlScript>().FinishTutorialStep(3);
			mInstance.gameObject.GetComponent<TutorialControlScript>().FinishTutorialStep(4);
		}
		
        StopGameplay();
		
		ResetMainLight();
		
		gameObject.GetComponent<SoundsManager>().ResetSoundsOnLevelChange();
		
		m_cameraTrgetToFollow.GetComponent<CameraTargetControl>().Reset();
		
		// Keeps the previous best under PreviousLevelHighScore. If the score does not beat the
		// best but the best is ahead of the previous value, the previous value catches up. For
		// example, best 500, previous 300, score 400: previous becomes 500.
		if(GetLevelScore() > PlayerPrefs.GetInt("LevelHighScore" + mInstance.GetCurrentLevel()))
		{
			PlayerPrefs.SetInt("PreviousLevelHighScore" + mInstance.GetCurrentLevel(), PlayerPrefs.GetInt("LevelHighScore" + mInstance.GetCurrentLevel()));
			PlayerPrefs.SetInt("LevelHighScore" + mInstance.GetCurrentLevel(), GetLevelScore());
		}
		else if(PlayerPrefs.GetInt("LevelHighScore" + mInstance.GetCurrentLevel()) > PlayerPrefs.GetInt("PreviousLevelHighScore" + mInstance.GetCurrentLevel()))
		{
			PlayerPrefs.SetInt("PreviousLevelHighScore" + mInstance.GetCurrentLevel(), PlayerPrefs.GetInt("LevelHighScore" + mInstance.GetCurrentLevel()));
		}
		
        s_previousLevel = mInstance.GetCurrentLevel();
		
		mInstance.SetCurrentLevel(mInstance.GetCurrentLevel()+1, true);
		
		
		
		m_playingWithLastBlockOnBoard = false;
		
		
		// The listed levels are exactly the first levels of the music bands in InitNextLevel, so
		// the music fades out whenever the next level needs a different track band.
		if((mInstance.GetCurrentLevel() == 1 && s_previousLevel != 1) ||
			(mInstance.GetCurrentLevel() == 11 && s_previousLevel != 11) ||
			(mInstance.GetCurrentLevel() == 22 && s_previousLevel != 22) ||
			(mInstance.GetCurrentLevel() == 30 && s_previousLevel != 30) ||
			(mInstance.GetCurrentLevel() == 41 && s_previousLevel != 41) ||
			(mInstance.GetCurrentLevel() == 51 && s_previousLevel != 51) ||
			(mInstance.GetCurrentLevel() == 6 && s_previousLevel != 6) ||
			(mInstance.GetCurrentLevel() == 16 && s_previousLevel != 16) ||
			(mInstance.GetCurrentLevel() == 25 && s_previousLevel != 25) ||
			(mInstance.GetCurrentLevel() == 36 && s_previousLevel != 36) ||
			(mInstance.GetCurrentLevel() == 46 && s_previousLevel != 46) ||
			(mInstance.GetCurrentLevel() == 56 && s_previousLevel != 56))
		{
			gameObject.GetComponent<SoundsManager>().StopMusicSlowly();
		}
	}
	
	public 	bool IsGameplayStopped()
	{
		return(m_gameplayStopped);	
	}

	public	void UnblockGameplay()
	{
		m_gameplayStopped = false;
	}
	
	/// <summary>
	/// WaitForSeconds uses scaled time, so pausing during the 1.25 s lengthens the wait.
	/// </summary>
	IEnumerator UnblockGameplayAfterDelay(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		
		mInstance.UnblockGameplay();
	}
	
	/// <summary>
	/// Forwards the destroyed block to LevelControl and to every scripted action in the current
	/// layout, and counts it toward the block achievements.
	/// </summary>
	public	void BlockDestroyed(GameObject p_go)
	{
		this.gameObject.GetComponent<LevelControl>().BlockDestroyed();
		
		m_destroyedBlocksCounter++;
		
		ScriptedActionController [] actions = m_currentLevelLayout.GetComponentsInChildren<ScriptedActionController>();
            
        foreach(ScriptedActionController element in actions)
		{
			element.BlockDestroyed(p_go);
		}
	}
	
	public	void SwitchSwitched(GameObject p_go)
	{
		ScriptedActionController [] actions = m_currentLevelLayout.GetComponentsInChildren<ScriptedActionController>();
            
        foreach(ScriptedActionController element in actions)
		{
			element.SwitchSwitched(p_go);
		}
	}
	
	public void BallBouncedWithPad()
	{
		m_ballPadBounceCounter++;
	}

	public	void ResetMainLight()
	{
	}
	
	/// <summary>
	/// Toggles the pause. A timeScale of 0 also stops FixedUpdate, so the multiplier bar does not
	/// drain while paused.
	/// </summary>
	public	void PauseGame(bool p_withSound = true)
	{
		m_paused = !m_paused;
		
		if(m_paused == true)
		{
			Time.timeScale = 0.0f;
			
			if(p_withSound == true)
			{
				mInstance.gameObject.GetComponent<SoundsManager>().PlayPauseOnSound();
			}
			
			mInstance.gameObject.GetComponent<SoundsManager>().PutMusicToBackground();
		}
		else
		{
			Time.timeScale = 1.0f;
			
			if(p_withSound == true)
			{
				mInstance.gameObject.GetComponent<SoundsManager>().PlayPauseOffSound();
			}
			
			mInstance.gameObject.GetComponent<SoundsManager>().BringMusicFromBackground();
		}
	}

	public 	bool IsPaused()
	{
		return(m_paused);
	
	}
	
	void OnApplicationPause(bool pauseStatus) 
	{
		// When the app goes to the background, pausing runs through the HUD button, and only if
		// the game is not already paused.
		if((pauseStatus == true)  && (m_paused == false))
		{	
			mInstance.mHUDControl.GetComponent<HUDConrolScript>().PauseButtonPressed();
		}
	}
	
	void OnApplicationQuit()
	{
		
	}
	
	/// <summary>
	/// Random.Range with ints excludes the maximum, so the lit look uses 26850–26999 / 10000 ≈
	/// 2.685–2.700, and the plain look uses 2.5. Without debug flags, the lit look is picked when
	/// the roll is 0–32 out of 0–99, a 33% chance; the ON flag is checked before OFF.
	/// </summary>
	private void RandomizeFloorShaderLook()
	{
		float precision;
		
		if(m_forceLightedFloorON == true)
		{
			precision = Random.Range(26850, 27000)/10000.0f;
		}
		else if(m_forceLightedFloorOFF == true)
		{
			precision = 2.5f;
		}
		else
		{
			if(Random.Range(0, 100) < 33)
			{
				precision = Random.Range(26850, 27000)/10000.0f;
			}
			else
			{
				precision = 2.5f;
			}
		}
		
		// sharedMaterial changes the material asset itself, so every renderer using it changes
		// too.
		m_floorObject.renderer.sharedMaterial.SetFloat("_Precision", precision);
		m_floorObject.renderer.sharedMaterial.SetFloat("_Fresnelsize", 0.44f);
	}
	
	public void SwitchFloorLook()
	{
		// Any value under 100 counts as one of the randomized looks, so this toggles between 9999
		// and a fresh random look.
		if(m_floorObject.renderer.sharedMaterial.GetFloat("_Precision") < 100)
		{
			m_floorObject.renderer.sharedMaterial.SetFloat("_Precision", 9999f);
			m_floorObject.renderer.sharedMaterial.SetFloat("_Fresnelsize", 0.33f);
		}
		else
		{
			RandomizeFloorShaderLook();
		}
	}
	
	/// <summary>
	/// Zeroes the level points and returns the multiplier to x1 with an empty bar, then
	/// AddPoints(0) rebuilds the score text for the current mode.
	/// </summary>
	private	void ResetPoints()
	{
		m_pointsOnSingleLevel = 0;
		m_multipler = 1;
		m_multiplerString = "x" + m_multipler.ToString();
		mHUDControl.GetComponent<HUDConrolScript>().UpdateScoreOnHUD(m_pointsString);
		mHUDControl.GetComponent<HUDConrolScript>().UpdateMultiplerOnHUD(m_multiplerString, 0);
		m_multiplerFillBarValue = 0;
		
		AddPoints(0);
	}
	
	public	void AddPoints(float p_points)
	{
		// Points are scaled by the multiplier and by 10, then truncated; for example, 2.5 at x3
		// adds 75. The campaign total grows as well and is what the HUD shows, while single-level
		// mode shows only the level points.
		m_pointsOnSingleLevel += (int)(p_points * m_multipler * 10);
		
		if(IsCampaing())
		{
			m_points += (int)(p_points * m_multipler * 10);
			m_pointsString = m_points.ToString("00000000");
		}
		else
		{
			m_pointsString = m_pointsOnSingleLevel.ToString("00000000");
		}
		
		mHUDControl.GetComponent<HUDConrolScript>().UpdateScoreOnHUD(m_pointsString);
		mHUDControl.GetComponent<HUDConrolScript>().UpdateMultiplerOnHUD(m_multiplerString, m_multiplerFillBarValue);
	}
	
	public	int	GetTotalScore()
	{
		return(m_points);
	}
	
	public	int	GetLevelScore()
	{
		return(m_pointsOnSingleLevel);
	}
	
	public	void AddExtraLive()
	{
		// Lives are capped at m_initialLives, so gaining a life with full lives has no effect.
		m_lives++;
		if(m_lives > m_initialLives)
		{
			m_lives = m_initialLives;
		}
		
		mHUDControl.GetComponent<HUDConrolScript>().UpdateLivesOnHUD();
	}

	/// <summary>
	/// Points are divided by 12 at x1 or x0, and by 12 plus twice the multiplier above x1. For
	/// example, at x4 the divider is 20, so 5 points add 0.25. Filling the bar moves up one step
	/// with an empty bar, discarding any overflow; at x9 the bar stays full.
	/// </summary>
	public	void AddMultiplerFillBarValue(float p_points)
	{
		float divider = 12.0f;
		
		if(m_multipler > 1)
		{
			divider += (m_multipler * 2);
		}
		
		p_points /= divider;
			
		m_multiplerFillBarValue += p_points;
		
		if(m_multiplerFillBarValue >= 1.0f)
		{
			if(m_multipler == 9)
			{
				m_multiplerFillBarValue = 1.0f;
			}
			else
			{
				m_multipler++;
				m_multiplerFillBarValue = 0;
				m_multiplerString = "x" + m_multipler.ToString();
			}
			
			// The HUD is updated here only on overflow; FixedUpdate refreshes the bar value every
			// physics step.
			mHUDControl.GetComponent<HUDConrolScript>().UpdateMultiplerOnHUD(m_multiplerString, m_multiplerFillBarValue);
		}
	}
	
	/// <summary>
	/// Marks the level as magnet-used, which blocks the no-magnet achievement in LevelFinished, and
	/// counts the activation toward the magnet achievement.
	/// </summary>
	public	void MagnetActivated()
	{
		m_magnetUsedOnLevel = true;
		
		m_magnetActivationsCounter++;
	}
	
	public	void BonusActivated()
	{
		m_bonusUsedOnLevel = true;
	}
	
	public	void PlayingWithLastBlockOnBoard()
	{
		// Update measures the 30-second last-block achievement from this Time.time.
		m_playingWithLastBlockOnBoardStartTime = Time.time;
		m_playingWithLastBlockOnBoard = true;
	}
	
	/// <summary>
	/// Continuing costs 20000 points from the total, floored at 0; for example, 15000 becomes 0.
	/// </summary>
	public	void ContinueCompaing()
	{
		m_points -= 20000;
		if(m_points < 0)
		{
			m_points = 0;
		}
		
		AddPoints(0);
	}
	
	public	void SealGapDeactivated()
	{
	}
	
	public	bool IsCampaing()
	{
		return(m_playingCampaing);
	}	
	public	bool IsDebug()
	{
		return(false);
	}
	
	public	int GetCampaingProgress()
	{
		return(PlayerPrefs.GetInt("campaingProgress", 1));
	}
	
	/// <summary>
	/// Deleting the single-level key makes the next InitialGameSetup choose the campaign.
	/// SetCurrentLevel then saves the current level as campaign progress if it is higher than the
	/// stored value.
	/// </summary>
	public	void SwitchFromSingleGameToCampaing()
	{
		m_playingCampaing = true;
		
		PlayerPrefs.DeleteKey("singlePlayLevelToLoad");
		SetCurrentLevel(mInstance.GetCurrentLevel(), true);
		
		m_lives = PlayerPrefs.GetInt("m_lives", m_initialLives);
		
		AddPoints(0);
	}
	
	/// <summary>
	/// Resets the saved level, campaign progress, points and lives to start values and mirrors them
	/// in memory; the campaingFinished key is left as it is.
	/// </summary>
	public	void ResetAfterGameFinished()
	{
		PlayerPrefs.SetInt("m_levelToLoad", 1);
		PlayerPrefs.SetInt("campaingProgress", 1);
		mInstance.m_levelToLoad = 1;

		PlayerPrefs.SetInt("m_points", 0);
		PlayerPrefs.SetInt("m_lives", m_initialLives);
		m_lives = m_initialLives;

		m_points = 0;
		m_pointsOnLevelStart = 0;
	}
	
	public	void ShowAd()
	{
		if(PlayerPrefs.GetInt("adsDisabled") == 1)
		{
			return;
		}
		
		// Uses the level number minus one: at 3 or more an ad always shows, at 2 it shows with a
		// 33% chance, and below 2 none shows. For example, level 4 gives 3, so an ad is shown.
		if(GetCurrentLevel()-1 >= 3)
		{
			_ShowAd();
		}
		else if(GetCurrentLevel()-1 == 2)
		{
			if(Random.Range(0, 100) < 33)
			{
				_ShowAd();
			}
		}
	}
	
	private void _ShowAd()
	{
		// AdMob is tried only when the Unity Ads component reports that it did not show.
		if(m_ads.GetComponent<UnityAds>().ShowAd() == false)
		{	
			m_ads.GetComponent<AdMobAds>().ShowAd();
		}
	}
}
