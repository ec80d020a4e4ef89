/*
 * Runs the gameplay substates outside pause: level start, play, level end, game over, game
 * finished, next level not available and return to the main menu. The current substate is held in
 * one static field. SwitchGameplaySubstate records the new state, then runs that state's entry
 * actions: screen and HUD fades through ApplicationControlScript, music and sound changes through
 * SoundsManager, and hand-offs to helper components on this GameObject. Entering LEVEL_INIT stores
 * the restart flags and starts a two-second coroutine into MAIN_GAMEPLAY, which reads those flags
 * to restart or advance the level. Most branches end by refreshing the pad button list.
 */
using UnityEngine;
using System.Collections;

//substates when not paused (game over etc.)


public class GameplaySubstatesManager: MonoBehaviour
{
	
	public GameObject ApplicationControl;
	public GameObject AfterLevelControlControl;
	public enum gameplaySubstatesEnum
	{ 
		GAMEPLAY_SUBSTATE_UNDEFINED,
		GAMEPLAY_SUBSTATE_LEVEL_INIT,
		GAMEPLAY_SUBSTATE_MAIN_GAMEPLAY,
		GAMEPLAY_SUBSTATE_LEVEL_FINISHED,
		GAMEPLAY_SUBSTATE_SWITCH_TO_MAIN_MENU,
		GAMEPLAY_SUBSTATE_SWITCH_TO_MAIN_MENU_SHOP_SUBMENU,
		GAMEPLAY_SUBSTATE_ALL_LIVES_LOST,
		GAMEPLAY_SUBSTATE_GAME_FINISHED,
		GAMEPLAY_SUBSTATE_NEXT_LEVEL_NOT_AVAILABLE
	}
	/// <summary>
	/// Static, so every instance and every caller of GetCurrentGameplaySubstate share one value. It
	/// starts as UNDEFINED so that the first real switch is not caught by the early exit. UNDEFINED
	/// and SWITCH_TO_MAIN_MENU_SHOP_SUBMENU have no case in the switch, so entering them only
	/// records the state.
	/// </summary>
	private static gameplaySubstatesEnum s_gameplaySubstate = gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_UNDEFINED;
	
	/// <summary>
	/// These two flags are written only when LEVEL_INIT is entered and read only when MAIN_GAMEPLAY
	/// is entered. Switching to any other state leaves their last values in place.
	/// </summary>
	private bool m_restartLevel = false;
	private bool m_keepLevelNumer = false;
	
	/// <summary>
	/// Set by StartGame and cleared by the first LEVEL_INIT that reads it, so only the first level
	/// after StartGame gets the instant screen fade.
	/// </summary>
	private bool m_firstLevelInitFade = false;
	
	public GameObject m_HUD;
	
	public GameObject m_UICamera;
	
	public static GameplaySubstatesManager mInstance = null;
	/// <summary>
	/// Returns the cached instance. Failing that, it looks for any live component in the scene, and
	/// as a last step adds one to the GameObject named "GameplayManager".
	/// </summary>
	private static GameplaySubstatesManager instance
	{
		get
		{
			if ( mInstance == null )
			{	
				mInstance = GameObject.FindObjectOfType( typeof (GameplaySubstatesManager) ) as GameplaySubstatesManager ;
				if ( mInstance == null )
				{
					// This is probably a fresh level
					mInstance = GameObject.Find( "GameplayManager" ).AddComponent<GameplaySubstatesManager>();
				}
			}
			return mInstance;
		}
	}
	
	/// <summary>
	/// The first copy to wake becomes mInstance; later copies do not replace it. Because
	/// SwitchGameplaySubstate works through mInstance, a call made on a later copy changes the
	/// first copy's fields.
	/// </summary>
	void Awake()
	{
		if (mInstance == null)
		{
			mInstance = this;	
			mInstance.Init(); 
		}
		
	}
	
