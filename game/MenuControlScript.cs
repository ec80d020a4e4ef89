/*
 * Runs a touch-driven 3D menu whose button groups (main, play, level select, more, store, help,
 * credits, options) sit in containers and slide on and off screen with iTween MoveBy tweens. Start
 * parks the secondary containers: it rotates each container and shifts its buttons 50 units along
 * x, then plays an intro, jumps straight to the main menu, or opens the store. Each frame, Update
 * ends any timed input lock, eases the light and a background texture offset, and passes touches
 * to HandleTouches. A horizontal drag pages through the level select, store or help menu, while a
 * released tap raycasts to a button; 0.2 seconds later ButtonActionAfterDelay maps that button to
 * a substate. SwitchMenuSubstate then chooses the slide-out, slide-in and cube rotation from the
 * previous and new substate, and locks input while the tweens run.
 */
using UnityEngine;
using System.Collections;


public class MenuControlScript : MonoBehaviour {

	/// <summary>
	/// Screen position where touch 0 began. It is kept across frames so CheckForSwipe can compare
	/// it with the position where the touch ends.
	/// </summary>
	private Vector2 firstPressPos;
	/// <summary>
	/// Screen position where touch 0 ended, set on the frame its phase is Ended.
	/// </summary>
	private Vector2 secondPressPos;
	/// <summary>
	/// Holds the end position minus the start position, and is then normalised in place to a unit
	/// vector before the direction tests.
	/// </summary>
	private Vector2 currentSwipe;
	
	/// <summary>
	/// Static, so it can be set before this scene loads. Start reads it to skip the intro and open
	/// on the store menu with the main buttons already slid away.
	/// </summary>
	public static bool m_goDirectlyToShopMenu = false;
	
	/// <summary>
	/// Root of the menu cubes. The intro scales it from 20 times its size, and RotateMainCubeUp and
	/// RotateMainCubeDown turn it by a quarter turn per menu level.
	/// </summary>
	public GameObject m_mainMenuCubes;
	/// <summary>
	/// The first field is the panel whose texture offset Update slides and which the intro lowers
	/// and raises by 1.75 units. The second is an intro-only panel that is stretched and then
	/// deactivated when the main menu first appears.
	/// </summary>
	public GameObject m_mainButtonBackground, m_mainButtonBackgroundStart;
	public GameObject m_mainMenuButtonsContainer;
	
	public GameObject m_playButton;
	public GameObject m_helpButton, m_helpButtonBackground;
	public GameObject m_moreButton, m_moreButtonBackground;
	public GameObject m_storeButton, m_storeButtonBackground;
	
	public GameObject m_playMenuButtonsContainer;
	public GameObject m_continueButton;
	public GameObject m_levelSelectButton, m_levelSelectButtonBackground;
	public GameObject m_backFromPlayMenuButton, m_backFromPlayMenuButtonBackground;
	
	public GameObject m_levelSelectMenuButtonsContainer;
	/// <summary>
	/// Level buttons across all pages. Start shifts entries 0 to 9 by index, so the array needs at
	/// least ten entries.
	/// </summary>
	public GameObject[] m_levelButtons;
	public GameObject m_backFromLevelSelectMenuButton, m_backFromLevelSelectMenuButtonBackground;
	/// <summary>
	/// Page indicator icons. The current page's icon is tinted light grey (222, 222, 222) and every
	/// other icon is set to black.
	/// </summary>
	public GameObject m_levelSelectPage1Icon, m_levelSelectPage2Icon, m_levelSelectPage3Icon, m_levelSelectPage4Icon, m_levelSelectPage5Icon;
	/// <summary>
	/// One container per level page. Only the current page's container stays active, which also
	/// decides which level buttons ZoomLevelSelectMenuButtons moves.
	/// </summary>
	public GameObject m_levelSelectPage1LevelsContainer, m_levelSelectPage2LevelsContainer, m_levelSelectPage3LevelsContainer, m_levelSelectPage4LevelsContainer, m_levelSelectPage5LevelsContainer;
	/// <summary>
	/// Current level page, counting from 1. Right swipes lower it and left swipes raise it.
	/// </summary>
	private int m_currentLevelSelectPage;
	
	public GameObject m_moreMenuButtonsContainer;
	public GameObject m_optionsButton, m_optionsButtonBackground;
	public GameObject m_gameCenterButton, m_gameCenterButtonButtonBackground;
	public GameObject m_creditsButton, m_creditsButtonBackground;
	public GameObject m_backFromMoreMenuButton, m_backFromMoreMenuButtonBackground;
	
	public GameObject m_storeMenuButtonsContainer;
	public GameObject m_storeItem1Button, m_storeItem2Button, m_storeItem3Button, m_storeItem4Button;
	public GameObject m_backFromStoreMenuButton, m_backFromStoreMenuButtonBackground;
	public GameObject m_storePage1Icon, m_storePage2Icon, m_storePage3Icon, m_storePage4Icon;
	/// <summary>
	/// Current store page, counting from 1 and kept between 1 and 4 by the scroll methods. It
	/// selects which store item renderer is drawn.
	/// </summary>
	private int m_currentStorePage;
	
	public GameObject m_helpMenuButtonsContainer;
	public GameObject m_helpItem1Button, m_helpItem2Button, m_helpItem3Button, m_helpItem4Button;
	public GameObject m_backFromHelpMenuButton, m_backFromHelpMenuButtonBackground;
	public GameObject m_helpPage1Icon, m_helpPage2Icon, m_helpPage3Icon, m_helpPage4Icon;
	/// <summary>
	/// Current help page, counting from 1 and kept between 1 and 4 by the scroll methods.
	/// </summary>
	private int m_currentHelpPage;
	
	public GameObject m_creditsMenuButtonsContainer;
	public GameObject m_creditsItem1;
	public GameObject m_backFromCreditsMenuButton, m_backFromCreditsMenuButtonBackground;
	
	public GameObject m_optionsMenuButtonsContainer;
	public GameObject m_optionsBG;
	public GameObject m_backFromOptionsMenuButton, m_backFromOptionsMenuButtonBackground;
	/// <summary>
	/// Slider step buttons. A button's position in its array is the step index passed to the
	/// matching pressed handler.
	/// </summary>
	public GameObject[] m_musicSliderButtons, m_soundSliderButtons, m_qualitySliderButtons;
	
	/// <summary>
	/// While true, HandleTouches ignores every touch, including releases. Update clears it once
	/// m_lockButtonTime seconds have passed since m_lockButtonStartTime.
	/// </summary>
	private bool m_lockButtonPress;
	
	/// <summary>
	/// The start time is a Time.time value and the duration is in seconds. Both are overwritten by
	/// each LockButtonPress call.
	/// </summary>
	private float m_lockButtonStartTime, m_lockButtonTime;
	
	/// <summary>
	/// Polled by Update to ease the texture offset towards its up or down target. Each flag clears
	/// itself once the offset arrives.
	/// </summary>
	private bool m_moveLogoUp, m_moveLogoDown;
	/// <summary>
	/// Speed argument for iTween.FloatUpdate when the logo offset moves; a larger value converges
	/// faster. MoveLogoUp and MoveLogoDown set it.
	/// </summary>
	private float m_moveLogoSpeed;
	
	public enum menuSubstatesEnum {
		MENU_SUBSTATE_START,
		MENU_SUBSTATE_MAIN_MENU,
		MENU_SUBSTATE_PLAY_MENU,
		MENU_SUBSTATE_LEVELSELECT_MENU,
		MENU_SUBSTATE_MORE_MENU,
		MENU_SUBSTATE_STORE_MENU,
		MENU_SUBSTATE_HELP_MENU,
		MENU_SUBSTATE_CREDITS_MENU,
		MENU_SUBSTATE_OPTIONS_MENU,
	}
	
	/// <summary>
	/// Current menu screen. SwitchMenuSubstate writes it before starting any animation, so swipe
	/// detection and the next transition already see the new value.
	/// </summary>
	public menuSubstatesEnum m_menuSubstate;
	
	public GameObject m_mainLight;
	private Vector3 m_initialMainLightRotation;
	
	/// <summary>
	/// When true, Start shows the main menu at once and skips the intro: no logo slide, light fade
	/// or cube scale-in.
	/// </summary>
	private bool m_skipStartState;
		
