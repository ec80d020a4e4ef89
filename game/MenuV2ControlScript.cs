/*
 * Drives the main menu scene as a state machine of menu screens, each a container of items that
 * are squashed in and out with staggered iTween scale tweens. SetMenuSubstate scales off the
 * current screen's items. After the given delay, _SwitchMenuSubstateAfterDelay deactivates the old
 * container, records the new state and grows the new items. m_substateChangeInProgress blocks
 * further swaps until that coroutine, or _UnblockLevelSelectPageAfterDelay for swaps within a
 * screen, clears it, and the PadUIControl button list is cleaned at the start of each swap and
 * rebuilt at the end. Coins, shop flags, level unlocks, high scores and scene hand-over all pass
 * through PlayerPrefs keys, while Update runs the startup fade, the hold-to-confirm progress
 * reset, orientation zoom and the Escape key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level slot, play, exit, leaderboard and link handlers act at once without consulting
/// m_substateChangeInProgress, whereas screen changes, page changes, the music and sound toggles
/// and the reset press all go through it.
/// </summary>
public class MenuV2ControlScript : MonoBehaviour
{
	/// <summary>
	/// Screens the menu moves between. UNDEFINED is set in Start before the first transition, so
	/// SetMenuSubstate treats startup as leaving no screen: nothing is scaled off and the floors
	/// are not punched.
	/// </summary>
	public enum menuSubstatesEnum {
		MENU_SUBSTATE_UNDEFINED,
		MENU_SUBSTATE_INTRO,
		MENU_SUBSTATE_MAIN_MENU,
		MENU_SUBSTATE_MORE_MENU,
		MENU_SUBSTATE_PLAY_MENU,
		MENU_SUBSTATE_OPTIONS_MENU,
		MENU_SUBSTATE_CREDITS_MENU,
		MENU_SUBSTATE_LEVEL_SELECT_MENU,
		MENU_SUBSTATE_SHOP_MENU,
		MENU_SUBSTATE_SHOP_COINS_MENU
	};
	
	/// <summary>
	/// Apart from Start, this is assigned only inside _SwitchMenuSubstateAfterDelay once its delay
	/// has passed, so during a transition it still names the screen being left; the Escape handler,
	/// the LateUpdate swipe check and the orientation zoom all read it that way.
	/// </summary>
	private menuSubstatesEnum m_currentMenuState;
	
	/// <summary>
	/// With the 0.075 s stagger below, a five-item screen starts its last item at 4 × 0.075 = 0.3 s
	/// and finishes at 0.45 s, inside the 0.5 s delay that the button handlers pass to
	/// SetMenuSubstate.
	/// </summary>
	float m_buttonScalingDuration = 0.15f; //time the button takes to appear / disappear
	/// <summary>
	/// The level select and the reset submenu use half of this, 0.0375 s per step, because they
	/// animate ten and eight items.
	/// </summary>
	float m_buttonScalingDelay    = 0.075f; //delay applied to each button in case of multiples buttons
	
	/// <summary>
	/// The two floor pairs are punched together by PunchBackground and tinted together when the
	/// intro ends; the rotation of p_floor1 alone, captured in Start, is the base used for all
	/// four.
	/// </summary>
	public GameObject p_floor1;
	public GameObject p_floor2;
	public GameObject p_floor1B;
	public GameObject p_floor2B;
	
	
	//Main menu
	public GameObject m_mainMenuContainer;
	/// <summary>
	/// Scaled off and on only when moving to or from the shop; on other transitions it keeps its
	/// full width and simply disappears with m_mainMenuContainer.
	/// </summary>
	public GameObject m_mainMenuLogo;
	public GameObject m_mainMenuPlayButton;
	public GameObject m_mainMenuLevelSelectButton;
	public GameObject m_mainMenuMoreButton;
	public GameObject m_mainMenuGameCenterButton;
	public GameObject m_mainMenuGameCenterButtonAndroid;
	public GameObject m_mainMenuShopButton;
	/// <summary>
	/// May be left unassigned in the scene; each use of it in this class checks it for null first.
	/// </summary>
	public GameObject m_mainMenuGameCenter2Button;
	
	//Level Select Menu
	public GameObject m_levelMenuContainer;
	/// <summary>
	/// Ten slots per page, A1 to A5 then B1 to B5, standing for level numbers (page − 1) × 10 + 1
	/// through (page − 1) × 10 + 10; for example page 3's B2 slot is level 27.
	/// </summary>
	public GameObject m_levelMenuButtonA1;
	public GameObject m_levelMenuButtonA2;
	public GameObject m_levelMenuButtonA3;
	public GameObject m_levelMenuButtonA4;
	public GameObject m_levelMenuButtonA5;
	public GameObject m_levelMenuButtonB1;
	public GameObject m_levelMenuButtonB2;
	public GameObject m_levelMenuButtonB3;
	public GameObject m_levelMenuButtonB4;
	public GameObject m_levelMenuButtonB5;
	/// <summary>
	/// One dot per page; ChangeLevelSelectPage tints the dot for the new page white and the other
	/// five grey through their child tk2dSprite.
	/// </summary>
	public GameObject m_levelMenuPageDot1;
	public GameObject m_levelMenuPageDot2;
	public GameObject m_levelMenuPageDot3;
	public GameObject m_levelMenuPageDot4;
	public GameObject m_levelMenuPageDot5;
	public GameObject m_levelMenuPageDot6;
	public GameObject m_levelMenuDots;
	public GameObject m_levelMenuBackButton;
	/// <summary>
	/// Upper bound for swipe navigation. It matches the six dot fields and the six cases in
	/// ChangeLevelSelectPage, so the page count has to change in all three places together.
	/// </summary>
	int m_numberOfLevelSelectPages = 6;
	
	//More Menu
	public GameObject m_creditsMenuContainer;
	public GameObject m_creditsMenuTexts;
	public GameObject m_creditsMenuButtons;
	public GameObject m_moreMenuContainer;
	/// <summary>
	/// Like the main menu logo, this is only animated when moving to or from the credits screen.
	/// </summary>
	public GameObject m_moreMenuLogo;
	public GameObject m_moreMenuOptionsButton;
	public GameObject m_moreMenuAboutButton;
	public GameObject m_moreMenuBackButton;
	
	//Options Menu
	public GameObject m_optionsMenuContainer;
	public GameObject m_optionsMenuBackButton;
	public GameObject m_optionsMenuMusicButton;
	public GameObject m_optionsMenuSoundsButton;
	public GameObject m_optionsMenuResetButton;
	/// <summary>
	/// OptionsMenu_ResetButtonPressed swaps these four in for the music, sounds, reset and back
	/// buttons, and OptionsMenu_ResetConfirmationBackButtonPressed swaps them back out, disabling
	/// them when they finish shrinking.
	/// </summary>
	public GameObject m_optionsMenuResetSubmenu_question1Label;
	public GameObject m_optionsMenuResetSubmenu_question2Label;
	public GameObject m_optionsMenuResetSubmenu_yesButton;
	public GameObject m_optionsMenuResetSubmenu_BackButton;
	public GameObject m_optionsMenuTexts;
	
	
	
	//Shop Menu
	public GameObject m_shopMenuContainer;
	public GameObject m_shopMenuItems;
	public GameObject m_shopMenuBackButton;
	public GameObject m_shopMenuCoinsDisplay;
	public GameObject m_shopMenuCoinsDisplayLabel;
	/// <summary>
	/// Three labels per shop feature. For a purchased feature exactly one of enabled or disabled is
	/// shown and the price is hidden; for an unpurchased one the labels are left as the scene has
	/// them. Feat1 through Feat6 follow the multiballs, electric ball, longer magnet, big paddle,
	/// no small balls and no glue keys, in that order.
	/// </summary>
	public GameObject m_shopMenuFeat1enabledLabel;
	public GameObject m_shopMenuFeat1disabledLabel;
	public GameObject m_shopMenuFeat1priceLabel;
	public GameObject m_shopMenuFeat2enabledLabel;
	public GameObject m_shopMenuFeat2disabledLabel;
	public GameObject m_shopMenuFeat2priceLabel;
	public GameObject m_shopMenuFeat3enabledLabel;
	public GameObject m_shopMenuFeat3disabledLabel;
	public GameObject m_shopMenuFeat3priceLabel;
	public GameObject m_shopMenuFeat4enabledLabel;
	public GameObject m_shopMenuFeat4disabledLabel;
	public GameObject m_shopMenuFeat4priceLabel;
	public GameObject m_shopMenuFeat5enabledLabel;
	public GameObject m_shopMenuFeat5disabledLabel;
	public GameObject m_shopMenuFeat5priceLabel;
	public GameObject m_shopMenuFeat6enabledLabel;
	public GameObject m_shopMenuFeat6disabledLabel;
	public GameObject m_shopMenuFeat6priceLabel;
	
	
	public GameObject m_shopCoinsMenuContainer;
	public GameObject m_shopCoinsMenuItems;
	public GameObject m_shopCoinsMenuBackButton;
	public GameObject m_shopCoinsMenuCoinsDisplay;
	public GameObject m_shopCoinsMenuCoinsDisplayLabel;
	public GameObject m_shopCoins100coinsPriceLabel;
	public GameObject m_shopCoins300coinsPriceLabel;
	public GameObject m_shopCoins600coinsPriceLabel;
	public GameObject m_shopCoins1000coinsPriceLabel;
	public GameObject m_shopCoins1500coinsPriceLabel;
	
	
	
	/// <summary>
	/// Parent of the floor pieces. It is enlarged together with the intro container while the intro
	/// shows, shrunk back to unit scale when the intro ends, and its rotation is zeroed on entering
	/// the main menu.
	/// </summary>
	public GameObject m_floors;
	
	public GameObject m_introMenuContainer;
	
	/// <summary>
	/// True when the screen is strictly wider than it is tall, so a square screen counts as
	/// vertical. It starts true, so a portrait screen is seen as a change on the first Update and
	/// gets a zoom tween from the 1.5 Awake already set to the same 1.5; a square screen gets 1.0
	/// in Awake and is then tweened to 1.5.
	/// </summary>
	bool                m_horizontal  = true;
	/// <summary>
	/// The on scale is (1,1,1); the off scale is (0,1,1), which collapses only the x axis, so items
	/// squash horizontally and stay active at zero width unless ScaleOffButton is told to disable
	/// them.
	/// </summary>
	Vector3             m_buttonOnScale;
	Vector3             m_buttonOffScale;
	Vector3             m_floorInitialRotation;
	Texture2D           m_cameraFadeTexture;
	/// <summary>
	/// One-based current page. It is set to 1 in Start and changed only in
	/// _SwitchLevelSelectPageAfterDelay, so leaving and re-entering the level select returns to the
	/// last page viewed during this scene load.
	/// </summary>
	private int         m_levelSelectPage;
	/// <summary>
	/// Shared lock for every animated swap: set by SetMenuSubstate, ChangeLevelSelectPage and the
	/// two reset-submenu swaps, cleared by _SwitchMenuSubstateAfterDelay or
	/// _UnblockLevelSelectPageAfterDelay. While it is set, transitions, page changes, the music and
	/// sound toggles, the reset press and Escape are ignored.
	/// </summary>
	private bool        m_substateChangeInProgress;
	private XMLParser   m_parser;
	public TextAsset    m_levelOrderXMLFile;
	/// <summary>
	/// Total level count read from the level order XML in Start; a slot whose level number is above
	/// it is not scaled on, either on entering the level select or after a page change.
	/// </summary>
	private int         m_levelsCount;
	
	public GameObject  m_initialFade;
	/// <summary>
	/// Counts Updates since Awake up to 10; Update uses it to start the camera fade on the third
	/// frame and to deactivate m_initialFade from the eleventh.
	/// </summary>
	private int        m_disableInitialFadeCounter;
	
	public AudioSource m_music;
	
	/// <summary>
	/// Must carry a DontDestroyMe component; its load sound is played when a game is started while
	/// sounds are enabled.
	/// </summary>
	public GameObject PersistSounds;
	
	//Reset confirmation flags
	private bool m_resetConfirmationPushing;
	/// <summary>
	/// Time.time of the first pushing call of the current hold; Update fires the progress reset
	/// once Time.time is at least 3 s past it.
	/// </summary>
	private float m_resetConfirmationPushingStartTime;
	//------------------------
	
	//Shop confirmation flags
	private int  m_currentCoins;
	
	/// <summary>
	/// Purchase and active flags for each shop feature, mirrored from PlayerPrefs ints where any
	/// nonzero value means true. In this class they are read in Awake and again just before a
	/// progress reset, and their only use is to write the true ones back after the reset's
	/// DeleteAll.
	/// </summary>
	private bool m_moreMultiballsFeaturePurchased;
	private bool m_moreMultiballsFeatureActive;
	
	private bool m_moreElectricballFeaturePurchased;
	private bool m_moreElectricballFeatureActive;
	
	private bool m_longerMagnetFeaturePurchased;
	private bool m_longerMagnetActive;
	
	private bool m_bigPaddlePurchased;
	private bool m_bigPaddleActive;
	
	private bool m_noSmallBallsPurchased;
	private bool m_noSmallBallsActive;
	
	private bool m_noGluePurchased;
	private bool m_noGlueActive;
	//------------------------
	
	//Handles the native dialog status on some platforms
	bool m_quitingDialogActive;
	//------------------------
	
	public static bool s_firstInit = true;
	/// <summary>
	/// Runs before Start: shows the startup overlay, sets the starting camera zoom from the current
	/// aspect, and loads coins and the twelve shop flags from PlayerPrefs. Missing keys read as 0,
	/// so a fresh install starts with no coins and every flag false.
	/// </summary>
	private void Awake()
	{	
		m_disableInitialFadeCounter = 0;
		// Active from the first frame; Update deactivates it again from the eleventh frame on.
		m_initialFade.SetActive(true);
		
		PadUIControl.s_isInGame = false;
		m_quitingDialogActive = false;
		
		//In case of horizontal mode being the first usable mode, we must properly setup the zoom factor
		if( Screen.width < Screen.height ) //Vertical mode
			Camera.main.gameObject.GetComponent<tk2dCamera>().ZoomFactor = 1.5f;
		else
			Camera.main.gameObject.GetComponent<tk2dCamera>().ZoomFactor = 1.0f;
		
		//Setup the hidden earlier in the game power ups availability 
		m_currentCoins                   = PlayerPrefs.GetInt("m_currentCoins");
		
		// Each flag is set to false first and raised only when its key holds a nonzero value.
		m_moreMultiballsFeaturePurchased = false;
		if (PlayerPrefs.GetInt("m_moreMultiballsFeaturePurchased") != 0)
			m_moreMultiballsFeaturePurchased   = true;
		m_moreMultiballsFeatureActive    = false;
		if (PlayerPrefs.GetInt("m_moreMultiballsFeatureActive") != 0)
			m_moreMultiballsFeatureActive = true;
		
		m_moreElectricballFeaturePurchased = false;
		if (PlayerPrefs.GetInt("m_moreElectricballFeaturePurchased") != 0)
			m_moreElectricballFeaturePurchased   = true;
		m_moreElectricballFeatureActive    = false;
		if (PlayerPrefs.GetInt("m_moreElectricballFeatureActive") != 0)
			m_moreElectricballFeatureActive = true;
		
		m_longerMagnetFeaturePurchased = false;
		if (PlayerPrefs.GetInt("m_longerMagnetFeaturePurchased") != 0)
			m_longerMagnetFeaturePurchased   = true;
		m_longerMagnetActive    = false;
		if (PlayerPrefs.GetInt("m_longerMagnetActive") != 0)
			m_longerMagnetActive = true;
		
		m_bigPaddlePurchased = false;
		if (PlayerPrefs.GetInt("m_bigPaddlePurchased") != 0)
			m_bigPaddlePurchased   = true;
		m_bigPaddleActive    = false;
		if (PlayerPrefs.GetInt("m_bigPaddleActive") != 0)
			m_bigPaddleActive = true;
		
		m_noSmallBallsPurchased = false;
		if (PlayerPrefs.GetInt("m_noSmallBallsPurchased") != 0)
			m_noSmallBallsPurchased   = true;
		m_noSmallBallsActive    = false;
		if (PlayerPrefs.GetInt("m_noSmallBallsActive") != 0)
			m_noSmallBallsActive = true;
		
		m_noGluePurchased = false;
		if (PlayerPrefs.GetInt("m_noGluePurchased") != 0)
			m_noGluePurchased   = true;
		m_noGlueActive    = false;
		if (PlayerPrefs.GetInt("m_noGlueActive") != 0)
			m_noGlueActive = true;
	}
	
	// Use this for initialization
	void Start ()
	{
		// WaitForSeconds counts scaled time, so every delayed menu step in this class depends on a
		// time scale of 1.
		Time.timeScale              = 1;
		
		
		m_substateChangeInProgress  = false;
		m_resetConfirmationPushing  = false;
		m_resetConfirmationPushingStartTime = 0;
		m_buttonOnScale             = new Vector3( 1, 1, 1 ); //means that the button is visible in normal scale
		m_buttonOffScale            = new Vector3( 0, 1, 1 ); //means that the button is invisible in scale
		// Captured before any punch tween can run, so later punches always settle back around this
		// starting angle plus a small random offset.
		m_floorInitialRotation      = p_floor1.transform.localRotation.eulerAngles;
		
		
		
		// Each animated item begins squashed to zero width and inactive; ScaleOnButton reactivates
		// an item before growing it, so the first visit to a screen animates the same way as later
		// ones.
		m_mainMenuPlayButton.transform.localScale               = m_buttonOffScale;
		m_mainMenuLevelSelectButton.transform.localScale        = m_buttonOffScale;
		m_mainMenuMoreButton.transform.localScale               = m_buttonOffScale;
		m_mainMenuGameCenterButton.transform.localScale         = m_buttonOffScale;
		m_mainMenuGameCenterButtonAndroid.transform.localScale  = m_buttonOffScale;
		if(m_mainMenuGameCenter2Button != null)m_mainMenuGameCenter2Button.transform.localScale = m_buttonOffScale; 
		
		m_mainMenuPlayButton.SetActive(false);
		m_mainMenuLevelSelectButton.SetActive(false);
		m_mainMenuMoreButton.SetActive(false);
		m_mainMenuGameCenterButton.SetActive(false);
		m_mainMenuGameCenterButtonAndroid.SetActive(false);
		if(m_mainMenuGameCenter2Button != null)m_mainMenuGameCenter2Button.SetActive(false); 
		
		
		m_levelMenuButtonA1.transform.localScale    = m_buttonOffScale;
		m_levelMenuButtonA2.transform.localScale    = m_buttonOffScale;
		m_levelMenuButtonA3.transform.localScale    = m_buttonOffScale;
		m_levelMenuButtonA4.transform.localScale    = m_buttonOffScale;
		m_levelMenuButtonA5.transform.localScale    = m_buttonOffScale;
		m_levelMenuButtonB1.transform.localScale    = m_buttonOffScale;
		m_levelMenuButtonB2.transform.localScale    = m_buttonOffScale;
		m_levelMenuButtonB3.transform.localScale    = m_buttonOffScale;
		m_levelMenuButtonB4.transform.localScale    = m_buttonOffScale;
		m_levelMenuButtonB5.transform.localScale    = m_buttonOffScale;
		m_levelMenuDots.transform.localScale = m_buttonOffScale;
		m_levelMenuBackButton.transform.localScale  = m_buttonOffScale;
		
		
		
		m_levelMenuButtonA1.SetActive(false);
		m_levelMenuButtonA2.SetActive(false);
		m_levelMenuButtonA3.SetActive(false);
		m_levelMenuButtonA4.SetActive(false);
		m_levelMenuButtonA5.SetActive(false);
		m_levelMenuButtonB1.SetActive(false);
		m_levelMenuButtonB2.SetActive(false);
		m_levelMenuButtonB3.SetActive(false);
		m_levelMenuButtonB4.SetActive(false);
		m_levelMenuButtonB5.SetActive(false);
		m_levelMenuDots.SetActive(false);
		m_levelMenuBackButton.SetActive(false);
		
		
		m_moreMenuOptionsButton.transform.localScale    = m_buttonOffScale;
		m_moreMenuAboutButton.transform.localScale      = m_buttonOffScale;
		m_moreMenuBackButton.transform.localScale       = m_buttonOffScale;
		
		m_moreMenuOptionsButton.SetActive(false);
		m_moreMenuAboutButton.SetActive(false);
		m_moreMenuBackButton.SetActive(false);
		
		
		m_creditsMenuTexts.transform.localScale         = m_buttonOffScale;
		m_creditsMenuButtons.transform.localScale       = m_buttonOffScale;
		
		m_creditsMenuTexts.SetActive(false);
		m_creditsMenuButtons.SetActive(false);
		
		
		
		m_optionsMenuTexts.transform.localScale                       = m_buttonOffScale;
		m_optionsMenuBackButton.transform.localScale                  = m_buttonOffScale;
		
		m_optionsMenuTexts.SetActive(false);
		m_optionsMenuBackButton.SetActive(false);
		
		
		m_optionsMenuResetSubmenu_question1Label.transform.localScale = m_buttonOffScale;
		m_optionsMenuResetSubmenu_question2Label.transform.localScale = m_buttonOffScale;
		m_optionsMenuResetSubmenu_yesButton.transform.localScale      = m_buttonOffScale;
		m_optionsMenuResetSubmenu_BackButton.transform.localScale     = m_buttonOffScale;
		
		m_optionsMenuResetSubmenu_question1Label.SetActive(false);
		m_optionsMenuResetSubmenu_question2Label.SetActive(false);
		m_optionsMenuResetSubmenu_yesButton.SetActive(false);
		m_optionsMenuResetSubmenu_BackButton.SetActive(false);
		
		
		m_levelSelectPage = 1;
		
		
		// Creates iTween's full-screen camera fade overlay, which the later CameraFadeTo and
		// CameraFadeFrom calls in this class drive, so it has to exist before them.
		iTween.CameraFadeAdd();
		iTween.CameraFadeTo(0, 0);//start with full fade
		
		
		// With UNDEFINED recorded, the first SetMenuSubstate call skips the scale-off and punch
		// steps because no screen is being left.
		m_currentMenuState = menuSubstatesEnum.MENU_SUBSTATE_UNDEFINED;
		
		// s_firstInit is static, so it stays false across scene loads for the rest of the process
		// and only the first menu load plays the intro.
		if(s_firstInit)
		{
			s_firstInit = false;
			SetMenuSubstate(menuSubstatesEnum.MENU_SUBSTATE_INTRO, 0.1f); //fade-in should be visible immediately
			// INTRO is reached 0.1 s after Start; this call at 3 s gets past the lock because that
			// first switch has finished and released it by then.
			StartCoroutine(SetMenuSubstateAfterDelay(menuSubstatesEnum.MENU_SUBSTATE_MAIN_MENU, 3)); //go to the main menu in 3sec
		}
		else //we are returning from the game, skip intro
		{
			m_introMenuContainer.SetActive( false );
			// Translate moves the camera 100 up from wherever the scene placed it, whereas leaving
			// the intro tweens it to the absolute local y of 100.
			Camera.main.transform.Translate(0, 100f, 0);
			SetMenuSubstate(menuSubstatesEnum.MENU_SUBSTATE_MAIN_MENU, 0f); //skip intro if this isn`t the first time the player has entered menu
		}
		
		
		// Fills m_levelsCount; the level select can only be reached later through a button, so its
		// slot checks see the parsed value.
		GetLevelsQuantity();
		
		
		// A default of 1 means a missing key counts as enabled. For sounds only the button tint is
		// restored; for music the key also decides whether playback starts.
		if( PlayerPrefs.GetInt("s_soundsEnabled", 1) == 0 )
		{
			iTween.ColorTo( m_optionsMenuSoundsButton, Color.grey, 0.2f );
		}
		
		if( PlayerPrefs.GetInt("s_musicEnabled", 1) == 0 )
		{
			iTween.ColorTo( m_optionsMenuMusicButton, Color.grey, 0.2f );
		}
		else
		{
			m_music.Play();
		}
	}
	
	/// <summary>
	/// Parses the level order XML asset and reads the numberOfLevels text through the parser's path
	/// syntax. int.Parse throws if that text is not an integer, and an exception here stops the
	/// rest of Start, including the sound and music setup.
	/// </summary>
	void GetLevelsQuantity(){
		m_parser = new XMLParser();
		XMLNode xmlNode = m_parser.Parse( m_levelOrderXMLFile.ToString() );
		m_levelsCount = int.Parse(xmlNode.GetValue("levels>0>numberOfLevels>0>_text"));
	}
	
	/// <summary>
	/// Swipes are read only while the level select is the recorded state, which begins after the
	/// entry delay, so a drag made during the transition in is ignored.
	/// </summary>
	void LateUpdate(){
		if( m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_LEVEL_SELECT_MENU )
			CheckForSwipes();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Checked every frame, but it only starts a zoom tween when the orientation flips.
		HandleScreenOrientationChange();
		
		
		//Handles initial screen fade out
		if( m_disableInitialFadeCounter == 10 )
		{
			// Reached from the eleventh Update onward; the counter is no longer raised, so the
			// overlay is deactivated again every frame after that.
			m_initialFade.SetActive( false );
		}
		else
		if( m_disableInitialFadeCounter == 2 )
		{
			// The third Update lands here, after the first two raised the counter 0 → 1 → 2; the
			// camera fade from amount 1 over 2 s starts while the overlay is still up.
			iTween.CameraFadeFrom(1, 2f);
			m_disableInitialFadeCounter+=1;
		}
		else
		{
			m_disableInitialFadeCounter+=1;
		}
		//------------------------------
		
		
		//Handle reset confirmation button
		if( m_resetConfirmationPushing == true && Time.time - m_resetConfirmationPushingStartTime >= 3 )
		{
			// A hold of 3 s or more on the reset confirmation lands here. Coins and feature flags
			// are re-read from PlayerPrefs first so they survive the wipe below.
			m_currentCoins                   = PlayerPrefs.GetInt("m_currentCoins");
			
			m_moreMultiballsFeaturePurchased = false;
			if (PlayerPrefs.GetInt("m_moreMultiballsFeaturePurchased") != 0)
				m_moreMultiballsFeaturePurchased   = true;
			m_moreMultiballsFeatureActive    = false;
			if (PlayerPrefs.GetInt("m_moreMultiballsFeatureActive") != 0)
				m_moreMultiballsFeatureActive = true;
			
			m_moreElectricballFeaturePurchased = false;
			if (PlayerPrefs.GetInt("m_moreElectricballFeaturePurchased") != 0)
				m_moreElectricballFeaturePurchased   = true;
			m_moreElectricballFeatureActive    = false;
			if (PlayerPrefs.GetInt("m_moreElectricballFeatureActive") != 0)
				m_moreElectricballFeatureActive = true;
			
			m_longerMagnetFeaturePurchased = false;
			if (PlayerPrefs.GetInt("m_longerMagnetFeaturePurchased") != 0)
				m_longerMagnetFeaturePurchased   = true;
			m_longerMagnetActive    = false;
			if (PlayerPrefs.GetInt("m_longerMagnetActive") != 0)
				m_longerMagnetActive = true;
			
			m_bigPaddlePurchased = false;
			if (PlayerPrefs.GetInt("m_bigPaddlePurchased") != 0)
				m_bigPaddlePurchased   = true;
			m_bigPaddleActive    = false;
			if (PlayerPrefs.GetInt("m_bigPaddleActive") != 0)
				m_bigPaddleActive = true;
			
			m_noSmallBallsPurchased = false;
			if (PlayerPrefs.GetInt("m_noSmallBallsPurchased") != 0)
				m_noSmallBallsPurchased   = true;
			m_noSmallBallsActive    = false;
			if (PlayerPrefs.GetInt("m_noSmallBallsActive") != 0)
				m_noSmallBallsActive = true;
			
			m_noGluePurchased = false;
			if (PlayerPrefs.GetInt("m_noGluePurchased") != 0)
				m_noGluePurchased   = true;
			m_noGlueActive    = false;
			if (PlayerPrefs.GetInt("m_noGlueActive") != 0)
				m_noGlueActive = true;
			
			// The ads flag is kept as well; DeleteAll then clears every other key, including level
			// progress, campaign completion, high scores and the sound and music settings.
			int adsStatus = PlayerPrefs.GetInt("adsDisabled");
			
			PlayerPrefs.DeleteAll();
			
			PlayerPrefs.SetInt("m_currentCoins"                  , m_currentCoins);
			
			// Only true flags are written back; a false flag's key stays absent, which reads as 0
			// just like an explicit zero.
			if(m_moreMultiballsFeaturePurchased) 
				PlayerPrefs.SetInt("m_moreMultiballsFeaturePurchased", 1);
			if(m_moreMultiballsFeatureActive) 
				PlayerPrefs.SetInt("m_moreMultiballsFeatureActive", 1);
			
			if(m_moreElectricballFeaturePurchased) 
				PlayerPrefs.SetInt("m_moreElectricballFeaturePurchased", 1);
			if(m_moreElectricballFeatureActive) 
				PlayerPrefs.SetInt("m_moreElectricballFeatureActive", 1);
			
			if(m_longerMagnetFeaturePurchased) 
				PlayerPrefs.SetInt("m_longerMagnetFeaturePurchased", 1);
			if(m_longerMagnetActive) 
				PlayerPrefs.SetInt("m_longerMagnetActive", 1);
			
			
			
			if(m_bigPaddlePurchased) 
				PlayerPrefs.SetInt("m_bigPaddlePurchased", 1);
			if(m_bigPaddleActive) 
				PlayerPrefs.SetInt("m_bigPaddleActive", 1);
			
			
			
			if(m_noSmallBallsPurchased) 
				PlayerPrefs.SetInt("m_noSmallBallsPurchased", 1);
			if(m_noSmallBallsActive) 
				PlayerPrefs.SetInt("m_noSmallBallsActive", 1);
			
			
			
			if(m_noGluePurchased) 
				PlayerPrefs.SetInt("m_noGluePurchased", 1);
			if(m_noGlueActive) 
				PlayerPrefs.SetInt("m_noGlueActive", 1);
			
			
			// Written back as read, so a missing ads key comes back as an explicit 0.
			PlayerPrefs.SetInt("adsDisabled"                     , adsStatus );
			
			// Cleared before going back so the block fires once per hold; the back call then swaps
			// the confirmation view for the options buttons.
			m_resetConfirmationPushing = false;
			
			OptionsMenu_ResetConfirmationBackButtonPressed();
		}
		//--------------------------
		
		//Respond to hardware back button
		if ( Input.GetKeyDown(KeyCode.Escape) && m_substateChangeInProgress == false )
		{
			// Each screen goes back one level, the options screen first closes the reset
			// confirmation if it is showing, and the intro and main menu ask whether to quit.
			switch ( m_currentMenuState )
			{
			case menuSubstatesEnum.MENU_SUBSTATE_CREDITS_MENU:
				CreditsMenu_BackButtonPressed();
				break;
			case menuSubstatesEnum.MENU_SUBSTATE_INTRO:			
				if( m_quitingDialogActive == false )
				{
					// The flag stops repeated presses from stacking dialogs until OnDialogClose
					// clears it.
					m_quitingDialogActive = true;
					
					MobileNativeDialog dialog = new MobileNativeDialog( LocalizationScript.Instance.GetLocalizedText("Quit"), LocalizationScript.Instance.GetLocalizedText("Are you sure?"),  LocalizationScript.Instance.GetLocalizedText("yes"), LocalizationScript.Instance.GetLocalizedText("no") );
					dialog.OnComplete += OnDialogClose;
				}
				break;
			case menuSubstatesEnum.MENU_SUBSTATE_LEVEL_SELECT_MENU:
				LevelSelectMenu_BackButtonPressed();
				break;		
			case menuSubstatesEnum.MENU_SUBSTATE_MAIN_MENU:
				if( m_quitingDialogActive == false )
				{
					// Same quit prompt and guard as on the intro screen.
					m_quitingDialogActive = true;
					
					MobileNativeDialog dialog = new MobileNativeDialog( LocalizationScript.Instance.GetLocalizedText("Quit"), LocalizationScript.Instance.GetLocalizedText("Are you sure?"),  LocalizationScript.Instance.GetLocalizedText("yes"), LocalizationScript.Instance.GetLocalizedText("no") );
					dialog.OnComplete += OnDialogClose;
				}
				break;		
			case menuSubstatesEnum.MENU_SUBSTATE_MORE_MENU:
				MoreMenu_BackButtonPressed();
				break;		
			case menuSubstatesEnum.MENU_SUBSTATE_SHOP_MENU:
				// Escape from the shop returns straight to the main menu with the usual 0.5 s
				// delay.
				SetMenuSubstate( menuSubstatesEnum.MENU_SUBSTATE_MAIN_MENU, 0.5f);
				break;		
			case menuSubstatesEnum.MENU_SUBSTATE_OPTIONS_MENU:
				// The confirmation back button is active only while the reset view is up, because
				// swapping the view out disables it once its shrink ends, so its state tells which
				// of the two views is showing.
				if( m_optionsMenuResetSubmenu_BackButton.activeInHierarchy )
				{
					OptionsMenu_ResetConfirmationBackButtonPressed();
				}
				else
				{
					OptionsMenu_BackButtonPressed();
				}
				break;		
			}
		}
		
	}
	
	/// <summary>
	/// Handles the quit prompt's result: YES quits the application, NO does nothing, and in either
	/// case the flag is cleared so Escape can open a new prompt.
	/// </summary>
	private void OnDialogClose(MNDialogResult result)
	{
		switch (result)
		{
		case MNDialogResult.YES:
			Application.Quit();
			break;
		case MNDialogResult.NO:
			break;
		}
		m_quitingDialogActive = false;	
	}
	
	
	// Auto handle device orientation change
	void HandleScreenOrientationChange()
	{
		// Acts only when the orientation flips. Zoom targets are 1.35 vertical and 0.8 horizontal
		// on the level select screen and 1.5 and 1.0 elsewhere, each reached by a 0.2 s tween from
		// the current zoom.
		bool newOrientation = false;
		if( Screen.width > Screen.height ) //Screen in horizontal mode
			newOrientation = true;
		else
			newOrientation = false;
		
		if( newOrientation != m_horizontal )
		{
			m_horizontal = newOrientation;
			if( m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_LEVEL_SELECT_MENU )
			{
				if( Screen.width < Screen.height )
					LeanTween.value(gameObject, "UpdateZoomFactor", Camera.main.gameObject.GetComponent<tk2dCamera>().ZoomFactor, 1.35f, 0.2f, (Hashtable)null );
				else
					LeanTween.value(gameObject, "UpdateZoomFactor", Camera.main.gameObject.GetComponent<tk2dCamera>().ZoomFactor, 0.8f, 0.2f, (Hashtable)null );
			}
			else
			{
				if( Screen.width < Screen.height )
					LeanTween.value(gameObject, "UpdateZoomFactor", Camera.main.gameObject.GetComponent<tk2dCamera>().ZoomFactor, 1.5f, 0.2f, (Hashtable)null );
				else
					LeanTween.value(gameObject, "UpdateZoomFactor", Camera.main.gameObject.GetComponent<tk2dCamera>().ZoomFactor, 1f, 0.2f, (Hashtable)null );
			}
		}
	}
	
	/// <summary>
	/// Per-step callback for the LeanTween.value zoom tweens, which refer to it only by the string
	/// "UpdateZoomFactor", so it has to keep that name and its float parameter.
	/// </summary>
	public void UpdateZoomFactor( float p_value )
	{
		Camera.main.gameObject.GetComponent<tk2dCamera>().ZoomFactor = p_value;
	}
	
	/// <summary>
	/// Only the first touch is tracked. The start point is saved on Began, and on Ended a
	/// displacement of at least a tenth of the screen width is normalized, so past that only its
	/// direction matters and not its length.
	/// </summary>
	void CheckForSwipes(){
		
		if (Input.touches.Length > 0)
		{
			// Only touch 0 is examined, so a second finger is ignored; the start point stays in
			// its field across frames until the matching Ended phase arrives.
			Touch t = Input.GetTouch(0);
			if(t.phase == TouchPhase.Began)
			{
				firstPressPos = new Vector2(t.position.x,t.position.y);
			}
			if(t.phase == TouchPhase.Ended)
			{
				secondPressPos = new Vector2(t.position.x,t.position.y);
				currentSwipe = new Vector2(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
				// A drag shorter than a tenth of the screen width is a tap, not a swipe.
				if(currentSwipe.magnitude < Screen.width * 0.1f)
					return;
				currentSwipe.Normalize();
				
				//swipe left
				if(currentSwipe.x < 0 && currentSwipe.y > -0.5f &&  currentSwipe.y < 0.5f && m_levelSelectPage < m_numberOfLevelSelectPages)
				{
					ChangeLevelSelectPage(m_levelSelectPage+1);
				}
				//swipe right
				if(currentSwipe.x > 0&& currentSwipe.y > -0.5f &&  currentSwipe.y < 0.5f && m_levelSelectPage > 1)
				{
					ChangeLevelSelectPage(m_levelSelectPage-1);
				}
			}
		}
		
	}
	
	/// <summary>
	/// Start point, end point and displacement of the tracked touch, kept as fields because the
	/// Began and Ended phases arrive in different frames.
	/// </summary>
	private Vector2 firstPressPos;
	private Vector2 secondPressPos;
	private Vector2 currentSwipe;
	
	
	
	/// <summary>
	/// Called from Start to move from the intro to the main menu. The 1 s delay it passes lets the
	/// intro's 1 s camera move and rescale finish before the intro container is deactivated.
	/// </summary>
	IEnumerator SetMenuSubstateAfterDelay( menuSubstatesEnum p_newState, float p_delay )
	{
		yield return new WaitForSeconds(p_delay);
		SetMenuSubstate( p_newState, 1 ); //first appearing transactions should be quick
	}
	
	/// <summary>
	/// First half of a transition: rejects repeats and overlapping calls, takes the lock, clears
	/// the touch list, punches the floors and scales off the current screen's items, then hands
	/// over to _SwitchMenuSubstateAfterDelay after p_delay. A rejected call changes nothing, so a
	/// button press made during a transition is dropped rather than queued.
	/// </summary>
	private void SetMenuSubstate( menuSubstatesEnum p_newState, float p_delay )
	{
		//do not call again if this state is currently active
		if( m_currentMenuState == p_newState)
			return;
		
		//do not switch state while substate transition is not complete
		if( m_substateChangeInProgress == true)
			return;
		
		m_substateChangeInProgress = true;
		
		
		PadUIControl.CleanActiveButtonsList(); //clean the buttons list before a new set of buttons is activated
		
		//Floor transition punch - only when not first time
		if(m_currentMenuState != menuSubstatesEnum.MENU_SUBSTATE_UNDEFINED && m_currentMenuState != menuSubstatesEnum.MENU_SUBSTATE_INTRO)
			PunchBackground(p_delay + 0.5f);//0.5f is the animation period in transitions
		
		
		//Remove old state sprites
		if(m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_INTRO)//scale off intro container
		{
			// Leaving the intro: the camera glides to local y 100, and the floors and intro
			// container shrink back to unit scale over 1 s, undoing the enlarged framing set when
			// the intro began, while the four floor pieces fade to one shared tint.
			Hashtable ht = new Hashtable();
			ht.Add("position", new Vector3(Camera.main.transform.position.x,100,Camera.main.transform.position.z));
			ht.Add("time", 1f);
			ht.Add("isLocal", true );
			ht.Add("easetype", iTween.EaseType.easeInOutQuad);
			iTween.MoveTo(Camera.main.gameObject, ht);
			
			Hashtable ht2 = new Hashtable();
			ht2.Add("scale", Vector3.one);
			ht2.Add("time", 1f);
			ht2.Add("isLocal", true );
			ht2.Add("easetype", iTween.EaseType.easeInOutQuad);
			iTween.ScaleTo(m_floors, ht2);
			iTween.ScaleTo(m_introMenuContainer, ht2);
			
			iTween.ColorTo( p_floor1, new Color((float)168/255,(float)186/255,(float)196/255), 1f);
			iTween.ColorTo( p_floor2, new Color((float)168/255,(float)186/255,(float)196/255), 1f);
			iTween.ColorTo( p_floor1B, new Color((float)168/255,(float)186/255,(float)196/255), 1f);
			iTween.ColorTo( p_floor2B, new Color((float)168/255,(float)186/255,(float)196/255), 1f);
		}
		if(m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_MAIN_MENU)
		{
			//Hide everithing fast on main menu if going to shop menu
			if(p_newState == menuSubstatesEnum.MENU_SUBSTATE_SHOP_MENU)
			{
				// Going to the shop also squashes the logo, which pushes each button one stagger
				// step later; the return path from the shop grows the logo back.
				ScaleOffButton( m_mainMenuLogo                 , m_buttonScalingDuration, m_buttonScalingDelay * 0f,false);
				ScaleOffButton( m_mainMenuPlayButton           , m_buttonScalingDuration, m_buttonScalingDelay * 1f,false);
				ScaleOffButton( m_mainMenuLevelSelectButton    , m_buttonScalingDuration, m_buttonScalingDelay * 2f,false);
				ScaleOffButton( m_mainMenuMoreButton           , m_buttonScalingDuration, m_buttonScalingDelay * 3f,false);
				ScaleOffButton( m_mainMenuGameCenterButtonAndroid    , m_buttonScalingDuration, m_buttonScalingDelay * 4f,false);
				if(m_mainMenuGameCenter2Button != null)ScaleOffButton( m_mainMenuGameCenter2Button    , m_buttonScalingDuration, m_buttonScalingDelay * 5f,false); 
			}
			else
			{
				ScaleOffButton( m_mainMenuPlayButton           , m_buttonScalingDuration, m_buttonScalingDelay * 0f,false);
				ScaleOffButton( m_mainMenuLevelSelectButton    , m_buttonScalingDuration, m_buttonScalingDelay * 1f,false);
				ScaleOffButton( m_mainMenuMoreButton           , m_buttonScalingDuration, m_buttonScalingDelay * 2f,false);
				ScaleOffButton( m_mainMenuGameCenterButtonAndroid    , m_buttonScalingDuration, m_buttonScalingDelay * 3f,false);	
				if(m_mainMenuGameCenter2Button != null)ScaleOffButton( m_mainMenuGameCenter2Button    , m_buttonScalingDuration, m_buttonScalingDelay * 4f,false); 
			}
		}
		if(m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_LEVEL_SELECT_MENU)
		{
			// Restores the zoom used outside the level select, 1.5 vertical or 1.0 horizontal, the
			// same targets HandleScreenOrientationChange uses for the other screens.
			if( m_horizontal == false)
				LeanTween.value(gameObject, "UpdateZoomFactor", Camera.main.gameObject.GetComponent<tk2dCamera>().ZoomFactor, 1.5f, 0.2f, (Hashtable)null );
			else
				LeanTween.value(gameObject, "UpdateZoomFactor", Camera.main.gameObject.GetComponent<tk2dCamera>().ZoomFactor, 1f, 0.2f, (Hashtable)null );
			
			// Half-step stagger: the last slot starts at 9 × 0.0375 = 0.3375 s and ends at 0.4875
			// s, just inside the 0.5 s delay, while the dots and back button shrink from 0.3 s.
			ScaleOffButton( m_levelMenuButtonA1, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 0,false);
			ScaleOffButton( m_levelMenuButtonA2, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 1,false);
			ScaleOffButton( m_levelMenuButtonA3, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 2,false);
			ScaleOffButton( m_levelMenuButtonA4, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 3,false);
			ScaleOffButton( m_levelMenuButtonA5, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 4,false);
			ScaleOffButton( m_levelMenuButtonB1, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 5,false);
			ScaleOffButton( m_levelMenuButtonB2, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 6,false);
			ScaleOffButton( m_levelMenuButtonB3, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 7,false);
			ScaleOffButton( m_levelMenuButtonB4, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 8,false);
			ScaleOffButton( m_levelMenuButtonB5, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 9,false);
			ScaleOffButton( m_levelMenuDots, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 8,false);
			ScaleOffButton( m_levelMenuBackButton, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 8,false);
		}
		
		if(m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_MORE_MENU)
		{
			if( p_newState == menuSubstatesEnum.MENU_SUBSTATE_CREDITS_MENU )
			{
				// Going to the credits also squashes the logo; returning from the credits grows it
				// back.
				ScaleOffButton( m_moreMenuLogo              , m_buttonScalingDuration, m_buttonScalingDelay * 0f,false);
				ScaleOffButton( m_moreMenuOptionsButton     , m_buttonScalingDuration, m_buttonScalingDelay * 1f,false);
				ScaleOffButton( m_moreMenuAboutButton       , m_buttonScalingDuration, m_buttonScalingDelay * 2f,false);
				ScaleOffButton( m_moreMenuBackButton        , m_buttonScalingDuration, m_buttonScalingDelay * 3f,false);
			}
			else
			{
				ScaleOffButton( m_moreMenuOptionsButton     , m_buttonScalingDuration, m_buttonScalingDelay * 0f,false);
				ScaleOffButton( m_moreMenuAboutButton       , m_buttonScalingDuration, m_buttonScalingDelay * 1f,false);
				ScaleOffButton( m_moreMenuBackButton        , m_buttonScalingDuration, m_buttonScalingDelay * 2f,false);
			}
		}
		
		if(m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_CREDITS_MENU)
		{
			ScaleOffButton( m_creditsMenuTexts , m_buttonScalingDuration, m_buttonScalingDelay * 0f,false);
			ScaleOffButton( m_creditsMenuButtons, m_buttonScalingDuration, m_buttonScalingDelay * 1f,false);
		}
		
		if(m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_OPTIONS_MENU)
		{
			ScaleOffButton( m_optionsMenuTexts               , m_buttonScalingDuration, m_buttonScalingDelay * 0f, false);
			ScaleOffButton( m_optionsMenuBackButton          , m_buttonScalingDuration, m_buttonScalingDelay * 1f, false);
		}
		
		if(m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_SHOP_MENU)
		{
			ScaleOffButton( m_shopMenuItems      , m_buttonScalingDuration, m_buttonScalingDelay * 0f,false);
			ScaleOffButton( m_shopMenuBackButton      , m_buttonScalingDuration, m_buttonScalingDelay * 1f,false);
			ScaleOffButton( m_shopMenuCoinsDisplay      , m_buttonScalingDuration, m_buttonScalingDelay * 2f,false);
		}
		

		StartCoroutine( _SwitchMenuSubstateAfterDelay(p_newState,p_delay) ); //delay should be increased in transitions, so there will be time for the fade-out
	}
	
	/// <summary>
	/// Second half of a transition, run after the delay: deactivates the old screen's container,
	/// records the new state, prepares and grows the new screen, rebuilds the touch list and
	/// finally releases the lock.
	/// </summary>
	IEnumerator _SwitchMenuSubstateAfterDelay( menuSubstatesEnum p_newState, float p_delay )
	{
		yield return new WaitForSeconds(p_delay);
		
		
		
		
		// The intro is checked apart from the chain below; deactivating its container is all that
		// is done for it here, since its tweens ran in SetMenuSubstate.
		if(m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_INTRO)
		{
			m_introMenuContainer.SetActive( false );
		}
		
		if(m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_MAIN_MENU)
		{
			m_mainMenuContainer.SetActive( false );
		}
		else if(m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_LEVEL_SELECT_MENU)
		{
			m_levelMenuContainer.SetActive( false );
		}
		else if( m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_MORE_MENU )
		{
			m_moreMenuContainer.SetActive( false );
		}
		else if( m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_CREDITS_MENU )
		{
			m_creditsMenuContainer.SetActive( false );
		}
		else if( m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_OPTIONS_MENU )
		{
			m_optionsMenuContainer.SetActive( false );
		}
		else if( m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_SHOP_MENU )
		{
			m_shopMenuContainer.SetActive( false );
		}
		
		
		// Kept because the main and more menus choose between the sequences with and without their
		// logo according to which screen the menu came from.
		menuSubstatesEnum oldState = m_currentMenuState;
		
		
		m_currentMenuState = p_newState;
		
		
		//New state sprites scaled to zero
		if(m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_INTRO)
		{
			// Intro framing by aspect: a tall portrait screen (height/width ≥ 1.7, e.g. 1080×1920
			// at 1.78) gets camera y 200 and scale 1.33; other portrait screens (e.g. 768×1024 at
			// 1.33) get y 340 and 1.1; landscape and square screens get y 540 and 1.75.
			if( Screen.height > Screen.width &&  ( ((float) Screen.height) / ((float) Screen.width) ) >= 1.7f ) //height / width >= 1.7
			{
				Camera.main.transform.position = new Vector3(Camera.main.transform.position.x,200, Camera.main.transform.position.z);
				
				m_floors.transform.localScale = new Vector3(1.33f, 1.33f, 1);
				m_introMenuContainer.transform.localScale = new Vector3(1.33f, 1.33f, 1);
			}
			else
			if( Screen.height > Screen.width ) //height > width
			{
				Camera.main.transform.position = new Vector3(Camera.main.transform.position.x,340, Camera.main.transform.position.z);
				
				m_floors.transform.localScale = new Vector3(1.1f, 1.1f, 1);
				m_introMenuContainer.transform.localScale = new Vector3(1.1f, 1.1f, 1);
			}
			else //width > height 
			{
				Camera.main.transform.position = new Vector3(Camera.main.transform.position.x,540, Camera.main.transform.position.z);
				
				m_floors.transform.localScale = new Vector3(1.75f, 1.75f, 1);
				m_introMenuContainer.transform.localScale = new Vector3(1.75f, 1.75f, 1);
			}
			
			
			Hashtable ht = new Hashtable();
			ht.Add("amount", 0f);
			ht.Add("time", 2f);
			ht.Add("delay", 0f);
			ht.Add("easetype", iTween.EaseType.linear);
			iTween.CameraFadeTo(ht);
		}
		
		if(m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_MAIN_MENU)
		{
			// Reads the x component of the floors' local rotation quaternion; a nonzero value
			// sends them back to no rotation over 0.2 s.
			if( m_floors.transform.localRotation.x != 0)
				iTween.RotateTo( m_floors, Vector3.zero, 0.2f );
			
			//scale on main menu buttons - with delay between buttons
			if(oldState == menuSubstatesEnum.MENU_SUBSTATE_SHOP_MENU) //shop menu has extra children
			{
				m_mainMenuContainer.SetActive( true );
				ScaleOnButton( m_mainMenuLogo                 , m_buttonScalingDuration, m_buttonScalingDelay * 0f );
				ScaleOnButton( m_mainMenuPlayButton           , m_buttonScalingDuration, m_buttonScalingDelay * 1f );
				ScaleOnButton( m_mainMenuLevelSelectButton    , m_buttonScalingDuration, m_buttonScalingDelay * 2f );
				ScaleOnButton( m_mainMenuMoreButton           , m_buttonScalingDuration, m_buttonScalingDelay * 3f );
				ScaleOnButton( m_mainMenuGameCenterButtonAndroid    , m_buttonScalingDuration, m_buttonScalingDelay * 4f );
				if(m_mainMenuGameCenter2Button != null)ScaleOnButton( m_mainMenuGameCenter2Button    , m_buttonScalingDuration, m_buttonScalingDelay * 5f );
			}
			else
			{
				m_mainMenuContainer.SetActive( true );
				ScaleOnButton( m_mainMenuPlayButton           , m_buttonScalingDuration, m_buttonScalingDelay * 0f );
				ScaleOnButton( m_mainMenuLevelSelectButton    , m_buttonScalingDuration, m_buttonScalingDelay * 1f );
				ScaleOnButton( m_mainMenuMoreButton           , m_buttonScalingDuration, m_buttonScalingDelay * 2f );
				ScaleOnButton( m_mainMenuGameCenterButtonAndroid    , m_buttonScalingDuration, m_buttonScalingDelay * 3f );	
				if(m_mainMenuGameCenter2Button != null)ScaleOnButton( m_mainMenuGameCenter2Button    , m_buttonScalingDuration, m_buttonScalingDelay * 4f );	
			}
		}
		
		if(m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_LEVEL_SELECT_MENU)
		{
			// The container is activated before its labels are filled; high scores are written at
			// once, while level numbers and lock covers change in staggered coroutines.
			m_levelMenuContainer.SetActive( true );
			
			UpdateHighScoreValues();
			
			//scale on main menu buttons - with delay between buttons
			if((m_levelSelectPage - 1) * 10 + 1 <= m_levelsCount)
				ScaleOnButton( m_levelMenuButtonA1, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 0 );
			if((m_levelSelectPage - 1) * 10 + 2 <= m_levelsCount)
				ScaleOnButton( m_levelMenuButtonA2, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 1 );
			if((m_levelSelectPage - 1) * 10 + 3 <= m_levelsCount)
				ScaleOnButton( m_levelMenuButtonA3, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 2 );
			if((m_levelSelectPage - 1) * 10 + 4 <= m_levelsCount)
				ScaleOnButton( m_levelMenuButtonA4, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 3 );
			if((m_levelSelectPage - 1) * 10 + 5 <= m_levelsCount)
				ScaleOnButton( m_levelMenuButtonA5, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 4 );
			if((m_levelSelectPage - 1) * 10 + 6 <= m_levelsCount)
				ScaleOnButton( m_levelMenuButtonB1, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 5 );
			if((m_levelSelectPage - 1) * 10 + 7 <= m_levelsCount)
				ScaleOnButton( m_levelMenuButtonB2, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 6 );
			if((m_levelSelectPage - 1) * 10 + 8 <= m_levelsCount)
				ScaleOnButton( m_levelMenuButtonB3, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 7 );
			if((m_levelSelectPage - 1) * 10 + 9 <= m_levelsCount)
				ScaleOnButton( m_levelMenuButtonB4, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 8 );
			if((m_levelSelectPage - 1) * 10 + 10 <= m_levelsCount)
				ScaleOnButton( m_levelMenuButtonB5, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 9 );
			
			
			// Content is refreshed for all ten slots, shown or not. Slot k starts growing at (k −
			// 1) × 0.0375 s and gets its number and lock state at k × 0.0375 s, a quarter of the
			// way into its 0.15 s growth.
			SwitchLevelButtonContent(m_levelMenuButtonA1, (m_buttonScalingDelay * 0.5f) * 1);
			SwitchLevelButtonContent(m_levelMenuButtonA2, (m_buttonScalingDelay * 0.5f) * 2);
			SwitchLevelButtonContent(m_levelMenuButtonA3, (m_buttonScalingDelay * 0.5f) * 3);
			SwitchLevelButtonContent(m_levelMenuButtonA4, (m_buttonScalingDelay * 0.5f) * 4);
			SwitchLevelButtonContent(m_levelMenuButtonA5, (m_buttonScalingDelay * 0.5f) * 5);
			SwitchLevelButtonContent(m_levelMenuButtonB1, (m_buttonScalingDelay * 0.5f) * 6);
			SwitchLevelButtonContent(m_levelMenuButtonB2, (m_buttonScalingDelay * 0.5f) * 7);
			SwitchLevelButtonContent(m_levelMenuButtonB3, (m_buttonScalingDelay * 0.5f) * 8);
			SwitchLevelButtonContent(m_levelMenuButtonB4, (m_buttonScalingDelay * 0.5f) * 9);
			SwitchLevelButtonContent(m_levelMenuButtonB5, (m_buttonScalingDelay * 0.5f) * 10);
			// The dots and back button grow together at 8 half-steps, 0.3 s.
			ScaleOnButton( m_levelMenuDots, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 8 );
			ScaleOnButton( m_levelMenuBackButton, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 8 );
		}
		
		if(m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_MORE_MENU)
		{
			m_moreMenuContainer.SetActive( true );
			
			if( oldState == menuSubstatesEnum.MENU_SUBSTATE_CREDITS_MENU )
			{
				ScaleOnButton( m_moreMenuLogo              , m_buttonScalingDuration, m_buttonScalingDelay * 0f );
				ScaleOnButton( m_moreMenuOptionsButton     , m_buttonScalingDuration, m_buttonScalingDelay * 1f );
				ScaleOnButton( m_moreMenuAboutButton       , m_buttonScalingDuration, m_buttonScalingDelay * 2f );
				ScaleOnButton( m_moreMenuBackButton        , m_buttonScalingDuration, m_buttonScalingDelay * 3f );
			}
			else
			{
				ScaleOnButton( m_moreMenuOptionsButton     , m_buttonScalingDuration, m_buttonScalingDelay * 0f );
				ScaleOnButton( m_moreMenuAboutButton       , m_buttonScalingDuration, m_buttonScalingDelay * 1f );
				ScaleOnButton( m_moreMenuBackButton        , m_buttonScalingDuration, m_buttonScalingDelay * 2f );
			}
		}
		
		if(m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_CREDITS_MENU)
		{
			m_creditsMenuContainer.SetActive( true );
			
			ScaleOnButton( m_creditsMenuTexts, m_buttonScalingDuration, m_buttonScalingDelay * 0f );
			ScaleOnButton( m_creditsMenuButtons, m_buttonScalingDuration, m_buttonScalingDelay * 1f );
		}
		
		if(m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_OPTIONS_MENU)
		{
			m_optionsMenuContainer.SetActive( true );
			
			ScaleOnButton( m_optionsMenuTexts               , m_buttonScalingDuration, m_buttonScalingDelay * 0f);
			ScaleOnButton( m_optionsMenuBackButton          , m_buttonScalingDuration, m_buttonScalingDelay * 1f);
		}
		
		if(m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_SHOP_MENU)
		{
			m_shopMenuContainer.SetActive( true );
			
			ScaleOnButton( m_shopMenuItems, m_buttonScalingDuration, m_buttonScalingDelay * 0f);
			ScaleOnButton( m_shopMenuBackButton, m_buttonScalingDuration, m_buttonScalingDelay * 1f);
			ScaleOnButton( m_shopMenuCoinsDisplay, m_buttonScalingDuration, m_buttonScalingDelay * 2f);
			
			
			// Shows the coin count held in the field, read in Awake or re-read by a progress
			// reset, not a fresh PlayerPrefs read.
			m_shopMenuCoinsDisplayLabel.GetComponent<tk2dTextMesh>().text = "coins: " + m_currentCoins;
			
			//Initialize shop elements display state
			if( PlayerPrefs.GetInt("m_noGluePurchased") != 0 )
			{
				if( PlayerPrefs.GetInt("m_noGlueActive") == 0 )
				{
					m_shopMenuFeat6enabledLabel.SetActive(false);
					m_shopMenuFeat6disabledLabel.SetActive(true);
					m_shopMenuFeat6priceLabel.SetActive(false);
				}
				else
				{
					m_shopMenuFeat6enabledLabel.SetActive(true);
					m_shopMenuFeat6disabledLabel.SetActive(false);
					m_shopMenuFeat6priceLabel.SetActive(false);
				}
			}
			
			if( PlayerPrefs.GetInt("m_noSmallBallsPurchased") != 0 )
			{
				if( PlayerPrefs.GetInt("m_noSmallBallsActive") == 0 )
				{
					m_shopMenuFeat5enabledLabel.SetActive(false);
					m_shopMenuFeat5disabledLabel.SetActive(true);
					m_shopMenuFeat5priceLabel.SetActive(false);
				}
				else
				{
					m_shopMenuFeat5enabledLabel.SetActive(true);
					m_shopMenuFeat5disabledLabel.SetActive(false);
					m_shopMenuFeat5priceLabel.SetActive(false);
				}
			}
			
			if( PlayerPrefs.GetInt("m_bigPaddlePurchased") != 0 )
			{
				if( PlayerPrefs.GetInt("m_bigPaddleActive") == 0 )
				{
					m_shopMenuFeat4enabledLabel.SetActive(false);
					m_shopMenuFeat4disabledLabel.SetActive(true);
					m_shopMenuFeat4priceLabel.SetActive(false);
				}
				else
				{
					m_shopMenuFeat4enabledLabel.SetActive(true);
					m_shopMenuFeat4disabledLabel.SetActive(false);
					m_shopMenuFeat4priceLabel.SetActive(false);
				}
			}
			
			if( PlayerPrefs.GetInt("m_longerMagnetFeaturePurchased") != 0 )
			{
				if( PlayerPrefs.GetInt("m_longerMagnetActive") == 0 )
				{
					m_shopMenuFeat3enabledLabel.SetActive(false);
					m_shopMenuFeat3disabledLabel.SetActive(true);
					m_shopMenuFeat3priceLabel.SetActive(false);
				}
				else
				{
					m_shopMenuFeat3enabledLabel.SetActive(true);
					m_shopMenuFeat3disabledLabel.SetActive(false);
					m_shopMenuFeat3priceLabel.SetActive(false);
				}
			}
			
			if( PlayerPrefs.GetInt("m_moreElectricballFeaturePurchased") != 0 )
			{
				if( PlayerPrefs.GetInt("m_moreElectricballFeatureActive") == 0 )
				{
					m_shopMenuFeat2enabledLabel.SetActive(false);
					m_shopMenuFeat2disabledLabel.SetActive(true);
					m_shopMenuFeat2priceLabel.SetActive(false);
				}
				else
				{
					m_shopMenuFeat2enabledLabel.SetActive(true);
					m_shopMenuFeat2disabledLabel.SetActive(false);
					m_shopMenuFeat2priceLabel.SetActive(false);
				}
			}
			
			if( PlayerPrefs.GetInt("m_moreMultiballsFeaturePurchased") != 0 )
			{
				if( PlayerPrefs.GetInt("m_moreMultiballsFeatureActive") == 0 )
				{
					m_shopMenuFeat1enabledLabel.SetActive(false);
					m_shopMenuFeat1disabledLabel.SetActive(true);
					m_shopMenuFeat1priceLabel.SetActive(false);
				}
				else
				{
					m_shopMenuFeat1enabledLabel.SetActive(true);
					m_shopMenuFeat1disabledLabel.SetActive(false);
					m_shopMenuFeat1priceLabel.SetActive(false);
				}
			}
		}
		
		//Update touch-sensible items to new scene	
		PadUIControl.UpdateActiveButtonsList();
		
		// Released last, so no transition, page change or toggle can start until the new screen is
		// fully set up, even though its grow tweens may still be running.
		m_substateChangeInProgress = false;
	}
	
	
	
	//Dynamic animation play functions
	private void ScaleOnButton(GameObject p_go, float p_duration, float p_delay)
	{
		// Activates the item so the tween can run on it; the tween grows it from whatever scale it
		// currently has to full size, linearly over p_duration after p_delay.
		if(!p_go.activeInHierarchy)
			p_go.SetActive(true);
		
		Hashtable ht = new Hashtable();
		ht.Add("scale", m_buttonOnScale);
		ht.Add("time" , p_duration);
		ht.Add("delay", p_delay);
		ht.Add("easetype", iTween.EaseType.linear);
		iTween.ScaleTo( p_go, ht );		
	}
	
	/// <summary>
	/// Stops any iTween running on the item and snaps it to full size before tweening it to zero
	/// width, so the shrink starts from full size even when a grow was interrupted. With
	/// p_disableOnFinish the item is also deactivated once delay plus duration has passed, e.g. 3 ×
	/// 0.0375 + 0.15 = 0.2625 s for the reset view's back button.
	/// </summary>
	private void ScaleOffButton(GameObject p_go, float p_duration, float p_delay, bool p_disableOnFinish = false)
	{
		iTween.Stop( p_go );
		p_go.transform.localScale = m_buttonOnScale;
		
		
		Hashtable ht = new Hashtable();
		ht.Add("scale", m_buttonOffScale);
		ht.Add("time" , p_duration);
		ht.Add("delay", p_delay); 
		ht.Add("easetype", iTween.EaseType.linear);
		iTween.ScaleTo( p_go, ht );	
		
		if( p_disableOnFinish )
		{
			StartCoroutine( DisableObjectAfterDelay(p_go, p_delay + p_duration) );
		}
	}
	
	public IEnumerator DisableObjectAfterDelay( GameObject p_go, float seconds )
	{
		yield return new WaitForSeconds(seconds);
		p_go.SetActive(false);
	}
	
	/// <summary>
	/// Tilts all four floor pieces to a z of 1.5 degrees over the first half of p_duration, then,
	/// starting at the halfway point, turns them back to the captured initial z plus a random
	/// offset. The integer Random.Range excludes its maximum, so the offset runs from −0.20 to
	/// +0.29 degrees. SetMenuSubstate passes its delay plus 0.5, so a 0.5 s transition gives 0.5 s
	/// each way.
	/// </summary>
	private void PunchBackground(float p_duration)
	{
		Hashtable ht = new Hashtable();
		ht.Add("rotation", new Vector3(m_floorInitialRotation.x, m_floorInitialRotation.y, 1.5f));
		ht.Add("time" , p_duration/2);
		ht.Add("delay", 0);
		ht.Add("easetype", iTween.EaseType.easeInOutQuint);
		
		Hashtable ht2 = new Hashtable();
		ht2.Add("rotation", new Vector3(m_floorInitialRotation.x, m_floorInitialRotation.y, m_floorInitialRotation.z + UnityEngine.Random.Range(-20, 30) / 100f )); //-20/30 * 10 is the limit degrees to rotation due offset in backtile image editing
		ht2.Add("time" , p_duration/2);
		ht2.Add("delay", p_duration/2);
		ht2.Add("easetype", iTween.EaseType.easeInOutQuint);
		
		
		iTween.RotateTo( p_floor1, ht );
		iTween.RotateTo( p_floor2, ht );
		iTween.RotateTo( p_floor1, ht2 );
		iTween.RotateTo( p_floor2, ht2 );
		
		iTween.RotateTo( p_floor1B, ht );
		iTween.RotateTo( p_floor2B, ht );
		iTween.RotateTo( p_floor1B, ht2 );
		iTween.RotateTo( p_floor2B, ht2 );
		
	}
	//------------------------------
	
	//Menu static buttons scenes functions
	private IEnumerator SwitchSceneAfterDelay( string scene, float seconds )
	{
		// Fades the overlay to amount 1 over 0.5 s while waiting, then sets the gameplay-loading
		// flag, removes the main-menu-loading flag and loads the named scene; each caller in this
		// class passes 0.5 s, so the load starts as the fade completes.
		Hashtable ht = new Hashtable();
		ht.Add("amount", 1f);
		ht.Add("time", 0.5f);
		ht.Add("delay", 0f);
		ht.Add("easetype", iTween.EaseType.linear);
		iTween.CameraFadeTo(ht);
		
		yield return new WaitForSeconds(seconds);
		
		PlayerPrefs.SetInt("loadingGameplayScene", 1);
		PlayerPrefs.DeleteKey("loadingMainMenuScene");
		
		Application.LoadLevel( scene );
	}
	
	/// <summary>
	/// Swaps the ten slots to another page without leaving the screen: takes the lock, retints the
	/// dots, squashes the current page's shown slots, switches content after 10 half-steps (0.375
	/// s) and releases the lock after 21 half-steps (0.7875 s). A p_newPage outside 1 to 6 leaves
	/// the dots unchanged.
	/// </summary>
	private void ChangeLevelSelectPage( int p_newPage )
	{
		if( m_substateChangeInProgress == true)
			return;
		
		m_substateChangeInProgress = true;
		
		PadUIControl.CleanActiveButtonsList(); //clean the buttons list before a new set of buttons is activated
		
		//Change page dots
		if(p_newPage ==1)
		{
			m_levelMenuPageDot1.GetComponentInChildren<tk2dSprite>().color = Color.white;
			m_levelMenuPageDot2.GetComponentInChildren<tk2dSprite>().color = Color.gray;
			m_levelMenuPageDot3.GetComponentInChildren<tk2dSprite>().color = Color.gray;
			m_levelMenuPageDot4.GetComponentInChildren<tk2dSprite>().color = Color.gray;
			m_levelMenuPageDot5.GetComponentInChildren<tk2dSprite>().color = Color.gray;
			m_levelMenuPageDot6.GetComponentInChildren<tk2dSprite>().color = Color.gray;
		}
		if(p_newPage ==2)
		{
			m_levelMenuPageDot1.GetComponentInChildren<tk2dSprite>().color = Color.gray;
			m_levelMenuPageDot2.GetComponentInChildren<tk2dSprite>().color = Color.white;
			m_levelMenuPageDot3.GetComponentInChildren<tk2dSprite>().color = Color.gray;
			m_levelMenuPageDot4.GetComponentInChildren<tk2dSprite>().color = Color.gray;
			m_levelMenuPageDot5.GetComponentInChildren<tk2dSprite>().color = Color.gray;
			m_levelMenuPageDot6.GetComponentInChildren<tk2dSprite>().color = Color.gray;
		}
		if(p_newPage ==3)
		{
			m_levelMenuPageDot1.GetComponentInChildren<tk2dSprite>().color = Color.gray;
			m_levelMenuPageDot2.GetComponentInChildren<tk2dSprite>().color = Color.gray;
			m_levelMenuPageDot3.GetComponentInChildren<tk2dSprite>().color = Color.white;
			m_levelMenuPageDot4.GetComponentInChildren<tk2dSprite>().color = Color.gray;
			m_levelMenuPageDot5.GetComponentInChildren<tk2dSprite>().color = Color.gray;
			m_levelMenuPageDot6.GetComponentInChildren<tk2dSprite>().color = Color.gray;
		}
		if(p_newPage ==4)
		{
			m_levelMenuPageDot1.GetComponentInChildren<tk2dSprite>().color = Color.gray;
			m_levelMenuPageDot2.GetComponentInChildren<tk2dSprite>().color = Color.gray;
			m_levelMenuPageDot3.GetComponentInChildren<tk2dSprite>().color = Color.gray;
			m_levelMenuPageDot4.GetComponentInChildren<tk2dSprite>().color = Color.white;
			m_levelMenuPageDot5.GetComponentInChildren<tk2dSprite>().color = Color.gray;
			m_levelMenuPageDot6.GetComponentInChildren<tk2dSprite>().color = Color.gray;
		}
		if(p_newPage ==5)
		{
			m_levelMenuPageDot1.GetComponentInChildren<tk2dSprite>().color = Color.gray;
			m_levelMenuPageDot2.GetComponentInChildren<tk2dSprite>().color = Color.gray;
			m_levelMenuPageDot3.GetComponentInChildren<tk2dSprite>().color = Color.gray;
			m_levelMenuPageDot4.GetComponentInChildren<tk2dSprite>().color = Color.gray;
			m_levelMenuPageDot5.GetComponentInChildren<tk2dSprite>().color = Color.white;
			m_levelMenuPageDot6.GetComponentInChildren<tk2dSprite>().color = Color.gray;
		}
		if(p_newPage ==6)
		{
			m_levelMenuPageDot1.GetComponentInChildren<tk2dSprite>().color = Color.gray;
			m_levelMenuPageDot2.GetComponentInChildren<tk2dSprite>().color = Color.gray;
			m_levelMenuPageDot3.GetComponentInChildren<tk2dSprite>().color = Color.gray;
			m_levelMenuPageDot4.GetComponentInChildren<tk2dSprite>().color = Color.gray;
			m_levelMenuPageDot5.GetComponentInChildren<tk2dSprite>().color = Color.gray;
			m_levelMenuPageDot6.GetComponentInChildren<tk2dSprite>().color = Color.white;
		}
		
		
		//Hide everithing fast on level select menu
		if((m_levelSelectPage - 1) * 10 + 1 <= m_levelsCount)
			ScaleOffButton( m_levelMenuButtonA1, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 0,false);
		if((m_levelSelectPage - 1) * 10 + 2 <= m_levelsCount)
			ScaleOffButton( m_levelMenuButtonA2, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 1,false);
		if((m_levelSelectPage - 1) * 10 + 3 <= m_levelsCount)
			ScaleOffButton( m_levelMenuButtonA3, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 2,false);
		if((m_levelSelectPage - 1) * 10 + 4 <= m_levelsCount)
			ScaleOffButton( m_levelMenuButtonA4, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 3,false);
		if((m_levelSelectPage - 1) * 10 + 5 <= m_levelsCount)
			ScaleOffButton( m_levelMenuButtonA5, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 4,false);
		if((m_levelSelectPage - 1) * 10 + 6 <= m_levelsCount)
			ScaleOffButton( m_levelMenuButtonB1, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 5,false);
		if((m_levelSelectPage - 1) * 10 + 7 <= m_levelsCount)
			ScaleOffButton( m_levelMenuButtonB2, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 6,false);
		if((m_levelSelectPage - 1) * 10 + 8 <= m_levelsCount)
			ScaleOffButton( m_levelMenuButtonB3, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 7,false);
		if((m_levelSelectPage - 1) * 10 + 9 <= m_levelsCount)
			ScaleOffButton( m_levelMenuButtonB4, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 8,false);
		if((m_levelSelectPage - 1) * 10 + 10 <= m_levelsCount)
			ScaleOffButton( m_levelMenuButtonB5, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 9,false);
		
		// The old page number is still in m_levelSelectPage while the slots are squashed, so only
		// slots that page showed are shrunk; a hidden slot is skipped because ScaleOffButton would
		// snap it to full width first.
		StartCoroutine( _SwitchLevelSelectPageAfterDelay(((m_buttonScalingDelay * 0.5f) * 10), p_newPage) ); //delay should be increased in transitions, so there will be time for the fade-out
		StartCoroutine( _UnblockLevelSelectPageAfterDelay(((m_buttonScalingDelay * 0.5f) * 21)) ); //delay should be increased in transitions, so there will be time for the fade-out
	}
	
	/// <summary>
	/// Runs once the old slots are squashed: commits the new page, then refills and grows each slot
	/// at half-step k for k = 1 to 10. Slots past m_levelsCount on the new page stay at zero width.
	/// </summary>
	IEnumerator _SwitchLevelSelectPageAfterDelay( float p_delay, int p_newPage )
	{
		yield return new WaitForSeconds(p_delay);
		
		m_levelSelectPage = p_newPage;
		
		SwitchLevelButtonContent(m_levelMenuButtonA1, (m_buttonScalingDelay * 0.5f) * 1);
		SwitchLevelButtonContent(m_levelMenuButtonA2, (m_buttonScalingDelay * 0.5f) * 2);
		SwitchLevelButtonContent(m_levelMenuButtonA3, (m_buttonScalingDelay * 0.5f) * 3);
		SwitchLevelButtonContent(m_levelMenuButtonA4, (m_buttonScalingDelay * 0.5f) * 4);
		SwitchLevelButtonContent(m_levelMenuButtonA5, (m_buttonScalingDelay * 0.5f) * 5);
		SwitchLevelButtonContent(m_levelMenuButtonB1, (m_buttonScalingDelay * 0.5f) * 6);
		SwitchLevelButtonContent(m_levelMenuButtonB2, (m_buttonScalingDelay * 0.5f) * 7);
		SwitchLevelButtonContent(m_levelMenuButtonB3, (m_buttonScalingDelay * 0.5f) * 8);
		SwitchLevelButtonContent(m_levelMenuButtonB4, (m_buttonScalingDelay * 0.5f) * 9);
		SwitchLevelButtonContent(m_levelMenuButtonB5, (m_buttonScalingDelay * 0.5f) * 10);
		
		// m_levelSelectPage already holds the new page here, so these checks use the new page's
		// level numbers.
		if((m_levelSelectPage - 1) * 10 + 1 <= m_levelsCount)
			ScaleOnButton( m_levelMenuButtonA1, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 1);
		if((m_levelSelectPage - 1) * 10 + 2 <= m_levelsCount)
			ScaleOnButton( m_levelMenuButtonA2, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 2);
		if((m_levelSelectPage - 1) * 10 + 3 <= m_levelsCount)
			ScaleOnButton( m_levelMenuButtonA3, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 3);
		if((m_levelSelectPage - 1) * 10 + 4 <= m_levelsCount)
			ScaleOnButton( m_levelMenuButtonA4, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 4);
		if((m_levelSelectPage - 1) * 10 + 5 <= m_levelsCount)
			ScaleOnButton( m_levelMenuButtonA5, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 5);
		if((m_levelSelectPage - 1) * 10 + 6 <= m_levelsCount)
			ScaleOnButton( m_levelMenuButtonB1, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 6);
		if((m_levelSelectPage - 1) * 10 + 7 <= m_levelsCount)
			ScaleOnButton( m_levelMenuButtonB2, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 7);
		if((m_levelSelectPage - 1) * 10 + 8 <= m_levelsCount)
			ScaleOnButton( m_levelMenuButtonB3, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 8);
		if((m_levelSelectPage - 1) * 10 + 9 <= m_levelsCount)
			ScaleOnButton( m_levelMenuButtonB4, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 9);
		if((m_levelSelectPage - 1) * 10 + 10 <= m_levelsCount)
			ScaleOnButton( m_levelMenuButtonB5, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 10);
		
		
		// High scores are written at once, while numbers and lock covers arrive staggered.
		UpdateHighScoreValues();
	}
	
	/// <summary>
	/// Rebuilds the touch list and releases the lock. The reset submenu swaps also use it, with 8
	/// half-steps (0.3 s).
	/// </summary>
	IEnumerator _UnblockLevelSelectPageAfterDelay( float p_delay )
	{
		yield return new WaitForSeconds(p_delay);
		
		PadUIControl.UpdateActiveButtonsList();
		
		m_substateChangeInProgress = false;
	}
	
	/// <summary>
	/// Defers the content refresh so it follows the staggered animation; the page number is read
	/// when the coroutine fires, not when it is scheduled.
	/// </summary>
	void SwitchLevelButtonContent(GameObject p_button, float p_delay)
	{
		StartCoroutine( _SwitchButtonContentAfterDelay(p_button, p_delay) );
		
	}
	
	/// <summary>
	/// Finds the slot by reference and updates its direct children: any whose name contains levelNr
	/// shows the two-digit level number, and any whose name contains lockedCover is shown when that
	/// level is above the highest unlocked one. With m_levelToLoad at 12, page 2's A3 shows 13 with
	/// its cover active and A2 shows 12 uncovered.
	/// </summary>
	IEnumerator _SwitchButtonContentAfterDelay( GameObject p_button, float p_delay )
	{
		yield return new WaitForSeconds(p_delay);
		
		// m_levelToLoad defaults to 1, so on a fresh install only level 01 is uncovered; a nonzero
		// campaingFinished raises the limit to 9999, above any level the six pages can show.
		int maxAvailableLevel = PlayerPrefs.GetInt("m_levelToLoad", 1);
		//Allow testing every level
		if (PlayerPrefs.GetInt("campaingFinished") != 0)
			maxAvailableLevel = 9999;
		
		if (p_button.Equals(m_levelMenuButtonA1)) 
		{
			foreach (Transform child in p_button.transform) 
			{
				if (child.name.Contains("levelNr")) 
				{
					// ToString("00") pads to two digits, so level 7 prints as 07.
					child.gameObject.GetComponent<tk2dTextMesh>().text = (1 + (m_levelSelectPage - 1) * 10).ToString("00");
				}
				if (child.name.Contains("lockedCover")) 
				{
					if (maxAvailableLevel >= 1 + (m_levelSelectPage - 1) * 10)
						child.gameObject.SetActive( false );
					else
						child.gameObject.SetActive( true );
				}
			}
		}
		if (p_button.Equals(m_levelMenuButtonA2)) 
		{
			foreach (Transform child in p_button.transform) 
			{
				if (child.name.Contains("levelNr")) 
				{
					child.gameObject.GetComponent<tk2dTextMesh>().text = (2 + (m_levelSelectPage - 1) * 10).ToString("00");
				}
				if (child.name.Contains("lockedCover")) 
				{
					if (maxAvailableLevel >= 2 + (m_levelSelectPage - 1) * 10)
						child.gameObject.SetActive( false );
					else
						child.gameObject.SetActive( true );
				}
			}
		}
		if (p_button.Equals(m_levelMenuButtonA3)) 
		{
			foreach (Transform child in p_button.transform) 
			{
				if (child.name.Contains("levelNr")) 
				{
					child.gameObject.GetComponent<tk2dTextMesh>().text = (3 + (m_levelSelectPage - 1) * 10).ToString("00");
				}
				if (child.name.Contains("lockedCover")) 
				{
					if (maxAvailableLevel >= 3 + (m_levelSelectPage - 1) * 10)
						child.gameObject.SetActive( false );
					else
						child.gameObject.SetActive( true );
				}
			}
		}
		if (p_button.Equals(m_levelMenuButtonA4)) 
		{
			foreach (Transform child in p_button.transform) 
			{
				if (child.name.Contains("levelNr")) 
				{
					child.gameObject.GetComponent<tk2dTextMesh>().text = (4 + (m_levelSelectPage - 1) * 10).ToString("00");
				}
				if (child.name.Contains("lockedCover")) 
				{
					if (maxAvailableLevel >= 4 + (m_levelSelectPage - 1) * 10)
						child.gameObject.SetActive( false );
					else
						child.gameObject.SetActive( true );
				}
			}
		}
		if (p_button.Equals(m_levelMenuButtonA5)) 
		{
			foreach (Transform child in p_button.transform) 
			{
				if (child.name.Contains("levelNr")) 
				{
					child.gameObject.GetComponent<tk2dTextMesh>().text = (5 + (m_levelSelectPage - 1) * 10).ToString("00");
				}
				if (child.name.Contains("lockedCover")) 
				{
					if (maxAvailableLevel >= 5 + (m_levelSelectPage - 1) * 10)
						child.gameObject.SetActive( false );
					else
						child.gameObject.SetActive( true );
				}
			}
		}
		if (p_button.Equals(m_levelMenuButtonB1)) 
		{
			foreach (Transform child in p_button.transform) 
			{
				if (child.name.Contains("levelNr")) 
				{
					child.gameObject.GetComponent<tk2dTextMesh>().text = (6 + (m_levelSelectPage - 1) * 10).ToString("00");
				}
				if (child.name.Contains("lockedCover")) 
				{
					if (maxAvailableLevel >= 6 + (m_levelSelectPage - 1) * 10)
						child.gameObject.SetActive( false );
					else
						child.gameObject.SetActive( true );
				}
			}
		}
		if (p_button.Equals(m_levelMenuButtonB2)) 
		{
			foreach (Transform child in p_button.transform) 
			{
				if (child.name.Contains("levelNr")) 
				{
					child.gameObject.GetComponent<tk2dTextMesh>().text = (7 + (m_levelSelectPage - 1) * 10).ToString("00");
				}
				if (child.name.Contains("lockedCover")) 
				{
					if (maxAvailableLevel >= 7 + (m_levelSelectPage - 1) * 10)
						child.gameObject.SetActive( false );
					else
						child.gameObject.SetActive( true );
				}
			}
		}
		if (p_button.Equals(m_levelMenuButtonB3)) 
		{
			foreach (Transform child in p_button.transform) 
			{
				if (child.name.Contains("levelNr")) 
				{
					child.gameObject.GetComponent<tk2dTextMesh>().text = (8 + (m_levelSelectPage - 1) * 10).ToString("00");
				}
				if (child.name.Contains("lockedCover")) 
				{
					if (maxAvailableLevel >= 8 + (m_levelSelectPage - 1) * 10)
						child.gameObject.SetActive( false );
					else
						child.gameObject.SetActive( true );
				}
			}
		}
		if (p_button.Equals(m_levelMenuButtonB4)) 
		{
			foreach (Transform child in p_button.transform) 
			{
				if (child.name.Contains("levelNr")) 
				{
					child.gameObject.GetComponent<tk2dTextMesh>().text = (9 + (m_levelSelectPage - 1) * 10).ToString("00");
				}
				if (child.name.Contains("lockedCover")) 
				{
					if (maxAvailableLevel >= 9 + (m_levelSelectPage - 1) * 10)
						child.gameObject.SetActive( false );
					else
						child.gameObject.SetActive( true );
				}
			}
		}
		if (p_button.Equals(m_levelMenuButtonB5)) 
		{
			foreach (Transform child in p_button.transform) 
			{
				if (child.name.Contains("levelNr")) 
				{
					child.gameObject.GetComponent<tk2dTextMesh>().text = (10 + (m_levelSelectPage - 1) * 10).ToString("00");
				}
				if (child.name.Contains("lockedCover")) 
				{
					if (maxAvailableLevel >= 10 + (m_levelSelectPage - 1) * 10)
						child.gameObject.SetActive( false );
					else
						child.gameObject.SetActive( true );
				}
			}
		}
	}
	
	/// <summary>
	/// Writes "HS:" plus a six-digit padded score to each slot's direct child named exactly
	/// highScore, reading the key LevelHighScore followed by the level number; page 2's B5 reads
	/// LevelHighScore20. A missing key reads 0 and shows HS:000000.
	/// </summary>
	void UpdateHighScoreValues()
	{
		int readingLevel;
		
		foreach(Transform highScoreLabel in m_levelMenuButtonA1.transform)
		{
			if(highScoreLabel.gameObject.name.CompareTo("highScore") == 0)
			{
				readingLevel = (m_levelSelectPage - 1) * 10 + 1;
				highScoreLabel.gameObject.GetComponent<tk2dTextMesh>().text = "HS:" + PlayerPrefs.GetInt("LevelHighScore" + readingLevel).ToString("000000");
			}
		} 
		
		foreach(Transform highScoreLabel in m_levelMenuButtonA2.transform)
		{
			if(highScoreLabel.gameObject.name.CompareTo("highScore") == 0)
			{
				readingLevel = (m_levelSelectPage - 1) * 10 + 2;
				highScoreLabel.gameObject.GetComponent<tk2dTextMesh>().text = "HS:" + PlayerPrefs.GetInt("LevelHighScore" + readingLevel).ToString("000000");
			}
		} 
		
		foreach(Transform highScoreLabel in m_levelMenuButtonA3.transform)
		{
			if(highScoreLabel.gameObject.name.CompareTo("highScore") == 0)
			{
				readingLevel = (m_levelSelectPage - 1) * 10 + 3;
				highScoreLabel.gameObject.GetComponent<tk2dTextMesh>().text = "HS:" + PlayerPrefs.GetInt("LevelHighScore" + readingLevel).ToString("000000");
			}
		} 
		
		foreach(Transform highScoreLabel in m_levelMenuButtonA4.transform)
		{
			if(highScoreLabel.gameObject.name.CompareTo("highScore") == 0)
			{
				readingLevel = (m_levelSelectPage - 1) * 10 + 4;
				highScoreLabel.gameObject.GetComponent<tk2dTextMesh>().text = "HS:" + PlayerPrefs.GetInt("LevelHighScore" + readingLevel).ToString("000000");
			}
		} 
		
		foreach(Transform highScoreLabel in m_levelMenuButtonA5.transform)
		{
			if(highScoreLabel.gameObject.name.CompareTo("highScore") == 0)
			{
				readingLevel = (m_levelSelectPage - 1) * 10 + 5;
				highScoreLabel.gameObject.GetComponent<tk2dTextMesh>().text = "HS:" + PlayerPrefs.GetInt("LevelHighScore" + readingLevel).ToString("000000");
			}
		} 
		
		
		foreach(Transform highScoreLabel in m_levelMenuButtonB1.transform)
		{
			if(highScoreLabel.gameObject.name.CompareTo("highScore") == 0)
			{
				readingLevel = (m_levelSelectPage - 1) * 10 + 6;
				highScoreLabel.gameObject.GetComponent<tk2dTextMesh>().text = "HS:" + PlayerPrefs.GetInt("LevelHighScore" + readingLevel).ToString("000000");
			}
		} 
		
		foreach(Transform highScoreLabel in m_levelMenuButtonB2.transform)
		{
			if(highScoreLabel.gameObject.name.CompareTo("highScore") == 0)
			{
				readingLevel = (m_levelSelectPage - 1) * 10 + 7;
				highScoreLabel.gameObject.GetComponent<tk2dTextMesh>().text = "HS:" + PlayerPrefs.GetInt("LevelHighScore" + readingLevel).ToString("000000");
			}
		} 
		
		foreach(Transform highScoreLabel in m_levelMenuButtonB3.transform)
		{
			if(highScoreLabel.gameObject.name.CompareTo("highScore") == 0)
			{
				readingLevel = (m_levelSelectPage - 1) * 10 + 8;
				highScoreLabel.gameObject.GetComponent<tk2dTextMesh>().text = "HS:" + PlayerPrefs.GetInt("LevelHighScore" + readingLevel).ToString("000000");
			}
		} 
		
		foreach(Transform highScoreLabel in m_levelMenuButtonB4.transform)
		{
			if(highScoreLabel.gameObject.name.CompareTo("highScore") == 0)
			{
				readingLevel = (m_levelSelectPage - 1) * 10 + 9;
				highScoreLabel.gameObject.GetComponent<tk2dTextMesh>().text = "HS:" + PlayerPrefs.GetInt("LevelHighScore" + readingLevel).ToString("000000");
			}
		} 
		
		foreach(Transform highScoreLabel in m_levelMenuButtonB5.transform)
		{
			if(highScoreLabel.gameObject.name.CompareTo("highScore") == 0)
			{
				readingLevel = (m_levelSelectPage - 1) * 10 + 10;
				highScoreLabel.gameObject.GetComponent<tk2dTextMesh>().text = "HS:" + PlayerPrefs.GetInt("LevelHighScore" + readingLevel).ToString("000000");
			}
		} 
	}
	//------------------------
	
	//Options Menu
	public void OptionsMenu_MusicButtonPressed()
	{
		if( m_substateChangeInProgress == true )
			return;
		
		// The static flag, not PlayerPrefs, decides the toggle direction; the key is written
		// alongside it so Start restores the same tint and playback on the next scene load.
		if( ApplicationInitialSetup.s_musicEnabled == false )
		{
			
			iTween.ColorTo( m_optionsMenuMusicButton, Color.white, 0.2f );
			ApplicationInitialSetup.s_musicEnabled = true;
			PlayerPrefs.SetInt("s_musicEnabled", 1);
			m_music.Play();
		}
		else
		{
			
			iTween.ColorTo( m_optionsMenuMusicButton, Color.grey, 0.2f );
			ApplicationInitialSetup.s_musicEnabled = false;
			PlayerPrefs.SetInt("s_musicEnabled", 0);
			m_music.Pause();
		}
	}
	
	public void OptionsMenu_SoundsButtonPressed()
	{
		if( m_substateChangeInProgress == true )
			return;
		
		// Same pattern as the music toggle, without an AudioSource to start or pause.
		if( ApplicationInitialSetup.s_soundsEnabled == false )
		{
			iTween.ColorTo( m_optionsMenuSoundsButton, Color.white, 0.2f );
			ApplicationInitialSetup.s_soundsEnabled = true;
			PlayerPrefs.SetInt("s_soundsEnabled", 1);
		}
		else
		{
			iTween.ColorTo( m_optionsMenuSoundsButton, Color.grey, 0.2f );
			ApplicationInitialSetup.s_soundsEnabled = false;
			PlayerPrefs.SetInt("s_soundsEnabled", 0);
		}
		
	}
	
	/// <summary>
	/// Swaps the options buttons for the reset confirmation view: the four options items shrink and
	/// are deactivated at half-steps 0 to 3, the confirmation items grow at 4 to 7, and the lock is
	/// released after 8 half-steps, 0.3 s.
	/// </summary>
	public void OptionsMenu_ResetButtonPressed()
	{
		if( m_substateChangeInProgress == true)
			return;
		
		m_substateChangeInProgress = true;
		
		PadUIControl.CleanActiveButtonsList(); //clean the buttons list before a new set of buttons is activated
		
		StartCoroutine( _UnblockLevelSelectPageAfterDelay(((m_buttonScalingDelay * 0.5f) * 8)) ); //delay should be increased in transitions, so there will be time for the fade-out
		
		ScaleOffButton( m_optionsMenuMusicButton       , m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 0, true);
		ScaleOffButton( m_optionsMenuSoundsButton      , m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 1, true);
		ScaleOffButton( m_optionsMenuResetButton       , m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 2, true);
		ScaleOffButton( m_optionsMenuBackButton        , m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 3, true);
		
		ScaleOnButton( m_optionsMenuResetSubmenu_question1Label, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 4);
		ScaleOnButton( m_optionsMenuResetSubmenu_question2Label, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 5);
		ScaleOnButton( m_optionsMenuResetSubmenu_yesButton, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 6);
		ScaleOnButton( m_optionsMenuResetSubmenu_BackButton, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 7);
	}
	
	/// <summary>
	/// Reverse of the reset press: the confirmation items shrink and are deactivated at half-steps
	/// 0 to 3, the options items grow back at 4 to 7, and the lock is released after 0.3 s.
	/// </summary>
	public void OptionsMenu_ResetConfirmationBackButtonPressed()
	{
		if( m_substateChangeInProgress == true)
			return;
		
		m_substateChangeInProgress = true;
		
		PadUIControl.CleanActiveButtonsList(); //clean the buttons list before a new set of buttons is activated
		
		StartCoroutine( _UnblockLevelSelectPageAfterDelay(((m_buttonScalingDelay * 0.5f) * 8)) ); //delay should be increased in transitions, so there will be time for the fade-out
		
		ScaleOffButton( m_optionsMenuResetSubmenu_question1Label, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 0, true);
		ScaleOffButton( m_optionsMenuResetSubmenu_question2Label, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 1, true);
		ScaleOffButton( m_optionsMenuResetSubmenu_yesButton, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 2, true);
		ScaleOffButton( m_optionsMenuResetSubmenu_BackButton, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 3, true);
		
		ScaleOnButton( m_optionsMenuMusicButton       , m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 4);
		ScaleOnButton( m_optionsMenuSoundsButton      , m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 5);
		ScaleOnButton( m_optionsMenuResetButton       , m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 6);
		ScaleOnButton( m_optionsMenuBackButton        , m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f) * 7);
	}
	
	public void OptionsMenu_ResetConfirmationButtonPushing()
	{
		if( m_substateChangeInProgress == true )
			return;
		
		// Only the first call after a release records the start time, so Update measures the hold
		// from the initial press even when this is called again during it.
		if( m_resetConfirmationPushing == false)
		{
			m_resetConfirmationPushingStartTime = Time.time;
		}
		
		m_resetConfirmationPushing = true;
	}
	
	public void OptionsMenu_ResetConfirmationButtonReleased()
	{
		// Any release before 3 s cancels the hold, and the next press starts timing over.
		m_resetConfirmationPushing = false;
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		// Pausing the application also cancels a hold in progress.
		m_resetConfirmationPushing = false;
	}
	//--------------
	
	//Main Menu
	public void MainMenu_PlayButtonPressed()
	{
		// Removing singlePlayLevelToLoad is what sets a Play start apart from a level select
		// start, which writes that key with the chosen level number.
		PlayerPrefs.DeleteKey("singlePlayLevelToLoad");
		PlayerPrefs.DeleteKey("loadingMainMenuScene");
		PlayerPrefs.SetInt("loadingGameplayScene", 1);
		StartCoroutine( SwitchSceneAfterDelay( "LoadingScene", 0.5f) );
		
		if( ApplicationInitialSetup.s_soundsEnabled == true )
			PersistSounds.GetComponent<DontDestroyMe>().PlayLoadGameSound();
	}
	
	public void MainMenu_MoreButtonPressed()
	{
		SetMenuSubstate( menuSubstatesEnum.MENU_SUBSTATE_MORE_MENU, 0.5f);
	}
	
	public void MainMenu_LevelSelectButtonPressed()
	{
		if( m_horizontal == false) //in vertical mode we need to unzoom more
			LeanTween.value(gameObject, "UpdateZoomFactor", Camera.main.gameObject.GetComponent<tk2dCamera>().ZoomFactor, 1.35f, 0.2f, (Hashtable)null );
		else
			LeanTween.value(gameObject, "UpdateZoomFactor", Camera.main.gameObject.GetComponent<tk2dCamera>().ZoomFactor, 0.8f, 0.2f, (Hashtable)null );
		
		SetMenuSubstate( menuSubstatesEnum.MENU_SUBSTATE_LEVEL_SELECT_MENU, 0.5f);
	}
	
	public void MainMenu_GameCenterButtonPressed()
	{
		GameCenterScript.Instance.ShowGC();
	}
	
	public void MainMenu_GameCenterButton2Pressed()
	{
		GameCenterScript.Instance.ShowGCLeaderboards();
	}
	
	public void MainMenu_ShopButtonPressed()
	{
		SetMenuSubstate( menuSubstatesEnum.MENU_SUBSTATE_SHOP_MENU, 0.5f);
	}
	
	public void MainMenu_ExitButtonPressed()
	{
		Application.Quit();
	}
	//------------------
	
	//Level Select Menu
	public void LevelSelectMenu_A1ButtonPressed()
	{
		// Recomputes the unlock limit the same way the slot refresh does and ignores presses on
		// locked slots; an unlocked press stores the absolute level number, e.g. 31 for page 4's
		// A1, and heads for the loading scene. The other nine slot handlers differ only in the
		// slot offset.
		int maxAvailableLevel = PlayerPrefs.GetInt("m_levelToLoad", 1);
		//Allow testing every level
		if( PlayerPrefs.GetInt("campaingFinished") != 0)
			maxAvailableLevel = 9999;
		
		if( (m_levelSelectPage - 1) * 10 + 1 > maxAvailableLevel )
			return;
		
		PlayerPrefs.SetInt("singlePlayLevelToLoad", 1 + ((m_levelSelectPage - 1) * 10));
		PlayerPrefs.DeleteKey("loadingMainMenuScene");
		PlayerPrefs.SetInt("loadingGameplayScene", 1);
		StartCoroutine( SwitchSceneAfterDelay( "LoadingScene", 0.5f) );
		
		if( ApplicationInitialSetup.s_soundsEnabled == true )
			PersistSounds.GetComponent<DontDestroyMe>().PlayLoadGameSound();
	}
	
	public void LevelSelectMenu_A2ButtonPressed()
	{
		int maxAvailableLevel = PlayerPrefs.GetInt("m_levelToLoad", 1);
		//Allow testing every level
		if( PlayerPrefs.GetInt("campaingFinished") != 0)
			maxAvailableLevel = 9999;
		
		if( (m_levelSelectPage - 1) * 10 + 2 > maxAvailableLevel )
			return;
		
		PlayerPrefs.SetInt("singlePlayLevelToLoad", 2 + ((m_levelSelectPage - 1) * 10));
		PlayerPrefs.DeleteKey("loadingMainMenuScene");
		PlayerPrefs.SetInt("loadingGameplayScene", 1);
		StartCoroutine( SwitchSceneAfterDelay( "LoadingScene", 0.5f) );
		
		if( ApplicationInitialSetup.s_soundsEnabled == true )
			PersistSounds.GetComponent<DontDestroyMe>().PlayLoadGameSound();
	}
	
	public void LevelSelectMenu_A3ButtonPressed()
	{
		int maxAvailableLevel = PlayerPrefs.GetInt("m_levelToLoad", 1);
		//Allow testing every level
		if( PlayerPrefs.GetInt("campaingFinished") != 0)
			maxAvailableLevel = 9999;
		
		if( (m_levelSelectPage - 1) * 10 + 3 > maxAvailableLevel )
			return;
		
		PlayerPrefs.SetInt("singlePlayLevelToLoad", 3 + ((m_levelSelectPage - 1) * 10));
		PlayerPrefs.DeleteKey("loadingMainMenuScene");
		PlayerPrefs.SetInt("loadingGameplayScene", 1);
		StartCoroutine( SwitchSceneAfterDelay( "LoadingScene", 0.5f) );
		
		if( ApplicationInitialSetup.s_soundsEnabled == true )
			PersistSounds.GetComponent<DontDestroyMe>().PlayLoadGameSound();
	}
	
	public void LevelSelectMenu_A4ButtonPressed()
	{
		int maxAvailableLevel = PlayerPrefs.GetInt("m_levelToLoad", 1);
		//Allow testing every level
		if( PlayerPrefs.GetInt("campaingFinished") != 0)
			maxAvailableLevel = 9999;
		
		if( (m_levelSelectPage - 1) * 10 + 4 > maxAvailableLevel )
			return;
		
		PlayerPrefs.SetInt("singlePlayLevelToLoad", 4 + ((m_levelSelectPage - 1) * 10));
		PlayerPrefs.DeleteKey("loadingMainMenuScene");
		PlayerPrefs.SetInt("loadingGameplayScene", 1);
		StartCoroutine( SwitchSceneAfterDelay( "LoadingScene", 0.5f) );	
		
		if( ApplicationInitialSetup.s_soundsEnabled == true )
			PersistSounds.GetComponent<DontDestroyMe>().PlayLoadGameSound();
	}
	
	public void LevelSelectMenu_A5ButtonPressed()
	{
		int maxAvailableLevel = PlayerPrefs.GetInt("m_levelToLoad", 1);
		//Allow testing every level
		if( PlayerPrefs.GetInt("campaingFinished") != 0)
			maxAvailableLevel = 9999;
		
		if( (m_levelSelectPage - 1) * 10 + 5 > maxAvailableLevel )
			return;
		
		PlayerPrefs.SetInt("singlePlayLevelToLoad", 5 + ((m_levelSelectPage - 1) * 10));
		PlayerPrefs.DeleteKey("loadingMainMenuScene");
		PlayerPrefs.SetInt("loadingGameplayScene", 1);
		StartCoroutine( SwitchSceneAfterDelay( "LoadingScene", 0.5f) );
		
		if( ApplicationInitialSetup.s_soundsEnabled == true )
			PersistSounds.GetComponent<DontDestroyMe>().PlayLoadGameSound();
	}
	
	public void LevelSelectMenu_B1ButtonPressed()
	{
		int maxAvailableLevel = PlayerPrefs.GetInt("m_levelToLoad", 1);
		//Allow testing every level
		if( PlayerPrefs.GetInt("campaingFinished") != 0)
			maxAvailableLevel = 9999;
		
		if( (m_levelSelectPage - 1) * 10 + 6 > maxAvailableLevel )
			return;
		
		PlayerPrefs.SetInt("singlePlayLevelToLoad", 6 + ((m_levelSelectPage - 1) * 10));
		PlayerPrefs.DeleteKey("loadingMainMenuScene");
		PlayerPrefs.SetInt("loadingGameplayScene", 1);
		StartCoroutine( SwitchSceneAfterDelay( "LoadingScene", 0.5f) );
		
		if( ApplicationInitialSetup.s_soundsEnabled == true )
			PersistSounds.GetComponent<DontDestroyMe>().PlayLoadGameSound();
	}
	
	public void LevelSelectMenu_B2ButtonPressed()
	{
		int maxAvailableLevel = PlayerPrefs.GetInt("m_levelToLoad", 1);
		//Allow testing every level
		if( PlayerPrefs.GetInt("campaingFinished") != 0)
			maxAvailableLevel = 9999;
		
		if( (m_levelSelectPage - 1) * 10 + 7 > maxAvailableLevel )
			return;
		
		PlayerPrefs.SetInt("singlePlayLevelToLoad", 7 + ((m_levelSelectPage - 1) * 10));
		PlayerPrefs.DeleteKey("loadingMainMenuScene");
		PlayerPrefs.SetInt("loadingGameplayScene", 1);
		StartCoroutine( SwitchSceneAfterDelay( "LoadingScene", 0.5f) );	
		
		if( ApplicationInitialSetup.s_soundsEnabled == true )
			PersistSounds.GetComponent<DontDestroyMe>().PlayLoadGameSound();
	}
	
	public void LevelSelectMenu_B3ButtonPressed()
	{
		int maxAvailableLevel = PlayerPrefs.GetInt("m_levelToLoad", 1);
		//Allow testing every level
		if( PlayerPrefs.GetInt("campaingFinished") != 0)
			maxAvailableLevel = 9999;
		
		if( (m_levelSelectPage - 1) * 10 + 8 > maxAvailableLevel  )
			return;
		
		PlayerPrefs.SetInt("singlePlayLevelToLoad", 8 + ((m_levelSelectPage - 1) * 10));
		PlayerPrefs.DeleteKey("loadingMainMenuScene");
		PlayerPrefs.SetInt("loadingGameplayScene", 1);
		StartCoroutine( SwitchSceneAfterDelay( "LoadingScene", 0.5f) );	
		
		
		if( ApplicationInitialSetup.s_soundsEnabled == true )
			PersistSounds.GetComponent<DontDestroyMe>().PlayLoadGameSound();
	}
	
	public void LevelSelectMenu_B4ButtonPressed()
	{
		int maxAvailableLevel = PlayerPrefs.GetInt("m_levelToLoad", 1);
		//Allow testing every level
		if( PlayerPrefs.GetInt("campaingFinished") != 0)
			maxAvailableLevel = 9999;
		
		if( (m_levelSelectPage - 1) * 10 + 9 > maxAvailableLevel )
			return;
		
		PlayerPrefs.SetInt("singlePlayLevelToLoad", 9 + ((m_levelSelectPage - 1) * 10));
		PlayerPrefs.DeleteKey("loadingMainMenuScene");
		PlayerPrefs.SetInt("loadingGameplayScene", 1);
		StartCoroutine( SwitchSceneAfterDelay( "LoadingScene", 0.5f) );	
		
		
		if( ApplicationInitialSetup.s_soundsEnabled == true )
			PersistSounds.GetComponent<DontDestroyMe>().PlayLoadGameSound();
	}
	
	public void LevelSelectMenu_B5ButtonPressed()
	{
		int maxAvailableLevel = PlayerPrefs.GetInt("m_levelToLoad", 1);
		//Allow testing every level
		if( PlayerPrefs.GetInt("campaingFinished") != 0)
			maxAvailableLevel = 9999;
		
		if( (m_levelSelectPage - 1) * 10 + 10 > maxAvailableLevel )
			return;
		
		PlayerPrefs.SetInt("singlePlayLevelToLoad", 10 + ((m_levelSelectPage - 1) * 10));
		PlayerPrefs.DeleteKey("loadingMainMenuScene");
		PlayerPrefs.SetInt("loadingGameplayScene", 1);
		StartCoroutine( SwitchSceneAfterDelay( "LoadingScene", 0.5f) );
		
		if( ApplicationInitialSetup.s_soundsEnabled == true )
			PersistSounds.GetComponent<DontDestroyMe>().PlayLoadGameSound();
	}
	
	
	public void LevelSelectMenu_BackButtonPressed()
	{
		SetMenuSubstate( menuSubstatesEnum.MENU_SUBSTATE_MAIN_MENU, 0.5f);
	}
	
	public void LevelSelectMenu_Dot1Pressed()
	{
		// Pressing the current page's dot does nothing; other dots go through
		// ChangeLevelSelectPage and its lock.
		if( m_levelSelectPage != 1)
			ChangeLevelSelectPage(1);
	}
	
	public void LevelSelectMenu_Dot2Pressed()
	{
		if( m_levelSelectPage != 2)
			ChangeLevelSelectPage(2);
	}
	
	public void LevelSelectMenu_Dot3Pressed()
	{
		if( m_levelSelectPage != 3)
			ChangeLevelSelectPage(3);
	}
	
	public void LevelSelectMenu_Dot4Pressed()
	{
		if( m_levelSelectPage != 4)
			ChangeLevelSelectPage(4);
	}
	
	public void LevelSelectMenu_Dot5Pressed()
	{
		if( m_levelSelectPage != 5)
			ChangeLevelSelectPage(5);
	}
	
	public void LevelSelectMenu_Dot6Pressed()
	{
		if( m_levelSelectPage != 6)
			ChangeLevelSelectPage(6);
	}
	//---------------
	
	//More Menu
	public void MoreMenu_OptionsButtonPressed()
	{
		SetMenuSubstate( menuSubstatesEnum.MENU_SUBSTATE_OPTIONS_MENU, 0.5f);
	}
	
	public void MoreMenu_CreditsButtonPressed()
	{
		SetMenuSubstate( menuSubstatesEnum.MENU_SUBSTATE_CREDITS_MENU, 0.5f);
	}
	
	public void MoreMenu_BackButtonPressed()
	{
		SetMenuSubstate( menuSubstatesEnum.MENU_SUBSTATE_MAIN_MENU, 0.5f);
	}
	//-------------
	
	//Credits Menu
	public void CreditsMenu_BackButtonPressed()
	{
		// Returning from the credits makes the more menu grow its logo as well as its buttons.
		SetMenuSubstate( menuSubstatesEnum.MENU_SUBSTATE_MORE_MENU, 0.5f);
	}
	
	/// <summary>
	/// Opens a fixed external page in the system browser; like the other link handlers here, it
	/// runs regardless of the transition lock.
	/// </summary>
	public void CreditsMenu_PrivacyButtonPressed()
	{
		Application.OpenURL("http://static.publisher.example/legal/Privacy_Policy.pdf");
	}
	
	public void CreditsMenu_TermsButtonPressed()
	{
		Application.OpenURL("http://static.publisher.example/legal/Terms_of_Use.pdf");
	}
	
	public void CreditsMenu_RalratroLinkPressed()
	{
		Application.OpenURL("http://www.studio.example");
	}
	
	public void CreditsMenu_BulkyLinkPressed()
	{
		Application.OpenURL("http://www.publisher.example");
	}
	//--------------
	
	//Options Menu
	public void OptionsMenu_BackButtonPressed()
	{
		SetMenuSubstate( menuSubstatesEnum.MENU_SUBSTATE_MORE_MENU, 0.5f);
	}
	//----------------
	
	//Intro Menu
	public void RalratroLogoButtonPressed()
	{
		// Opens the same page as CreditsMenu_RalratroLinkPressed.
		Application.OpenURL("http://www.studio.example");
	}
	//----------
	
}