	void Init()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	
	public void StartGame()
	{
		// The flag must be set before the switch, because the LEVEL_INIT branch reads it
		// immediately.
		mInstance.m_firstLevelInitFade = true;
		
		// Init first level. This will do screen fade etc.
		mInstance.SwitchGameplaySubstate( gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_LEVEL_INIT ); 
	}
	
	
	public void SwitchGameplaySubstate( gameplaySubstatesEnum p_newState, bool p_restartLevel = false, bool p_keepLevelNumer = false  )
	{
		// Requesting the current state does nothing. For example, asking for LEVEL_INIT while
		// already in LEVEL_INIT drops the new restart flags.
		if ( s_gameplaySubstate == p_newState )
		{
			// early exit
			return;	
		}

		gameplaySubstatesEnum oldSubstate = s_gameplaySubstate;
		gameplaySubstatesEnum newSubstate = p_newState;
		
		// The state is stored before the entry actions run, so anything they trigger that calls
		// GetCurrentGameplaySubstate already sees the new state.
		s_gameplaySubstate = newSubstate;
		
		
		if ( p_newState == gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_LEVEL_INIT )
		{
			mInstance.m_restartLevel = p_restartLevel;	
			mInstance.m_keepLevelNumer = p_keepLevelNumer;	
		}
		
		
		switch ( newSubstate )
		{
			case gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_GAME_FINISHED: 
				GameplayManagerScript.mInstance.gameObject.GetComponent<SoundsManager>().PutMusicToBackground();				
				mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutScreen( 0.4f,0,0.25f );
				mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutIngameHUD( 0.25f, 0 );
				mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutOutgameHUD( 0.25f, 0 );
				
				// GameFinishedControlScript, and likewise the other control scripts below, must
				// sit on the same GameObject as this manager.
				mInstance.gameObject.GetComponent<GameFinishedControlScript>().StartGameFinished();

				PadUIControl.UpdateActiveButtonsList();
			break;
			
			
			case gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_NEXT_LEVEL_NOT_AVAILABLE: 
				GameplayManagerScript.mInstance.gameObject.GetComponent<SoundsManager>().PutMusicToBackground();				
				mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutScreen( 0.4f,0,0.25f );
				mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutIngameHUD( 0.25f, 0 );
				mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutOutgameHUD( 0.25f, 0 );
				mInstance.gameObject.GetComponent<NextLevelNotAvailableControlScript>().StartNextLevelNotAvailable();
			
				

				PadUIControl.UpdateActiveButtonsList();
			break;
			
			
			// Unlike the game-finished branch, this one plays a failure sound and does not fade
			// the outgame HUD.
			case gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_ALL_LIVES_LOST: 
				GameplayManagerScript.mInstance.gameObject.GetComponent<SoundsManager>().PutMusicToBackground();
				GameplayManagerScript.mInstance.gameObject.GetComponent<SoundsManager>().PlayLevelFailedSound();
				
				mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutScreen( 0.4f,0,0.25f );
				mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutIngameHUD( 0.25f, 0 );
				mInstance.gameObject.GetComponent<GameOverControlScript>().StartGameOver();

				PadUIControl.UpdateActiveButtonsList();
			break;
			
			
			case gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_LEVEL_INIT: 
			
				GameplayManagerScript.mInstance.gameObject.GetComponent<SoundsManager>().PutMusicToBackground();
			
				// Forces a full garbage collection at the level change, while the screen is fading
				// out.
				System.GC.Collect();
				GameplayManagerScript.mInstance.gameObject.GetComponent<SoundsManager>().PlayLevelChangeSound();
			
				if ( mInstance.m_firstLevelInitFade )
				{
					mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutScreen( 0f,0, 1f ); // instant fade out
					mInstance.m_firstLevelInitFade = false;
				}
				else
				{
					mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutScreen( 0.33f,0, 1f );
				}
			
				mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutOutgameHUD( 0.33f, 0 );
			
				// The level number is shown and then hidden again. Meanwhile the coroutine below
				// moves to MAIN_GAMEPLAY after 2 seconds of scaled time.
				mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeInLevelNumber( 1.5f, 0.33f, mInstance.m_keepLevelNumer );
			
				
				
				mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutLevelNumber( 0.5f, 2f );
			
				mInstance.StartCoroutine( mInstance.SwitchSubstateAfterDelay( gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_MAIN_GAMEPLAY, 2f ) );
			
				// After 0.33 seconds the UI camera's zoom factor is set to 1.25.
				mInstance.StartCoroutine( mInstance.UpdateUICameraZoom( 0.33f ) );
			
			
				PadUIControl.UpdateActiveButtonsList();
			break;
			
			
			case gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_MAIN_GAMEPLAY: 
				
				GameplayManagerScript.mInstance.gameObject.GetComponent<SoundsManager>().BringMusicFromBackground();
				
				mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeInScreen( 1.5f,0.5f );
				
				mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeInIngameHUD( 0.25f, 1.25f );
				
				// Restart level, or init next one?
				if ( mInstance.m_restartLevel )
				{
					// Restart with keep set calls RestartGame(true), and restart without it calls
					// RestartGame(false). Without the restart flag, InitNextLevel runs whatever
					// keep holds.
					if ( mInstance.m_keepLevelNumer )
					{
						GameplayManagerScript.mInstance.RestartGame( true );
					}
					else
					{
						GameplayManagerScript.mInstance.RestartGame( false );	
					}
				}
				else
				{
					GameplayManagerScript.mInstance.InitNextLevel();
				}
				
				// Reads the level after the restart or advance above. A current level of 0 or 1
				// starts tutorial step 1.
				if ( GameplayManagerScript.mInstance.GetCurrentLevel() <= 1 )
				{
					mInstance.GetComponent<TutorialControlScript>().InitTutorialStep(1, 0);		
				}
				
				PadUIControl.UpdateActiveButtonsList();
			break;
			
			
			case gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_LEVEL_FINISHED: 
				GameplayManagerScript.mInstance.gameObject.GetComponent<SoundsManager>().PutMusicToBackground();
				// LevelFinished is called before the finish sound and the fades start.
				GameplayManagerScript.mInstance.LevelFinished();
				GameplayManagerScript.mInstance.gameObject.GetComponent<SoundsManager>().PlayLevelFinishedSound();
				mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutScreen( 0.4f,0,0.1f );
				mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutIngameHUD( 0, 0 );
				mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().EnableOutgameHUD( 0 );
				mInstance.AfterLevelControlControl.GetComponent<AfterLevelItemsAnims>().InitAfterLevelAnims( 0.25f );
			
			
				PadUIControl.UpdateActiveButtonsList();
			break;
			
			// This branch does not refresh the pad buttons. It fades everything out, then loads
			// "LoadingScene" after one second of real time.
			case gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_SWITCH_TO_MAIN_MENU: 

				mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutOutgameHUD( 0.5f, 0 );
				mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutIngameHUD( 0.5f, 0 );
				mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutPauseHUD( 0.5f, 0 );
				mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutScreen( 0.5f,0,1f );
			
				PlayerPrefs.SetInt( "loadingMainMenuScene", 1 );
			
				// Passing realtimeSinceStartup makes the delay real-time, so the scene still loads
				// while the time scale is zero. This coroutine runs on this component rather than
				// on mInstance.
				StartCoroutine( SwitchSceneAfterDelay( "LoadingScene", 1.0f, Time.realtimeSinceStartup ) );
			break;
		}
		
	}
	