	// Use this for initialization
	void Start () {
		// Input starts unlocked, and every paged menu starts on page 1 with its indicator icons
		// coloured to match.
		m_lockButtonPress = false;
		m_lockButtonStartTime = 0.0f;
		
		m_moveLogoUp = false;
		m_moveLogoDown = false;
		
		m_currentLevelSelectPage = 1;
		m_currentStorePage = 1;
		m_currentHelpPage = 1;
		
		UpdateLevelSelectPageIconColors();
		UpdateStorePageIconColors();
		UpdateHelpPageIconColors();
			
		// Direct-to-shop path. The main container is switched on here only so the block further
		// down can slide its buttons away before deactivating it.
		if(m_goDirectlyToShopMenu == true)
		{
			m_mainMenuButtonsContainer.SetActive(true);
			m_storeMenuButtonsContainer.SetActive(true);
		}
		else
		{
			m_storeMenuButtonsContainer.SetActive(false);
			
			if(m_skipStartState == true)
			{
				m_mainMenuButtonsContainer.SetActive(true);
			}
			else
			{
				m_mainMenuButtonsContainer.SetActive(false);
			}
		}
		
		// All other containers start hidden. SwitchMenuSubstate activates each one as its menu is
		// entered.
		m_playMenuButtonsContainer.SetActive(false);
		m_levelSelectMenuButtonsContainer.SetActive(false);
		m_moreMenuButtonsContainer.SetActive(false);
		m_helpMenuButtonsContainer.SetActive(false);
		m_creditsMenuButtonsContainer.SetActive(false);
		m_optionsMenuButtonsContainer.SetActive(false);
		
		
		// Intro path. The texture offset is reset to (0, 0), and the logo slide is queued for 3 s
		// at speed 4. The main buttons and their backgrounds drop 30 units, which
		// ZoomMainMenuButtons((0, 30, 0), ...) in SwitchMenuSubstate later lifts back into place.
		if(m_skipStartState == false && m_goDirectlyToShopMenu == false)
		{
			m_mainButtonBackground.renderer.material.SetTextureOffset("_Diffuse", new Vector2(0.0f, 0.0f));
			StartCoroutine(MoveLogoUp(3, 4));
			
			m_playButton.transform.Translate(0, -30, 0);
			
			m_moreButton.transform.Translate(0, -30, 0);
			m_moreButtonBackground.transform.Translate(0, -30, 0);
			
			m_helpButton.transform.Translate(0, -30, 0);
			m_helpButtonBackground.transform.Translate(0, -30, 0);
			
			m_storeButton.transform.Translate(0, -30, 0);
			m_storeButtonBackground.transform.Translate(0, -30, 0);
		}
		
		
		
		// Every secondary container is rotated about x and its buttons are pushed 50 units aside.
		// Entering a menu zooms them by (-50, 0, 0) and leaving zooms them by (50, 0, 0), so this
		// offset has to equal those zoom distances.
		m_playMenuButtonsContainer.transform.Rotate(90, 0, 0);
		m_continueButton.transform.Translate(50, 0, 0);
		m_levelSelectButton.transform.Translate(50, 0, 0);
		m_levelSelectButtonBackground.transform.Translate(50, 0, 0);
		m_backFromPlayMenuButton.transform.Translate(50, 0, 0);
		m_backFromPlayMenuButtonBackground.transform.Translate(50, 0, 0);
		
		
		
		// Menus two steps from the main menu (level select, credits, options) are rotated 180
		// degrees. Menus one step away are rotated 90. This matches the quarter-turn RotateBy
		// steps the cubes take to reach each menu.
		m_levelSelectMenuButtonsContainer.transform.Rotate(180, 0, 0);
		m_backFromLevelSelectMenuButton.transform.Translate(50, 0, 0);
		m_backFromLevelSelectMenuButtonBackground.transform.Translate(50, 0, 0);
		// Only indexes 0 to 9 are shifted here, so buttons beyond the tenth keep their scene
		// position.
		for(int counter=0; counter<10; counter++)
		{
			m_levelButtons[counter].transform.Translate(50, 0, 0);
		}
		
		// Page 1's levels are visible and the other pages' containers start inactive, matching
		// m_currentLevelSelectPage = 1.
		m_levelSelectPage1LevelsContainer.SetActive(true);
		m_levelSelectPage2LevelsContainer.SetActive(false);
		m_levelSelectPage3LevelsContainer.SetActive(false);
		m_levelSelectPage4LevelsContainer.SetActive(false);
		m_levelSelectPage5LevelsContainer.SetActive(false);
		
		m_moreMenuButtonsContainer.transform.Rotate(90, 0, 0);
		m_optionsButton.transform.Translate(50, 0, 0);
		m_optionsButtonBackground.transform.Translate(50, 0, 0);
		m_gameCenterButton.transform.Translate(50, 0, 0);
		m_gameCenterButtonButtonBackground.transform.Translate(50, 0, 0);
		m_creditsButton.transform.Translate(50, 0, 0);
		m_creditsButtonBackground.transform.Translate(50, 0, 0);
		m_backFromMoreMenuButton.transform.Translate(50, 0, 0);
		m_backFromMoreMenuButtonBackground.transform.Translate(50, 0, 0);
		
		m_storeMenuButtonsContainer.transform.Rotate(90, 0, 0);
		m_storeItem1Button.transform.Translate(50, 0, 0);
		m_storeItem2Button.transform.Translate(50, 0, 0);
		m_storeItem3Button.transform.Translate(50, 0, 0);
        m_storeItem4Button.transform.Translate(50, 0, 0);
        // With the store page at 1, this draws item 1 now and turns off the renderers of items 2
        // to 4 after 0.5 s. UpdateHelpPageLevelsActiveStatus does the same for the help items
        // below.
        UpdateStorePageLevelsActiveStatus();
		m_backFromStoreMenuButton.transform.Translate(50, 0, 0);
		m_backFromStoreMenuButtonBackground.transform.Translate(50, 0, 0);
		
		m_helpMenuButtonsContainer.transform.Rotate(90, 0, 0);
		UpdateHelpPageLevelsActiveStatus();
		m_backFromHelpMenuButton.transform.Translate(50, 0, 0);
		m_backFromHelpMenuButtonBackground.transform.Translate(50, 0, 0);
		
		m_creditsMenuButtonsContainer.transform.Rotate(180, 0, 0);
		m_backFromCreditsMenuButton.transform.Translate(50, 0, 0);
		m_backFromCreditsMenuButtonBackground.transform.Translate(50, 0, 0);
		
		m_optionsMenuButtonsContainer.transform.Rotate(180, 0, 0);
		m_backFromOptionsMenuButton.transform.Translate(50, 0, 0);
		m_backFromOptionsMenuButtonBackground.transform.Translate(50, 0, 0);
		
		// Intro setup. The background drops 1.75 units, which SwitchMenuSubstate's MoveBy of 1.75
		// undoes, and the light starts at 0 so Update can fade it up. The cubes grow in from 20
		// times their size over 2 s, and the main menu is entered after 3 s.
		if(m_skipStartState == false && m_goDirectlyToShopMenu == false)
		{
			m_mainButtonBackground.transform.Translate(0, -1.75f, 0);
			
			m_mainLight.light.intensity = 0.0f;
			iTween.ScaleFrom(m_mainMenuCubes, new Vector3(20, 20, 20), 2.0f);
			
			StartCoroutine(SwitchToMainMenuSubstateAfterDelay(3.0f));
		}

		
		// Opening on the store. The screen fades in from black and input is locked for 0.6 s. The
		// main buttons leave in 0.1 s, the store buttons arrive 0.3 s later, the logo and cube
		// move at once, and the substate is set directly without going through SwitchMenuSubstate.
		if(m_goDirectlyToShopMenu == true)
		{
			FadeInScreen();
			LockButtonPress(0.6f);
			StartCoroutine(DeacticateAfterDelay(m_mainMenuButtonsContainer, 0.2f));
			m_storeMenuButtonsContainer.SetActive(true);
			ZoomMainMenuButtons(new Vector3(50, 0, 0), 0.0f, 0.1f);
			ZoomStoreMenuButtons(new Vector3(-50, 0, 0), 0.3f, 0.1f);
			
			StartCoroutine(MoveLogoDown(0, 10));
			RotateMainCubeDown(0.0f);
			
			m_menuSubstate = menuSubstatesEnum.MENU_SUBSTATE_STORE_MENU;
		}
		else if(m_skipStartState == true)
		{
			// Skipping the intro puts the menu straight into the main substate, so the first
			// button press is treated as coming from the main menu.
			m_menuSubstate = menuSubstatesEnum.MENU_SUBSTATE_MAIN_MENU;
		}

	}
	
	// Update is called once per frame
	void Update () {
		// Lock expiry. For example, LockButtonPress(0.5f) called when Time.time is 10.0 unlocks on
		// the first frame whose Time.time is 10.5 or later.
		if(m_lockButtonPress == true)
		{
			if(Time.time - m_lockButtonStartTime >= m_lockButtonTime)
			{
				UnlockButtonPress();
				UnityEngine.Debug.Log("unlocking buttons");
			}
		}
		
		
		// Eases the light towards intensity 0.7 at speed 1 each frame. Once it is there, the same
		// value is simply rewritten.
		if(m_skipStartState == false)
		{
			m_mainLight.light.intensity = iTween.FloatUpdate(m_mainLight.light.intensity, 0.7f, 1);
		}
		
		// Eases the offset's y towards -0.12 (-0.25 + 0.13), while x is always written as 0.
		// FloatUpdate only approaches the target, so within 0.001 the value is snapped exactly and
		// the flag is cleared.
		if(m_moveLogoUp == true)
		{
			Vector2 newOffset = Vector2.zero;
			newOffset.y = iTween.FloatUpdate(m_mainButtonBackground.renderer.material.GetTextureOffset("_Diffuse").y, -0.25f+0.13f, m_moveLogoSpeed);
			m_mainButtonBackground.renderer.material.SetTextureOffset("_Diffuse", newOffset);
			
			if(Mathf.Abs(m_mainButtonBackground.renderer.material.GetTextureOffset("_Diffuse").y - (-0.25f+0.13f)) <= 0.001f)
			{
				newOffset.y = -0.25f+0.13f;
				m_mainButtonBackground.renderer.material.SetTextureOffset("_Diffuse", newOffset);
				
				
				UnityEngine.Debug.Log("texture moved up");
				m_moveLogoUp = false;
			}
		}
		
		// Same easing towards y = 0, with the same 0.001 snap that ends the movement.
		if(m_moveLogoDown == true)
		{
			Vector2 newOffset = Vector2.zero;
			newOffset.y = iTween.FloatUpdate(m_mainButtonBackground.renderer.material.GetTextureOffset("_Diffuse").y, 0.0f, m_moveLogoSpeed);
			m_mainButtonBackground.renderer.material.SetTextureOffset("_Diffuse", newOffset);
			
			
			if(Mathf.Abs(m_mainButtonBackground.renderer.material.GetTextureOffset("_Diffuse").y) <= 0.001f)
			{
				newOffset.y = 0.0f;
				m_mainButtonBackground.renderer.material.SetTextureOffset("_Diffuse", newOffset);
				
				
				UnityEngine.Debug.Log("texture moved down");
				m_moveLogoDown = false;
			}
		}
		
		// Runs after the lock check, so a lock that expires this frame already lets this frame's
		// touches through.
		HandleTouches();
	
	}
	
	/// <summary>
	/// Builds a 1x1 black texture as the camera fade overlay. CameraFadeFrom with amount 1 then
	/// fades from fully black to clear over 1 s on a linear curve, and calls FadeInScreenCompleted
	/// on this object when done.
	/// </summary>
	private void FadeInScreen() 
	{
		UnityEngine.Debug.Log("here");
		Texture2D blackTexture = new Texture2D(1, 1);
		blackTexture.SetPixel(0, 0, Color.black);
		blackTexture.Apply();
		
		iTween.CameraFadeAdd(blackTexture, 0);
		Hashtable tweenParameters = new Hashtable();
		tweenParameters.Add("amount", 1.0f);
		tweenParameters.Add("time", 1.0f);
		tweenParameters.Add("oncomplete", "FadeInScreenCompleted"); // Callback on completion
		tweenParameters.Add("oncompletetarget", gameObject); // Target of the callback method
		tweenParameters.Add("easetype", iTween.EaseType.linear);
		iTween.CameraFadeFrom(tweenParameters);
	}
	