	public static gameplaySubstatesEnum GetCurrentGameplaySubstate()
	{
		return s_gameplaySubstate;
	}
	
	
	
	/// <summary>
	/// Waits in scaled time. When it resumes, the switch returns early if the manager is already in
	/// p_state.
	/// </summary>
	IEnumerator SwitchSubstateAfterDelay( gameplaySubstatesEnum p_state, float seconds)
	{
		yield return new WaitForSeconds(seconds);
		
		SwitchGameplaySubstate( p_state );
	} 
	
	/// <summary>
	/// A realTime of 0 uses a scaled wait. Otherwise it polls each frame: with realTime 10.0 and
	/// seconds 1, the load happens once realtimeSinceStartup reaches 11.0.
	/// </summary>
	IEnumerator SwitchSceneAfterDelay( string scene, float seconds, float realTime=0)
	{
		if ( realTime == 0 )
		{
			yield return new WaitForSeconds(seconds);
		}
		else
		{
			while (Time.realtimeSinceStartup - realTime < seconds)
			{
				yield return null;
			}
		}
		
        // The main-menu flag is set again and the gameplay flag is deleted right before the scene
        // load.
        PlayerPrefs.SetInt("loadingMainMenuScene", 1);
        PlayerPrefs.DeleteKey("loadingGameplayScene");
		Application.LoadLevel ( scene );
	}
	
	IEnumerator UpdateUICameraZoom( float p_delay )
	{
		yield return new WaitForSeconds( p_delay );
		m_UICamera.GetComponent<tk2dCamera>().ZoomFactor = 1.25f;
		
	}
}