	/// <summary>
	/// Removes the fade overlay once the fade ends. iTween finds this method by the name given in
	/// "oncomplete", so it must keep this name and stay public.
	/// </summary>
	public void FadeInScreenCompleted() {			
		UnityEngine.Debug.Log("FadeInScreenCompleted");
        iTween.CameraFadeDestroy();
    }
	
	void HandleTouches()
	{
		// Input is ignored during a lock, so a finger lifted in that window never triggers a
		// button.
		if(m_lockButtonPress == true)
		{
			return;
		}
		
		if(Input.touchCount > 0)
		{
			// CheckForSwipe only looks at touch 0 but runs once per touch. A recognised swipe
			// stops the handling of every touch this frame, so the release that ended the swipe
			// never reaches the button checks.
			foreach (Touch touch in Input.touches)
			{	
				if(CheckForSwipe() == true){
					return;
				}
				
				
				// Began and Moved only feed the sliders, so they react while a finger is down.
				// Buttons act on Ended, that is, on release. Stationary and Canceled touches do
				// nothing.
				switch (touch.phase)
				{
					case TouchPhase.Began:
						CheckForButtonPressPressing(touch.position);
					break;
					
					case TouchPhase.Moved:
						CheckForButtonPressPressing(touch.position);
					break;
				
					case TouchPhase.Ended:
						CheckForButtonPressRelease(touch.position);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Casts a ray from the main camera through the release point. The first collider hit decides
	/// the action, and a touch that hits nothing does nothing.
	/// </summary>
	private void CheckForButtonPressRelease(Vector2 p_pos)
	{
		Ray ray = UnityEngine.Camera.main.ScreenPointToRay(p_pos);
		RaycastHit hit = new RaycastHit();
		
		if(Physics.Raycast(ray, out hit))
		{
			UnityEngine.Debug.Log("colliding with "+hit.collider.gameObject.name);
			
			//START: LEVELS BUTTONS
			foreach(GameObject go in m_levelButtons)
			{
				if(hit.collider.gameObject == go)
				{
					ZoomOutIn(hit.collider.gameObject, 0.5f, 0.2f);
					LockButtonPress(0.5f);
				}
			}
			//END: LEVELS BUTTONS
			
			//START: LARGE BUTTONS
			if(hit.collider.gameObject == m_playButton || hit.collider.gameObject == m_continueButton || hit.collider.gameObject == m_storeItem1Button || hit.collider.gameObject == m_storeItem2Button || hit.collider.gameObject == m_storeItem3Button || hit.collider.gameObject == m_storeItem4Button)
			{
				ZoomOutIn(hit.collider.gameObject, 0.5f, 0.2f);
				LockButtonPress(0.5f);
                UnityEngine.Debug.Log("pressed");
			}			
			else if(hit.collider.gameObject == m_moreButton || 
					hit.collider.gameObject == m_helpButton || 
					hit.collider.gameObject == m_storeButton || 
					hit.collider.gameObject == m_creditsButton || 
					hit.collider.gameObject == m_optionsButton || 
					hit.collider.gameObject == m_backFromPlayMenuButton || 
					hit.collider.gameObject == m_levelSelectButton || 
					hit.collider.gameObject == m_backFromLevelSelectMenuButton || 
					hit.collider.gameObject == m_optionsButton || 
					hit.collider.gameObject == m_gameCenterButton || 
					hit.collider.gameObject == m_backFromMoreMenuButton || 
					hit.collider.gameObject == m_backFromStoreMenuButton || 
					hit.collider.gameObject == m_backFromHelpMenuButton || 
					hit.collider.gameObject == m_backFromCreditsMenuButton || 
					hit.collider.gameObject == m_backFromOptionsMenuButton)
			{
				ZoomOutIn(hit.collider.gameObject, 0.25f, 0.2f);
				LockButtonPress(0.5f);
			}
			//END: LARGE BUTTONS
			
			StartCoroutine(ButtonActionAfterDelay(0.2f, hit.collider.gameObject));
		}
	}
	
	/// <summary>
	/// Handles only slider buttons, and fires on every Began or Moved frame while the finger is
	/// over one. This lets dragging across a slider pass each step in turn to its handler.
	/// </summary>
	private void CheckForButtonPressPressing(Vector2 p_pos)
	{
		Ray ray = UnityEngine.Camera.main.ScreenPointToRay(p_pos);
		RaycastHit hit = new RaycastHit();
		
		if(Physics.Raycast(ray, out hit))
		{
			UnityEngine.Debug.Log("colliding with "+hit.collider.gameObject.name);
			
			//START: SLIDER BUTTONS
			for(int counter=0; counter<m_musicSliderButtons.Length; counter++)
			{
				if(hit.collider.gameObject == m_musicSliderButtons[counter])
				{
					MusicSliderButtonPressed(false, counter);
				}
			}
			for(int counter=0; counter<m_soundSliderButtons.Length; counter++)
			{
				if(hit.collider.gameObject == m_soundSliderButtons[counter])
				{
					SoundSliderButtonPressed(false, counter);
				}
			}
			for(int counter=0; counter<m_qualitySliderButtons.Length; counter++)
			{
				if(hit.collider.gameObject == m_qualitySliderButtons[counter])
				{
					QualitySliderButtonPressed(false, counter);
				}
			}
			//END: SLIDER BUTTONS
		}
	}
	
	private bool CheckForSwipe()
	{
		// Swipes count only in the three paged menus. Elsewhere this returns false and every touch
		// goes to the button checks.
		if(m_menuSubstate == menuSubstatesEnum.MENU_SUBSTATE_LEVELSELECT_MENU || m_menuSubstate == menuSubstatesEnum.MENU_SUBSTATE_STORE_MENU || m_menuSubstate == menuSubstatesEnum.MENU_SUBSTATE_HELP_MENU)
		{
			if (Input.touches.Length > 0)
	        {
	            // Only the first touch is tracked. Its start is stored on Began, and the direction
	            // is tested on the frame it Ends.
	            Touch t = Input.GetTouch(0);
	            if(t.phase == TouchPhase.Began)
				{
		      		firstPressPos = new Vector2(t.position.x,t.position.y);
		    	}
		    	
		    	if(t.phase == TouchPhase.Ended)
				{
		      		secondPressPos = new Vector2(t.position.x,t.position.y);
					currentSwipe = new Vector2(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
          
          			// After normalising, a drag counts as horizontal only when the y part is
          			// strictly between -0.5 and 0.5, which means within 30 degrees of the x axis.
          			// For example, a drag of (-100, 40) becomes about (-0.93, 0.37) and counts as
          			// a left swipe; a drag of (-40, 100) becomes about (-0.37, 0.93) and is
          			// ignored. A drag shorter than a tenth of the screen width, such as a tap
          			// whose finger drifts a pixel or two, is no swipe and falls through to the
          			// button checks.
          			if(currentSwipe.magnitude < Screen.width * 0.1f)
          				return false;
          			currentSwipe.Normalize();
          
          			//swipe left
         			if(currentSwipe.x < 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f)
          			{
						// A left swipe (finger moving towards negative x) calls the ...Left scroll
						// methods, which advance to the next page. Returning true stops the same
						// release from also counting as a button tap.
						UnityEngine.Debug.Log("left swipe");
						
						if(m_menuSubstate == menuSubstatesEnum.MENU_SUBSTATE_LEVELSELECT_MENU)
						{
							ScrollLevelsLeft();
						}
						if(m_menuSubstate == menuSubstatesEnum.MENU_SUBSTATE_STORE_MENU)
						{
							ScrollStoreItemsLeft();
						}
						if(m_menuSubstate == menuSubstatesEnum.MENU_SUBSTATE_HELP_MENU)
						{
							ScrollHelpItemsLeft();
						}
						
          				return true;
          			}
          			//swipe right
          			if(currentSwipe.x > 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f)
			        {
						UnityEngine.Debug.Log("right swipe");
						
						if(m_menuSubstate == menuSubstatesEnum.MENU_SUBSTATE_LEVELSELECT_MENU)
						{
							ScrollLevelsRight();
						}
						if(m_menuSubstate == menuSubstatesEnum.MENU_SUBSTATE_STORE_MENU)
						{
							ScrollStoreItemsRight();
						}
						if(m_menuSubstate == menuSubstatesEnum.MENU_SUBSTATE_HELP_MENU)
						{
							ScrollHelpItemsRight();
						}
						
						return true;
					}
		    	}
	        }
		}
		
		// Also reached on Began and Moved frames, and for drags that are too short or too steep,
		// so those touches go on to the button checks.
		return false;
		
	}
	
	/// <summary>
	/// Waits for the press animation, then maps the button to its destination substate. Back
	/// buttons return one level up: level select returns to play, and credits and options return to
	/// more.
	/// </summary>
	IEnumerator ButtonActionAfterDelay(float p_delay, GameObject p_button)
	{
		yield return new WaitForSeconds(p_delay);
			
		//START: LARGE BUTTONS
		if(p_button == m_playButton)
		{					
			SwitchMenuSubstate(menuSubstatesEnum.MENU_SUBSTATE_PLAY_MENU);
		}
		else if(p_button == m_backFromPlayMenuButton)
		{					
			SwitchMenuSubstate(menuSubstatesEnum.MENU_SUBSTATE_MAIN_MENU);
		}
		else if(p_button == m_levelSelectButton)
		{					
			SwitchMenuSubstate(menuSubstatesEnum.MENU_SUBSTATE_LEVELSELECT_MENU);
		}
		else if(p_button == m_backFromLevelSelectMenuButton)
		{					
			SwitchMenuSubstate(menuSubstatesEnum.MENU_SUBSTATE_PLAY_MENU);
		}

		else if(p_button == m_moreButton)
		{					
			SwitchMenuSubstate(menuSubstatesEnum.MENU_SUBSTATE_MORE_MENU);
		}
		else if(p_button == m_backFromMoreMenuButton)
		{					
			SwitchMenuSubstate(menuSubstatesEnum.MENU_SUBSTATE_MAIN_MENU);
		}

		else if(p_button == m_storeButton)
		{					
			SwitchMenuSubstate(menuSubstatesEnum.MENU_SUBSTATE_STORE_MENU);
		}
		else if(p_button == m_backFromStoreMenuButton)
		{					
			SwitchMenuSubstate(menuSubstatesEnum.MENU_SUBSTATE_MAIN_MENU);
		}

		else if(p_button == m_helpButton)
		{					
			SwitchMenuSubstate(menuSubstatesEnum.MENU_SUBSTATE_HELP_MENU);
		}
		else if(p_button == m_backFromHelpMenuButton)
		{					
			SwitchMenuSubstate(menuSubstatesEnum.MENU_SUBSTATE_MAIN_MENU);
		}
		
		else if(p_button == m_creditsButton)
		{					
			SwitchMenuSubstate(menuSubstatesEnum.MENU_SUBSTATE_CREDITS_MENU);
		}
		else if(p_button == m_backFromCreditsMenuButton)
		{					
			SwitchMenuSubstate(menuSubstatesEnum.MENU_SUBSTATE_MORE_MENU);
		}
		
		else if(p_button == m_optionsButton)
		{					
			SwitchMenuSubstate(menuSubstatesEnum.MENU_SUBSTATE_OPTIONS_MENU);
		}
		else if(p_button == m_backFromOptionsMenuButton)
		{					
			SwitchMenuSubstate(menuSubstatesEnum.MENU_SUBSTATE_MORE_MENU);
		}
		else if(p_button == m_continueButton)
		{					
			// Continue slides out the play buttons together with the main background (0.3 s behind
			// them) and loads the gameplay scene 0.75 s later. No substate change happens here.
			ZoomPlayMenuButtons(new Vector3(50, 0, 0), 0, true);
			
			StartCoroutine(LoadGameplaySceneAfterDelay(1, 0.75f));
		}
		//END: LARGE BUTTONS
	}
	
	/// <summary>
	/// Public wrappers that turn the cube root a quarter turn down or up after p_delay seconds.
	/// </summary>
	public void RotateMainCubeDown(float p_delay)
	{
		RotateDown(m_mainMenuCubes, p_delay);
	}
	
	public void RotateMainCubeUp(float p_delay)
	{
		RotateUp(m_mainMenuCubes, p_delay);
	}
	
	/// <summary>
	/// Slides the main buttons by p_position with staggered starts; each button and its background
	/// share a delay so they move together. Moving right, Play leads, then more, help and store at
	/// 0.05 s steps. Moving left, Play leads, then store, help and more. A vertical move (x == 0)
	/// uses double duration, so the intro's (0, 30, 0) at 0.5 takes 1.0 s.
	/// </summary>
	private void ZoomMainMenuButtons(Vector3 p_position, float p_delay, float p_duration = 0.5f)
	{
		if(p_position.x > 0)
		{
			Zoom(m_playButton, p_position, p_duration, p_delay, iTween.EaseType.easeInOutSine);
			Zoom(m_moreButton, p_position, p_duration, p_delay+0.05f, iTween.EaseType.easeInOutSine);
			Zoom(m_moreButtonBackground, p_position, p_duration, p_delay+0.05f, iTween.EaseType.easeInOutSine);
			Zoom(m_helpButton, p_position, p_duration, p_delay+0.1f, iTween.EaseType.easeInOutSine);
			Zoom(m_helpButtonBackground, p_position, p_duration, p_delay+0.1f, iTween.EaseType.easeInOutSine);
			Zoom(m_storeButton, p_position, p_duration, p_delay+0.15f, iTween.EaseType.easeInOutSine);
			Zoom(m_storeButtonBackground, p_position, p_duration, p_delay+0.15f, iTween.EaseType.easeInOutSine);
		}
		else if(p_position.x < 0)
		{
			Zoom(m_playButton, p_position, p_duration, p_delay, iTween.EaseType.easeInOutSine);
			Zoom(m_moreButton, p_position, p_duration, p_delay+0.15f, iTween.EaseType.easeInOutSine);
			Zoom(m_moreButtonBackground, p_position, p_duration, p_delay+0.15f, iTween.EaseType.easeInOutSine);
			Zoom(m_helpButton, p_position, p_duration, p_delay+0.1f, iTween.EaseType.easeInOutSine);
			Zoom(m_helpButtonBackground, p_position, p_duration, p_delay+0.1f, iTween.EaseType.easeInOutSine);
			Zoom(m_storeButton, p_position, p_duration, p_delay+0.05f, iTween.EaseType.easeInOutSine);
			Zoom(m_storeButtonBackground, p_position, p_duration, p_delay+0.05f, iTween.EaseType.easeInOutSine);
		}
		else if(p_position.x == 0)
		{
			Zoom(m_playButton, p_position, p_duration*2, p_delay, iTween.EaseType.easeInOutSine);
			Zoom(m_moreButton, p_position, p_duration*2, p_delay+0.05f, iTween.EaseType.easeInOutSine);
			Zoom(m_moreButtonBackground, p_position, p_duration*2, p_delay+0.05f, iTween.EaseType.easeInOutSine);
			Zoom(m_helpButton, p_position, p_duration*2, p_delay+0.05f, iTween.EaseType.easeInOutSine);
			Zoom(m_helpButtonBackground, p_position, p_duration*2, p_delay+0.05f, iTween.EaseType.easeInOutSine);
			Zoom(m_storeButton, p_position, p_duration*2, p_delay+0.05f, iTween.EaseType.easeInOutSine);
			Zoom(m_storeButtonBackground, p_position, p_duration*2, p_delay+0.05f, iTween.EaseType.easeInOutSine);
		}
	}
	
	/// <summary>
	/// Continue always starts first. Back and level select follow at 0.05 or 0.1 s, swapped by
	/// direction. In this class only Continue's action passes true for
	/// p_includeMainButtonBackground, which adds the main background 0.3 s behind the buttons.
	/// </summary>
	private void ZoomPlayMenuButtons(Vector3 p_position, float p_delay, bool p_includeMainButtonBackground)
	{
		if(p_position.x > 0)
		{
			Zoom(m_continueButton, p_position, 0.5f, p_delay, iTween.EaseType.easeInOutSine);
			Zoom(m_backFromPlayMenuButton, p_position, 0.5f, p_delay+0.05f, iTween.EaseType.easeInOutSine);
			Zoom(m_backFromPlayMenuButtonBackground, p_position, 0.5f, p_delay+0.05f, iTween.EaseType.easeInOutSine);
			Zoom(m_levelSelectButton, p_position, 0.5f, p_delay+0.1f, iTween.EaseType.easeInOutSine);
			Zoom(m_levelSelectButtonBackground, p_position, 0.5f, p_delay+0.1f, iTween.EaseType.easeInOutSine);
		}
		else
		{
			Zoom(m_continueButton, p_position, 0.5f, p_delay, iTween.EaseType.easeInOutSine);
			Zoom(m_backFromPlayMenuButton, p_position, 0.5f, p_delay+0.1f, iTween.EaseType.easeInOutSine);
			Zoom(m_backFromPlayMenuButtonBackground, p_position, 0.5f, p_delay+0.1f, iTween.EaseType.easeInOutSine);
			Zoom(m_levelSelectButton, p_position, 0.5f, p_delay+0.05f, iTween.EaseType.easeInOutSine);
			Zoom(m_levelSelectButtonBackground, p_position, 0.5f, p_delay+0.05f, iTween.EaseType.easeInOutSine);
		}
		
		if(p_includeMainButtonBackground == true)
		{
			Zoom(m_mainButtonBackground, p_position, 0.5f, p_delay+0.3f, iTween.EaseType.easeInOutSine);
		}
	}
	
	/// <summary>
	/// Moves only level buttons that are active in the hierarchy. Buttons on inactive page
	/// containers keep their positions.
	/// </summary>
	private void ZoomLevelSelectMenuButtons(Vector3 p_position, float p_delay)
	{
		int counter = 0;
		
		if(p_position.x > 0)
		{
			for(int forCounter=m_levelButtons.Length-1; forCounter>=0; forCounter--)
			{
				if(m_levelButtons[forCounter].activeInHierarchy == true){
					Zoom(m_levelButtons[forCounter], p_position, 0.5f, p_delay+0.0125f*counter, iTween.EaseType.easeInOutSine);
				}
			}
			
			Zoom(m_backFromLevelSelectMenuButton, p_position, 0.5f, p_delay+0.1f, iTween.EaseType.easeInOutSine);
			Zoom(m_backFromLevelSelectMenuButtonBackground, p_position, 0.5f, p_delay+0.1f, iTween.EaseType.easeInOutSine);
		}
		else
		{
			// Each index adds 0.0125 s of delay whether its button moved or not. The back button
			// then follows the last one; with ten buttons it starts at p_delay + 0.125 s.
			for(int forCounter=0; forCounter<m_levelButtons.Length; forCounter++)
			{
				if(m_levelButtons[forCounter].activeInHierarchy == true){
					Zoom(m_levelButtons[forCounter], p_position, 0.5f, p_delay+0.0125f*counter, iTween.EaseType.easeInOutSine);
				}
				counter++;
			}
			
			Zoom(m_backFromLevelSelectMenuButton, p_position, 0.5f, p_delay+0.0125f*counter, iTween.EaseType.easeInOutSine);
			Zoom(m_backFromLevelSelectMenuButtonBackground, p_position, 0.5f, p_delay+0.0125f*counter, iTween.EaseType.easeInOutSine);
			UnityEngine.Debug.Log("counter = "+counter);
		}
	}
	
	/// <summary>
	/// Moving out (x &gt; 0), the back button leads and options trails at 0.15 s. Moving in,
	/// options leads and the back button trails.
	/// </summary>
	private void ZoomMoreMenuButtons(Vector3 p_position, float p_delay)
	{
		if(p_position.x > 0)
		{
			Zoom(m_optionsButton, p_position, 0.5f, p_delay+0.15f, iTween.EaseType.easeInOutSine);
			Zoom(m_optionsButtonBackground, p_position, 0.5f, p_delay+0.15f, iTween.EaseType.easeInOutSine);
			Zoom(m_gameCenterButton, p_position, 0.5f, p_delay+0.1f, iTween.EaseType.easeInOutSine);
			Zoom(m_gameCenterButtonButtonBackground, p_position, 0.5f, p_delay+0.1f, iTween.EaseType.easeInOutSine);
			Zoom(m_creditsButton, p_position, 0.5f, p_delay+0.05f, iTween.EaseType.easeInOutSine);
			Zoom(m_creditsButtonBackground, p_position, 0.5f, p_delay+0.05f, iTween.EaseType.easeInOutSine);
			Zoom(m_backFromMoreMenuButton, p_position, 0.5f, p_delay, iTween.EaseType.easeInOutSine);
			Zoom(m_backFromMoreMenuButtonBackground, p_position, 0.5f, p_delay, iTween.EaseType.easeInOutSine);
		}
		else
		{
			Zoom(m_optionsButton, p_position, 0.5f, p_delay, iTween.EaseType.easeInOutSine);
			Zoom(m_optionsButtonBackground, p_position, 0.5f, p_delay, iTween.EaseType.easeInOutSine);
			Zoom(m_gameCenterButton, p_position, 0.5f, p_delay+0.05f, iTween.EaseType.easeInOutSine);
			Zoom(m_gameCenterButtonButtonBackground, p_position, 0.5f, p_delay+0.05f, iTween.EaseType.easeInOutSine);
			Zoom(m_creditsButton, p_position, 0.5f, p_delay+0.1f, iTween.EaseType.easeInOutSine);
			Zoom(m_creditsButtonBackground, p_position, 0.5f, p_delay+0.1f, iTween.EaseType.easeInOutSine);
			Zoom(m_backFromMoreMenuButton, p_position, 0.5f, p_delay+0.15f, iTween.EaseType.easeInOutSine);
			Zoom(m_backFromMoreMenuButtonBackground, p_position, 0.5f, p_delay+0.15f, iTween.EaseType.easeInOutSine);
		}
	}
	
	/// <summary>
	/// All four store items move together. The back button is 0.05 s behind them when entering and
	/// 0.05 s ahead when leaving.
	/// </summary>
	private void ZoomStoreMenuButtons(Vector3 p_position, float p_delay, float p_duration = 0.5f)
	{
		if(p_position.x > 0)
		{
			Zoom(m_storeItem1Button, p_position, p_duration, p_delay+0.05f, iTween.EaseType.easeInOutSine);
			Zoom(m_storeItem2Button, p_position, p_duration, p_delay+0.05f, iTween.EaseType.easeInOutSine);
			Zoom(m_storeItem3Button, p_position, p_duration, p_delay+0.05f, iTween.EaseType.easeInOutSine);
			Zoom(m_storeItem4Button, p_position, p_duration, p_delay+0.05f, iTween.EaseType.easeInOutSine);
			Zoom(m_backFromStoreMenuButton, p_position, p_duration, p_delay, iTween.EaseType.easeInOutSine);
			Zoom(m_backFromStoreMenuButtonBackground, p_position, p_duration, p_delay, iTween.EaseType.easeInOutSine);
		}
		else
		{
			Zoom(m_storeItem1Button, p_position, p_duration, p_delay, iTween.EaseType.easeInOutSine);
			Zoom(m_storeItem2Button, p_position, p_duration, p_delay, iTween.EaseType.easeInOutSine);
			Zoom(m_storeItem3Button, p_position, p_duration, p_delay, iTween.EaseType.easeInOutSine);
			Zoom(m_storeItem4Button, p_position, p_duration, p_delay, iTween.EaseType.easeInOutSine);
			Zoom(m_backFromStoreMenuButton, p_position, p_duration, p_delay+0.05f, iTween.EaseType.easeInOutSine);
			Zoom(m_backFromStoreMenuButtonBackground, p_position, p_duration, p_delay+0.05f, iTween.EaseType.easeInOutSine);
		}
	}
	
	/// <summary>
	/// Only the back button and its background slide here. Both branches use the same timing, so
	/// the direction comes only from the vector's sign. The credits and options versions below work
	/// the same way.
	/// </summary>
	private void ZoomHelpMenuButtons(Vector3 p_position, float p_delay)
	{
		if(p_position.x > 0)
		{
			Zoom(m_backFromHelpMenuButton, p_position, 0.5f, p_delay, iTween.EaseType.easeInOutSine);
			Zoom(m_backFromHelpMenuButtonBackground, p_position, 0.5f, p_delay, iTween.EaseType.easeInOutSine);
		}
		else
		{
			Zoom(m_backFromHelpMenuButton, p_position, 0.5f, p_delay, iTween.EaseType.easeInOutSine);
			Zoom(m_backFromHelpMenuButtonBackground, p_position, 0.5f, p_delay, iTween.EaseType.easeInOutSine);
		}
	}
	
	private void ZoomCreditsMenuButtons(Vector3 p_position, float p_delay)
	{
		if(p_position.x > 0)
		{
			Zoom(m_backFromCreditsMenuButton, p_position, 0.5f, p_delay, iTween.EaseType.easeInOutSine);
			Zoom(m_backFromCreditsMenuButtonBackground, p_position, 0.5f, p_delay, iTween.EaseType.easeInOutSine);
		}
		else
		{
			Zoom(m_backFromCreditsMenuButton, p_position, 0.5f, p_delay, iTween.EaseType.easeInOutSine);
			Zoom(m_backFromCreditsMenuButtonBackground, p_position, 0.5f, p_delay, iTween.EaseType.easeInOutSine);
		}
	}
	
	private void ZoomOptionsMenuButtons(Vector3 p_position, float p_delay)
	{
		if(p_position.x > 0)
		{
			Zoom(m_backFromOptionsMenuButton, p_position, 0.5f, p_delay, iTween.EaseType.easeInOutSine);
			Zoom(m_backFromOptionsMenuButtonBackground, p_position, 0.5f, p_delay, iTween.EaseType.easeInOutSine);
		}
		else
		{
			Zoom(m_backFromOptionsMenuButton, p_position, 0.5f, p_delay, iTween.EaseType.easeInOutSine);
			Zoom(m_backFromOptionsMenuButtonBackground, p_position, 0.5f, p_delay, iTween.EaseType.easeInOutSine);
		}
	}
	
	/// <summary>
	/// A right swipe shows the previous page, and on page 1 it returns without locking. The page
	/// number changes first so the icons and containers reflect the new page. Then every level
	/// button slides 30 units right over 0.5 s, covered by the 0.5 s lock.
	/// </summary>
	private void ScrollLevelsRight()
	{
		if(m_currentLevelSelectPage == 1)
			return;
		
		LockButtonPress(0.5f);		
		
		m_currentLevelSelectPage--;
		
		UpdateLevelSelectPageIconColors();
		UpdateLevelSelectPageLevelsActiveStatus();
		
		Vector3 pos = new Vector3(30, 0, 0);
		for(int counter=0; counter<m_levelButtons.Length; counter++)
		{
			Zoom(m_levelButtons[counter], pos, 0.5f, 0.0f, iTween.EaseType.easeInOutQuad);
		}
	}
	
	/// <summary>
	/// A left swipe shows the next page, and stops once page 2 is current. The slide is 30 units to
	/// the left over 0.5 s.
	/// </summary>
	private void ScrollLevelsLeft()
	{
		if(m_currentLevelSelectPage == 2)
			return;

		
		LockButtonPress(0.5f);		
		
		m_currentLevelSelectPage++;
		
		UpdateLevelSelectPageIconColors();
		UpdateLevelSelectPageLevelsActiveStatus();
		
		Vector3 pos = new Vector3(-30, 0, 0);
		for(int counter=0; counter<m_levelButtons.Length; counter++)
		{
			Zoom(m_levelButtons[counter], pos, 0.5f, 0.0f, iTween.EaseType.easeInOutQuad);
		}
	}
	
	/// <summary>
	/// Steps the store back one page, within 1 to 4. All four item buttons slide 30 units right,
	/// and only the new page's item stays drawn.
	/// </summary>
	private void ScrollStoreItemsRight()
	{
		if(m_currentStorePage == 1)
			return;
		
		LockButtonPress(0.5f);		
		
		m_currentStorePage--;
		
		UpdateStorePageIconColors();
		UpdateStorePageLevelsActiveStatus();
		
		Vector3 pos = new Vector3(30, 0, 0);
		Zoom(m_storeItem1Button, pos, 0.5f, 0.0f, iTween.EaseType.easeInOutQuad);
		Zoom(m_storeItem2Button, pos, 0.5f, 0.0f, iTween.EaseType.easeInOutQuad);
		Zoom(m_storeItem3Button, pos, 0.5f, 0.0f, iTween.EaseType.easeInOutQuad);
		Zoom(m_storeItem4Button, pos, 0.5f, 0.0f, iTween.EaseType.easeInOutQuad);
	}
	
	/// <summary>
	/// Steps the store forward one page, up to 4, sliding the four items 30 units left.
	/// </summary>
	private void ScrollStoreItemsLeft()
	{
		if(m_currentStorePage == 4)
			return;

		
		LockButtonPress(0.5f);		
		
		m_currentStorePage++;
		
		UpdateStorePageIconColors();
		UpdateStorePageLevelsActiveStatus();
		
		Vector3 pos = new Vector3(-30, 0, 0);
		Zoom(m_storeItem1Button, pos, 0.5f, 0.0f, iTween.EaseType.easeInOutQuad);
		Zoom(m_storeItem2Button, pos, 0.5f, 0.0f, iTween.EaseType.easeInOutQuad);
		Zoom(m_storeItem3Button, pos, 0.5f, 0.0f, iTween.EaseType.easeInOutQuad);
		Zoom(m_storeItem4Button, pos, 0.5f, 0.0f, iTween.EaseType.easeInOutQuad);
	}
	
	/// <summary>
	/// Steps the help pages back one page, within 1 to 4. This slides the four help items but
	/// switches their renderers through UpdateHelpPageLevelsActiveStatus.
	/// </summary>
	private void ScrollHelpItemsRight()
	{
		if(m_currentHelpPage == 1)
			return;
		
		LockButtonPress(0.5f);		
		
		m_currentHelpPage--;
		
		UpdateHelpPageIconColors();
		UpdateHelpPageLevelsActiveStatus();
		
		Vector3 pos = new Vector3(30, 0, 0);
		Zoom(m_helpItem1Button, pos, 0.5f, 0.0f, iTween.EaseType.easeInOutQuad);
		Zoom(m_helpItem2Button, pos, 0.5f, 0.0f, iTween.EaseType.easeInOutQuad);
		Zoom(m_helpItem3Button, pos, 0.5f, 0.0f, iTween.EaseType.easeInOutQuad);
		Zoom(m_helpItem4Button, pos, 0.5f, 0.0f, iTween.EaseType.easeInOutQuad);
	}
	
	/// <summary>
	/// Steps the help pages forward one page, up to 4, with a 30-unit slide to the left.
	/// </summary>
	private void ScrollHelpItemsLeft()
	{
		if(m_currentHelpPage == 4)
			return;

		
		LockButtonPress(0.5f);		
		
		m_currentHelpPage++;
		
		UpdateHelpPageIconColors();
		UpdateHelpPageLevelsActiveStatus();
		
		Vector3 pos = new Vector3(-30, 0, 0);
		Zoom(m_helpItem1Button, pos, 0.5f, 0.0f, iTween.EaseType.easeInOutQuad);
		Zoom(m_helpItem2Button, pos, 0.5f, 0.0f, iTween.EaseType.easeInOutQuad);
		Zoom(m_helpItem3Button, pos, 0.5f, 0.0f, iTween.EaseType.easeInOutQuad);
		Zoom(m_helpItem4Button, pos, 0.5f, 0.0f, iTween.EaseType.easeInOutQuad);
	}
	
	/// <summary>
	/// Sets every icon to black at once, then tweens the current page's icon to light grey over 0.2
	/// s. A page number outside 1 to 5 leaves all the icons black.
	/// </summary>
	private void UpdateLevelSelectPageIconColors()
	{
		m_levelSelectPage1Icon.renderer.material.color = Color.black;
		m_levelSelectPage2Icon.renderer.material.color = Color.black;
		m_levelSelectPage3Icon.renderer.material.color = Color.black;
		m_levelSelectPage4Icon.renderer.material.color = Color.black;
		m_levelSelectPage5Icon.renderer.material.color = Color.black;
		
		if(m_currentLevelSelectPage == 1)
		{
			iTween.ColorTo(m_levelSelectPage1Icon, new Color32(222, 222, 222, 255), 0.2f);
		}
		if(m_currentLevelSelectPage == 2)
		{
			iTween.ColorTo(m_levelSelectPage2Icon, new Color32(222, 222, 222, 255), 0.2f);
		}
		if(m_currentLevelSelectPage == 3)
		{
			iTween.ColorTo(m_levelSelectPage3Icon, new Color32(222, 222, 222, 255), 0.2f);
		}
		if(m_currentLevelSelectPage == 4)
		{
			iTween.ColorTo(m_levelSelectPage4Icon, new Color32(222, 222, 222, 255), 0.2f);
		}
		if(m_currentLevelSelectPage == 5)
		{
			iTween.ColorTo(m_levelSelectPage5Icon, new Color32(222, 222, 222, 255), 0.2f);
		}
	}
	
	/// <summary>
	/// Shows the new page's container immediately and deactivates the others after 0.5 s. That
	/// matches the 0.5 s slide, so the outgoing buttons stay visible while they move off.
	/// </summary>
	private void UpdateLevelSelectPageLevelsActiveStatus()
	{
		if(m_currentLevelSelectPage == 1)
		{
			m_levelSelectPage1LevelsContainer.SetActive(true);
			
			StartCoroutine(DeacticateAfterDelay(m_levelSelectPage2LevelsContainer, 0.5f));
			StartCoroutine(DeacticateAfterDelay(m_levelSelectPage3LevelsContainer, 0.5f));
			StartCoroutine(DeacticateAfterDelay(m_levelSelectPage4LevelsContainer, 0.5f));
			StartCoroutine(DeacticateAfterDelay(m_levelSelectPage5LevelsContainer, 0.5f));
		}
		if(m_currentLevelSelectPage == 2)
		{
			m_levelSelectPage2LevelsContainer.SetActive(true);
			
			StartCoroutine(DeacticateAfterDelay(m_levelSelectPage1LevelsContainer, 0.5f));
			StartCoroutine(DeacticateAfterDelay(m_levelSelectPage3LevelsContainer, 0.5f));
			StartCoroutine(DeacticateAfterDelay(m_levelSelectPage4LevelsContainer, 0.5f));
			StartCoroutine(DeacticateAfterDelay(m_levelSelectPage5LevelsContainer, 0.5f));
		}
		if(m_currentLevelSelectPage == 3)
		{
			m_levelSelectPage3LevelsContainer.SetActive(true);
			
			StartCoroutine(DeacticateAfterDelay(m_levelSelectPage1LevelsContainer, 0.5f));
			StartCoroutine(DeacticateAfterDelay(m_levelSelectPage2LevelsContainer, 0.5f));
			StartCoroutine(DeacticateAfterDelay(m_levelSelectPage4LevelsContainer, 0.5f));
			StartCoroutine(DeacticateAfterDelay(m_levelSelectPage5LevelsContainer, 0.5f));
		}
		if(m_currentLevelSelectPage == 4)
		{
			m_levelSelectPage4LevelsContainer.SetActive(true);
			
			StartCoroutine(DeacticateAfterDelay(m_levelSelectPage1LevelsContainer, 0.5f));
			StartCoroutine(DeacticateAfterDelay(m_levelSelectPage2LevelsContainer, 0.5f));
			StartCoroutine(DeacticateAfterDelay(m_levelSelectPage3LevelsContainer, 0.5f));
			StartCoroutine(DeacticateAfterDelay(m_levelSelectPage5LevelsContainer, 0.5f));
		}
		if(m_currentLevelSelectPage == 5)
		{
			m_levelSelectPage5LevelsContainer.SetActive(true);
			
			StartCoroutine(DeacticateAfterDelay(m_levelSelectPage1LevelsContainer, 0.5f));
			StartCoroutine(DeacticateAfterDelay(m_levelSelectPage2LevelsContainer, 0.5f));
			StartCoroutine(DeacticateAfterDelay(m_levelSelectPage3LevelsContainer, 0.5f));
			StartCoroutine(DeacticateAfterDelay(m_levelSelectPage4LevelsContainer, 0.5f));
		}
	}
	
	
	/// <summary>
	/// Store version of the icon update for pages 1 to 4: every icon goes black, then the current
	/// one fades to light grey.
	/// </summary>
	private void UpdateStorePageIconColors()
	{
		m_storePage1Icon.renderer.material.color = Color.black;
		m_storePage2Icon.renderer.material.color = Color.black;
		m_storePage3Icon.renderer.material.color = Color.black;
		m_storePage4Icon.renderer.material.color = Color.black;
		
		if(m_currentStorePage == 1)
		{
			iTween.ColorTo(m_storePage1Icon, new Color32(222, 222, 222, 255), 0.2f);
		}
		if(m_currentStorePage == 2)
		{
			iTween.ColorTo(m_storePage2Icon, new Color32(222, 222, 222, 255), 0.2f);
		}
		if(m_currentStorePage == 3)
		{
			iTween.ColorTo(m_storePage3Icon, new Color32(222, 222, 222, 255), 0.2f);
		}
		if(m_currentStorePage == 4)
		{
			iTween.ColorTo(m_storePage4Icon, new Color32(222, 222, 222, 255), 0.2f);
		}
	}
	
	/// <summary>
	/// The store pages switch only the item renderers, not SetActive. The hidden items stay active
	/// with their colliders, and the others stop drawing after the 0.5 s slide.
	/// </summary>
	private void UpdateStorePageLevelsActiveStatus()
	{
		if(m_currentStorePage == 1)
		{
			m_storeItem1Button.renderer.enabled = true;
			
			StartCoroutine(DisableRendererAfterDelay(m_storeItem2Button, 0.5f));
			StartCoroutine(DisableRendererAfterDelay(m_storeItem3Button, 0.5f));
			StartCoroutine(DisableRendererAfterDelay(m_storeItem4Button, 0.5f));
		}
		if(m_currentStorePage == 2)
		{
			m_storeItem2Button.renderer.enabled = true;
			
			StartCoroutine(DisableRendererAfterDelay(m_storeItem1Button, 0.5f));
			StartCoroutine(DisableRendererAfterDelay(m_storeItem3Button, 0.5f));
			StartCoroutine(DisableRendererAfterDelay(m_storeItem4Button, 0.5f));
		}
		if(m_currentStorePage == 3)
		{
			m_storeItem3Button.renderer.enabled = true;
			
			StartCoroutine(DisableRendererAfterDelay(m_storeItem1Button, 0.5f));
			StartCoroutine(DisableRendererAfterDelay(m_storeItem2Button, 0.5f));
            StartCoroutine(DisableRendererAfterDelay(m_storeItem4Button, 0.5f));
		}
        if(m_currentStorePage == 4)
		{
			m_storeItem4Button.renderer.enabled = true;
			
			StartCoroutine(DisableRendererAfterDelay(m_storeItem1Button, 0.5f));
			StartCoroutine(DisableRendererAfterDelay(m_storeItem2Button, 0.5f));
			StartCoroutine(DisableRendererAfterDelay(m_storeItem3Button, 0.5f));
		}
	}
	
	/// <summary>
	/// Help version of the icon update for pages 1 to 4.
	/// </summary>
	private void UpdateHelpPageIconColors()
	{
		m_helpPage1Icon.renderer.material.color = Color.black;
		m_helpPage2Icon.renderer.material.color = Color.black;
		m_helpPage3Icon.renderer.material.color = Color.black;
		m_helpPage4Icon.renderer.material.color = Color.black;
		
		if(m_currentHelpPage == 1)
		{
			iTween.ColorTo(m_helpPage1Icon, new Color32(222, 222, 222, 255), 0.2f);
		}
		if(m_currentHelpPage == 2)
		{
			iTween.ColorTo(m_helpPage2Icon, new Color32(222, 222, 222, 255), 0.2f);
		}
		if(m_currentHelpPage == 3)
		{
			iTween.ColorTo(m_helpPage3Icon, new Color32(222, 222, 222, 255), 0.2f);
		}
		if(m_currentHelpPage == 4)
		{
			iTween.ColorTo(m_helpPage4Icon, new Color32(222, 222, 222, 255), 0.2f);
		}
	}
	
	/// <summary>
	/// Draws the current help item now and turns off the other help items' renderers after 0.5 s.
	/// </summary>
	private void UpdateHelpPageLevelsActiveStatus()
	{
		if(m_currentHelpPage == 1)
		{
			m_helpItem1Button.renderer.enabled = true;
			
			StartCoroutine(DisableRendererAfterDelay(m_helpItem2Button, 0.5f));
			StartCoroutine(DisableRendererAfterDelay(m_helpItem3Button, 0.5f));
			StartCoroutine(DisableRendererAfterDelay(m_helpItem4Button, 0.5f));
		}
		if(m_currentHelpPage == 2)
		{
			m_helpItem2Button.renderer.enabled = true;
			
			StartCoroutine(DisableRendererAfterDelay(m_helpItem1Button, 0.5f));
			StartCoroutine(DisableRendererAfterDelay(m_helpItem3Button, 0.5f));
			StartCoroutine(DisableRendererAfterDelay(m_helpItem4Button, 0.5f));
		}
		if(m_currentHelpPage == 3)
		{
			m_helpItem3Button.renderer.enabled = true;
			
			StartCoroutine(DisableRendererAfterDelay(m_helpItem1Button, 0.5f));
			StartCoroutine(DisableRendererAfterDelay(m_helpItem2Button, 0.5f));
			StartCoroutine(DisableRendererAfterDelay(m_helpItem4Button, 0.5f));
		}
		if(m_currentHelpPage == 4)
		{
			m_helpItem4Button.renderer.enabled = true;
			
			StartCoroutine(DisableRendererAfterDelay(m_helpItem1Button, 0.5f));
			StartCoroutine(DisableRendererAfterDelay(m_helpItem2Button, 0.5f));
			StartCoroutine(DisableRendererAfterDelay(m_helpItem3Button, 0.5f));
		}
	}
	
	private void MusicSliderButtonPressed(bool p_initialSetup, int p_buttonIndex)
	{
		
	}
	
	private void SoundSliderButtonPressed(bool p_initialSetup, int p_buttonIndex)
	{
		
	}
	
	/// <summary>
	/// Steps below the index are set to light grey at once and steps above it to black. For
	/// example, with five buttons and index 2, steps 0 and 1 turn grey and steps 3 and 4 turn
	/// black. Only a real press fades step 2 to grey and stores 2 in
	/// ApplicationInitialSetup.s_qualitySettings. With p_initialSetup true, that step keeps its
	/// current colour.
	/// </summary>
	private void QualitySliderButtonPressed(bool p_initialSetup, int p_buttonIndex)
	{
		UnityEngine.Debug.Log("QualitySliderButtonPressed, index = "+p_buttonIndex);
		
		for(int counter=0; counter<p_buttonIndex; counter++)
		{
			m_qualitySliderButtons[counter].renderer.material.color = new Color32(222, 222, 222, 255);
		}
		for(int counter=p_buttonIndex+1; counter<m_qualitySliderButtons.Length; counter++)
		{
			m_qualitySliderButtons[counter].renderer.material.color = Color.black;
		}
		
		if(p_initialSetup == false)
		{
			iTween.ColorTo(m_qualitySliderButtons[p_buttonIndex], new Color32(222, 222, 222, 255), 0.2f);
			
			ApplicationInitialSetup.s_qualitySettings = p_buttonIndex;
		}
	}
	
	private void UpdateOptionsValues()
	{
		
	}
	
	/// <summary>
	/// RotateBy measures amounts in whole turns, so -0.25 is -90 degrees about the world x axis.
	/// The turn takes 0.4 s after p_delay, and RotationCompleted is its completion callback.
	/// RotateUp is the mirror image at +0.25.
	/// </summary>
	private void RotateDown(GameObject go, float p_delay)
	{
		Hashtable tweenParameters = new Hashtable();
		tweenParameters.Add("amount", new Vector3(-0.25f, 0, 0));
		tweenParameters.Add("time", 0.4f);
		tweenParameters.Add("delay", p_delay);
		tweenParameters.Add("islocal", false);
		tweenParameters.Add("easetype", iTween.EaseType.easeInOutQuad);
		tweenParameters.Add("oncomplete", "RotationCompleted"); // Callback on completion
		tweenParameters.Add("oncompletetarget", gameObject); // Target of the callback method

		iTween.RotateBy(go, tweenParameters);
	}
	
	private void RotateUp(GameObject go, float p_delay)
	{
		Hashtable tweenParameters = new Hashtable();
		tweenParameters.Add("amount", new Vector3(0.25f, 0, 0));
		tweenParameters.Add("time", 0.4f);
		tweenParameters.Add("delay", p_delay);
		tweenParameters.Add("islocal", false);
		tweenParameters.Add("easetype", iTween.EaseType.easeInOutQuad);
		tweenParameters.Add("oncomplete", "RotationCompleted"); // Callback on completion
		tweenParameters.Add("oncompletetarget", gameObject); // Target of the callback method

		iTween.RotateBy(go, tweenParameters);
	}
	
	/// <summary>
	/// A press animation made of two relative world-space moves. The first pushes the object
	/// p_depth along z in half of p_time; the second, delayed by that half, pulls it back, so the
	/// net movement is zero. For example, ZoomOutIn(go, 0.5f, 0.2f) goes 0.5 in over 0.1 s and
	/// returns over the next 0.1 s.
	/// </summary>
	private void ZoomOutIn(GameObject go, float p_depth, float p_time)
	{
		Hashtable tweenParameters = new Hashtable();
		tweenParameters.Add("amount", new Vector3(0, 0, p_depth));
		tweenParameters.Add("time", p_time/2.0f);
		tweenParameters.Add("space", Space.World);
		tweenParameters.Add("easetype", iTween.EaseType.easeInOutQuint);

		iTween.MoveBy(go, tweenParameters);
		
		tweenParameters = new Hashtable();
		tweenParameters.Add("amount", new Vector3(0, 0, -p_depth));
		tweenParameters.Add("time", p_time/2.0f);
		tweenParameters.Add("delay", p_time/2.0f);
		tweenParameters.Add("space", Space.World);
		tweenParameters.Add("easetype", iTween.EaseType.easeInOutQuint);

		iTween.MoveBy(go, tweenParameters);
	}
	
	/// <summary>
	/// Moves go by p_pos relative to where it is, in world space. Moves add up, so a menu only
	/// returns to its parked spot if its slide-in and slide-out vectors cancel, such as -50 and
	/// +50.
	/// </summary>
	private void Zoom(GameObject go, Vector3 p_pos, float p_time, float p_delay, iTween.EaseType p_easeType)
	{
		Hashtable tweenParameters = new Hashtable();
		tweenParameters.Add("amount", p_pos);
		tweenParameters.Add("time", p_time);
		tweenParameters.Add("delay", p_delay);
		tweenParameters.Add("space", Space.World);
		tweenParameters.Add("easetype", p_easeType);

		iTween.MoveBy(go, tweenParameters);
	}
	
	/// <summary>
	/// Named as the "oncomplete" callback of both cube rotations, so iTween looks it up by this
	/// name.
	/// </summary>
	public void RotationCompleted() {			
    }
	
	/// <summary>
	/// Each call restarts the lock from now and replaces its length, so a later call can shorten an
	/// earlier lock. For example, a 0.75 s lock at t = 5.0 followed by a 0.5 s lock at t = 5.1
	/// unlocks at 5.6.
	/// </summary>
	private void LockButtonPress(float p_time)
	{
		m_lockButtonPress = true;
		m_lockButtonStartTime = Time.time;
		m_lockButtonTime = p_time;
	}
	
	private void UnlockButtonPress()
	{
		m_lockButtonPress = false;
	}
	
	/// <summary>
	/// After the delay, it frees unreferenced assets and then loads the gameplay scene by name.
	/// </summary>
	IEnumerator LoadGameplaySceneAfterDelay(int p_levelToLoad, float p_delay)
	{
		yield return new WaitForSeconds(p_delay);
		
		//Free unused assets.
		Resources.UnloadUnusedAssets();
		
		UnityEngine.Application.LoadLevel("GameplayScene_v2");
	}
	
	/// <summary>
	/// Deactivates go after p_delay seconds. Transitions use it so an outgoing container disappears
	/// only after its 0.5 s slide-out.
	/// </summary>
	IEnumerator DeacticateAfterDelay(GameObject go, float p_delay)
	{
		yield return new WaitForSeconds(p_delay);
		go.SetActive(false);
	}
	
	/// <summary>
	/// Turns off go's renderer after p_delay seconds, leaving the object and its collider active.
	/// </summary>
	IEnumerator DisableRendererAfterDelay(GameObject go, float p_delay)
	{
		yield return new WaitForSeconds(p_delay);
		go.renderer.enabled = false;
	}
	
	/// <summary>
	/// Ends the intro by entering the main menu from the start substate.
	/// </summary>
	IEnumerator SwitchToMainMenuSubstateAfterDelay(float p_delay)
	{
		yield return new WaitForSeconds(p_delay);
		SwitchMenuSubstate(menuSubstatesEnum.MENU_SUBSTATE_MAIN_MENU);
	}
	
	/// <summary>
	/// After p_delay, starts Update's easing of the logo offset towards its up position at speed
	/// p_speed.
	/// </summary>
	IEnumerator MoveLogoUp(float p_delay, float p_speed)
	{
		yield return new WaitForSeconds(p_delay);
		m_moveLogoUp = true;
		m_moveLogoSpeed = p_speed;
	}
	
	/// <summary>
	/// After p_delay, starts easing the logo offset back to 0 at speed p_speed.
	/// </summary>
	IEnumerator MoveLogoDown(float p_delay, float p_speed)
	{
		yield return new WaitForSeconds(p_delay);
		m_moveLogoDown = true;
		m_moveLogoSpeed = p_speed;
	}
	
	/// <summary>
	/// Stores the new substate and locks input for 0.6 s, then picks the animation from the
	/// previous and new substate. Most branches use the same pattern: the outgoing buttons leave
	/// with +50 at once, the incoming container appears and its buttons enter with -50 after 0.3 s,
	/// and the outgoing container hides after 0.5 s. A pair no branch lists still changes the
	/// substate and locks input, but moves nothing.
	/// </summary>
	void SwitchMenuSubstate(menuSubstatesEnum p_newState)
	{
		menuSubstatesEnum prevState = m_menuSubstate;
		menuSubstatesEnum currentState = p_newState;
		
		m_menuSubstate = currentState;
		
		LockButtonPress(0.6f);
		
		switch(currentState)
		{
			case menuSubstatesEnum.MENU_SUBSTATE_MAIN_MENU:
			// First entry from the intro: the main buttons rise 30 units, the background rises
			// 1.75 units, and the start panel stretches and is hidden after 2.5 s.
			if(prevState == menuSubstatesEnum.MENU_SUBSTATE_START)
			{
				m_mainMenuButtonsContainer.SetActive(true);
				ZoomMainMenuButtons(new Vector3(0, 30, 0), 0, 0.5f);
				
				iTween.MoveBy(m_mainButtonBackground, new Vector3(0, 1.75f, 0), 1.0f);
				iTween.ScaleTo(m_mainButtonBackgroundStart, new Vector3(m_mainButtonBackgroundStart.transform.localScale.x, 5, m_mainButtonBackgroundStart.transform.localScale.z), 2.0f);
				StartCoroutine(DeacticateAfterDelay(m_mainButtonBackgroundStart, 2.5f));
				// Replaces the 0.6 s lock with 0.75 s.
				LockButtonPress(0.75f);
				
				// The logo starts with whatever speed m_moveLogoSpeed holds. The intro's
				// MoveLogoUp(3, 4) also fires at about three seconds and sets it to 4.
				m_moveLogoUp = true;
			}
			else if(prevState == menuSubstatesEnum.MENU_SUBSTATE_PLAY_MENU)
			{
				StartCoroutine(DeacticateAfterDelay(m_playMenuButtonsContainer, 0.5f));
				m_mainMenuButtonsContainer.SetActive(true);
				ZoomPlayMenuButtons(new Vector3(50, 0, 0), 0, false);
				ZoomMainMenuButtons(new Vector3(-50, 0, 0), 0.3f, 0.5f);
				// The play menu never lowered the logo, so its return path does not raise it. The
				// more, store and help paths below lift it after 0.275 s at speed 10.
				RotateMainCubeUp(0.2f);
			}
			else if(prevState == menuSubstatesEnum.MENU_SUBSTATE_MORE_MENU)
			{
				StartCoroutine(DeacticateAfterDelay(m_moreMenuButtonsContainer, 0.5f));
				m_mainMenuButtonsContainer.SetActive(true);
				ZoomMoreMenuButtons(new Vector3(50, 0, 0), 0);
				ZoomMainMenuButtons(new Vector3(-50, 0, 0), 0.3f, 0.5f);
				
				StartCoroutine(MoveLogoUp(0.275f, 10));
				RotateMainCubeUp(0.2f);
			}
			else if(prevState == menuSubstatesEnum.MENU_SUBSTATE_STORE_MENU)
			{
				StartCoroutine(DeacticateAfterDelay(m_storeMenuButtonsContainer, 0.5f));
				m_mainMenuButtonsContainer.SetActive(true);
				ZoomStoreMenuButtons(new Vector3(50, 0, 0), 0, 0.5f);
				ZoomMainMenuButtons(new Vector3(-50, 0, 0), 0.3f, 0.5f);
				
				StartCoroutine(MoveLogoUp(0.275f, 10));
				RotateMainCubeUp(0.2f);
			}
			else if(prevState == menuSubstatesEnum.MENU_SUBSTATE_HELP_MENU)
			{
				StartCoroutine(DeacticateAfterDelay(m_helpMenuButtonsContainer, 0.5f));
				m_mainMenuButtonsContainer.SetActive(true);
				ZoomHelpMenuButtons(new Vector3(50, 0, 0), 0);
				ZoomMainMenuButtons(new Vector3(-50, 0, 0), 0.3f, 0.5f);
				
				StartCoroutine(MoveLogoUp(0.275f, 10));
				RotateMainCubeUp(0.2f);
			}
			break;
			
			case menuSubstatesEnum.MENU_SUBSTATE_PLAY_MENU:
			if(prevState == menuSubstatesEnum.MENU_SUBSTATE_MAIN_MENU)
			{
				StartCoroutine(DeacticateAfterDelay(m_mainMenuButtonsContainer, 0.5f));
				m_playMenuButtonsContainer.SetActive(true);
				ZoomMainMenuButtons(new Vector3(50, 0, 0), 0, 0.5f);
				ZoomPlayMenuButtons(new Vector3(-50, 0, 0), 0.3f, false);
				RotateMainCubeDown(0.2f);
			}
			else if(prevState == menuSubstatesEnum.MENU_SUBSTATE_LEVELSELECT_MENU)
			{
				StartCoroutine(DeacticateAfterDelay(m_levelSelectMenuButtonsContainer, 0.5f));
				m_playMenuButtonsContainer.SetActive(true);
				ZoomLevelSelectMenuButtons(new Vector3(50, 0, 0), 0);
				ZoomPlayMenuButtons(new Vector3(-50, 0, 0), 0.3f, false);
				// Going back from level select turns the cube up, and going from main to play
				// turns it down. This keeps one quarter turn per menu level.
				RotateMainCubeUp(0.2f);
			}
			break;
			
			// Level select has no previous-state check; it is only reached from the play menu's
			// level select button.
			case menuSubstatesEnum.MENU_SUBSTATE_LEVELSELECT_MENU:
				StartCoroutine(DeacticateAfterDelay(m_playMenuButtonsContainer, 0.5f));
				m_levelSelectMenuButtonsContainer.SetActive(true);
				ZoomPlayMenuButtons(new Vector3(50, 0, 0), 0, false);
				ZoomLevelSelectMenuButtons(new Vector3(-50, 0, 0), 0.3f);
				RotateMainCubeDown(0.2f);
			break;
			
			case menuSubstatesEnum.MENU_SUBSTATE_MORE_MENU:
			if(prevState == menuSubstatesEnum.MENU_SUBSTATE_MAIN_MENU)
			{
				StartCoroutine(DeacticateAfterDelay(m_mainMenuButtonsContainer, 0.5f));
				m_moreMenuButtonsContainer.SetActive(true);
				ZoomMainMenuButtons(new Vector3(50, 0, 0), 0, 0.5f);
				ZoomMoreMenuButtons(new Vector3(-50, 0, 0), 0.3f);
				
				// Leaving the main menu for more, store or help lowers the logo after 0.275 s at
				// speed 10, and the matching return branches raise it again.
				StartCoroutine(MoveLogoDown(0.275f, 10));
				RotateMainCubeDown(0.2f);
			}
			else if(prevState == menuSubstatesEnum.MENU_SUBSTATE_CREDITS_MENU)
			{
				StartCoroutine(DeacticateAfterDelay(m_creditsMenuButtonsContainer, 0.5f));
				m_moreMenuButtonsContainer.SetActive(true);
				ZoomCreditsMenuButtons(new Vector3(50, 0, 0), 0);
				ZoomMoreMenuButtons(new Vector3(-50, 0, 0), 0.3f);
				RotateMainCubeUp(0.2f);
			}
			else if(prevState == menuSubstatesEnum.MENU_SUBSTATE_OPTIONS_MENU)
			{
				StartCoroutine(DeacticateAfterDelay(m_optionsMenuButtonsContainer, 0.5f));
				m_moreMenuButtonsContainer.SetActive(true);
				ZoomOptionsMenuButtons(new Vector3(50, 0, 0), 0);
				ZoomMoreMenuButtons(new Vector3(-50, 0, 0), 0.3f);
				RotateMainCubeUp(0.2f);
			}
			break;
			
			case menuSubstatesEnum.MENU_SUBSTATE_STORE_MENU:
			if(prevState == menuSubstatesEnum.MENU_SUBSTATE_MAIN_MENU)
			{
				StartCoroutine(DeacticateAfterDelay(m_mainMenuButtonsContainer, 0.5f));
				m_storeMenuButtonsContainer.SetActive(true);
				ZoomMainMenuButtons(new Vector3(50, 0, 0), 0, 0.5f);
				ZoomStoreMenuButtons(new Vector3(-50, 0, 0), 0.3f, 0.5f);
				
				StartCoroutine(MoveLogoDown(0.275f, 10));
				RotateMainCubeDown(0.2f);
			}
			break;
			
			case menuSubstatesEnum.MENU_SUBSTATE_HELP_MENU:
			if(prevState == menuSubstatesEnum.MENU_SUBSTATE_MAIN_MENU)
			{
				StartCoroutine(DeacticateAfterDelay(m_mainMenuButtonsContainer, 0.5f));
				m_helpMenuButtonsContainer.SetActive(true);
				ZoomMainMenuButtons(new Vector3(50, 0, 0), 0, 0.5f);
				ZoomHelpMenuButtons(new Vector3(-50, 0, 0), 0.3f);
				
				StartCoroutine(MoveLogoDown(0.275f, 10));
				RotateMainCubeDown(0.2f);
			}
			break;
			
			case menuSubstatesEnum.MENU_SUBSTATE_CREDITS_MENU:
			if(prevState == menuSubstatesEnum.MENU_SUBSTATE_MORE_MENU)
			{
				StartCoroutine(DeacticateAfterDelay(m_moreMenuButtonsContainer, 0.5f));
				m_creditsMenuButtonsContainer.SetActive(true);
				ZoomMoreMenuButtons(new Vector3(50, 0, 0), 0);
				ZoomCreditsMenuButtons(new Vector3(-50, 0, 0), 0.3f);
				RotateMainCubeDown(0.2f);
			}
			break;
			
			case menuSubstatesEnum.MENU_SUBSTATE_OPTIONS_MENU:
			if(prevState == menuSubstatesEnum.MENU_SUBSTATE_MORE_MENU)
			{
				StartCoroutine(DeacticateAfterDelay(m_moreMenuButtonsContainer, 0.5f));
				m_optionsMenuButtonsContainer.SetActive(true);
				ZoomMoreMenuButtons(new Vector3(50, 0, 0), 0);
				ZoomOptionsMenuButtons(new Vector3(-50, 0, 0), 0.3f);
				RotateMainCubeDown(0.2f);
				
				UpdateOptionsValues();
			}
			break;
		}
	}
}
