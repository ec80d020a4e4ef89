/*
 * Turns clicks on HUD button objects into game actions: each button carries this script, and
 * OnMouseDown picks one action by the collider's tag. Actions go to the pad's PadControl, to the
 * BonusControl and GameplayManagerScript on the gameplay manager, to the three camera objects, to
 * the colliders under the pads container, or to image effects on the main camera. Left and right
 * are hold buttons: a press sends true and OnMouseUp sends false, so PadControl sees how long each
 * is held. A button only needs the inspector references its own tag uses.
 */
using UnityEngine;

public class HUDButtonsControl : MonoBehaviour
{
	
	/// <summary>
	/// Must carry a PadControl; only the left and right tags, in both mouse handlers, read it.
	/// </summary>
	public GameObject m_padObject;
	/// <summary>
	/// Must carry a BonusControl for the bonus and camera tags and a GameplayManagerScript for
	/// restart.
	/// </summary>
	public GameObject m_gameplayManager;
	
	/// <summary>
	/// The three camera buttons keep exactly one of these objects active.
	/// </summary>
	public GameObject m_camera1;
	public GameObject m_camera2;
	public GameObject m_camera3;
	
	public Material m_material;
	
	/// <summary>
	/// Only its direct children are visited by the bounce switch, because enumerating a Transform
	/// yields direct children only.
	/// </summary>
	public GameObject m_padsContainer;
	
	public GameObject m_SFX;
	
	// Use this for initialization
	void Start()
	{
	    // Buttons whose object name contains "Bonus" or "Camera" hide themselves at start, so
	    // those controls never show unless they are activated again later.
	    if(gameObject.name.Contains("Bonus"))
	    {
	         gameObject.SetActive(false);
	    }
	    // This is a separate if, not an else, so a name containing both words is just deactivated
	    // twice.
	    if (gameObject.name.Contains("Camera"))
	    {
	        gameObject.SetActive(false);
	    }
	}
	
	// Update is called once per frame
	void Update()
	{
	

	}

	/// <summary>
	/// Dispatches on the collider's tag. Only the left and right buttons are tracked as held;
	/// OnMouseUp releases them.
	/// </summary>
	void OnMouseDown()
	{
		// Tags are tried in chain order and the first match wins; a tag matching no branch does
		// nothing.
		if ( collider.tag == "hudButtonLeft" ) 
		{ 
			m_padObject.GetComponent<PadControl>().HUDLeftButtonPressed( true );
		}
		else if ( collider.tag == "hudButtonRight" ) 
		{ 
			m_padObject.GetComponent<PadControl>().HUDRightButtonPressed( true ); 
		}
		else if ( collider.tag == "hudButtonRestart" )
		{
			// Restart level ( keep level number )
			m_gameplayManager.GetComponent<GameplayManagerScript>().RestartGame( true );
			 
		}
		else if ( collider.tag == "hudButtonResetBall" ) 
		{ 
		 
		}
		else if ( collider.tag == "hudButtonBackToMenu" ) 
		{ 
		 
		}
		else if ( collider.tag == "hudButton_bonusOnOff" ) 
		{ 
			m_gameplayManager.GetComponent<BonusControl>().BonusSpawningSwitched(); 
		}
		else if ( collider.tag == "hudButtonMultiball_3balls" ) 
		{ 
			// Each bonus button maps one tag to one BonusControl constant and passes true to turn
			// that bonus on.
			m_gameplayManager.GetComponent<BonusControl>().SetBonusActive( BonusControl.BONUS_TYPE_MULTI_BALL3, true );
		}
		else if ( collider.tag == "hudButtonMultiball_2balls" ) 
		{ 
			m_gameplayManager.GetComponent<BonusControl>().SetBonusActive( BonusControl.BONUS_TYPE_MULTI_BALL2, true );
		}
		else if ( collider.tag == "hudButtonHeavyBall" ) 
		{ 
			m_gameplayManager.GetComponent<BonusControl>().SetBonusActive( BonusControl.BONUS_TYPE_BIG_BALL, true );
		}
		else if ( collider.tag == "hudButtonLightBall" ) 
		{ 
			m_gameplayManager.GetComponent<BonusControl>().SetBonusActive( BonusControl.BONUS_TYPE_SMALL_BALL, true );
		}
		else if ( collider.tag == "hudButtonSealGap" ) 
		{ 
			m_gameplayManager.GetComponent<BonusControl>().SetBonusActive( BonusControl.BONUS_TYPE_SEAL_GAP, true );
		}
		else if ( collider.tag == "hudButtonWidePad" ) 
		{ 
			m_gameplayManager.GetComponent<BonusControl>().SetBonusActive( BonusControl.BONUS_TYPE_WIDE_PAD, true );
		}
		else if ( collider.tag == "hudButtonFrogView" ) 
		{ 
			m_gameplayManager.GetComponent<BonusControl>().SetBonusActive( BonusControl.BONUS_TYPE_FROG_VIEW, true );
		}
		else if ( collider.tag == "hudButtonExplodingBall" ) 
		{ 
			m_gameplayManager.GetComponent<BonusControl>().SetBonusActive( BonusControl.BONUS_TYPE_EXPLODING_BALL, true );
		}
		else if ( collider.tag == "hudButtonSlowBall" ) 
		{ 
			m_gameplayManager.GetComponent<BonusControl>().SetBonusActive( BonusControl.BONUS_TYPE_SLOW_BALL_DONT_USE_ME, true );
		}
		else if ( collider.tag == "hudButtonFastBall" ) 
		{ 
			m_gameplayManager.GetComponent<BonusControl>().SetBonusActive( BonusControl.BONUS_TYPE_FAST_BALL, true );
		}
		else if ( collider.tag == "hudButtonDrunkBall" ) 
		{ 
			m_gameplayManager.GetComponent<BonusControl>().SetBonusActive( BonusControl.BONUS_TYPE_DRUNK_BALL, true );
		}
		else if ( collider.tag == "hudButtonMagneticBlocks" ) 
		{ 
			m_gameplayManager.GetComponent<BonusControl>().SetBonusActive( BonusControl.BONUS_TYPE_MAGNETIC_BLOCKS, true );
		}
		else if ( collider.tag == "hudButtonMultiball_mini" ) 
		{ 
			m_gameplayManager.GetComponent<BonusControl>().SetBonusActive( BonusControl.BONUS_TYPE_MULTI_BALL_MINI, true );
		}
		else if ( collider.tag == "hudButtonCamera1" ) 
		{ 
			// All three objects are set first and BonusControl's m_mainCamera is pointed at the
			// newly active one last; for Camera2 that gives 1 off, 2 on, 3 off, then m_mainCamera
			// = m_camera2.
			m_camera1.SetActive( true );
			m_camera2.SetActive( false );
			m_camera3.SetActive( false );
			m_gameplayManager.GetComponent<BonusControl>().m_mainCamera = m_camera1;
		}
		else if ( collider.tag == "hudButtonCamera2" ) 
		{ 
			m_camera1.SetActive( false );
			m_camera2.SetActive( true );
			m_camera3.SetActive( false );
			m_gameplayManager.GetComponent<BonusControl>().m_mainCamera = m_camera2;
		}
		else if ( collider.tag == "hudButtonCamera3" ) 
		{ 
			m_camera1.SetActive( false );
			m_camera2.SetActive( false );
			m_camera3.SetActive( true );
			m_gameplayManager.GetComponent<BonusControl>().m_mainCamera = m_camera3;
		}
		else if ( collider.tag == "hudButtonTestAction" ) 
		{ 
			// The level-finished shortcut works only during main gameplay while not paused.
			if ( GameplaySubstatesManager.GetCurrentGameplaySubstate() != 
				 GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_MAIN_GAMEPLAY )
			{
				// early exit
				return;
			}
			
			// Reached only when the substate check passed, so both conditions must hold.
			if ( GameplayManagerScript.mInstance.IsPaused() )
			{
				return;
			}
			
			GameplaySubstatesManager.mInstance.SwitchGameplaySubstate( GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_LEVEL_FINISHED );
		}
		
		else if ( collider.tag == "hudButtonBounceSwitch" ) 
		{
			// Swaps the label between "real" and "fake" and flips isTrigger on every pad collider.
			// Each child of m_padsContainer needs a Collider.
			if( GetComponent<GUIText>().text.Contains("real") )
			{
				// Replace swaps every occurrence, so "Bounce real" becomes "Bounce fake"; text
				// containing neither word takes the else branch and is left unchanged.
				GetComponent<GUIText>().text=GetComponent<GUIText>().text.Replace("real","fake");
			}
			else
			{
				GetComponent<GUIText>().text=GetComponent<GUIText>().text.Replace("fake","real");
			}
			
			// Each child flips on its own, so if one collider starts as a trigger and another
			// doesn't, after a press they are swapped, not made equal.
			foreach (Transform child in m_padsContainer.transform) 
			{
				if ( child.gameObject.GetComponent<Collider>().isTrigger ) 
				{
					child.gameObject.GetComponent<Collider>().isTrigger = false;
				}
				else
				{
					child.gameObject.GetComponent<Collider>().isTrigger = true;
				} 
			}
		
		}else if ( collider.tag == "hudButtonSFXSwitch" ) 
		{	
			// Acts on Camera.main, which needs a FastBloom component. The SFXSwitch2 branch below
			// likewise needs a ScreenOverlay.
			if ( Camera.main.GetComponent<FastBloom>().enabled ) 
			{
				// Each press toggles the component; Camera.main is the first enabled camera tagged
				// MainCamera, which may change after a camera button.
				Camera.main.GetComponent<FastBloom>().enabled = false;
			}
			else
			{
				Camera.main.GetComponent<FastBloom>().enabled = true;
				
			}
		}
		else if ( collider.tag == "hudButtonSFXSwitch2" ) 
		{	
			// Same toggle as the bloom branch, on the overlay component.
			if ( Camera.main.GetComponent<ScreenOverlay>().enabled ) 
			{
				Camera.main.GetComponent<ScreenOverlay>().enabled = false;
			}
			else
			{
				Camera.main.GetComponent<ScreenOverlay>().enabled = true;
				
			}
		}
		 
		else if ( collider.tag == "hudButtonPauseSwitch" ) 
		{	
		}
		
		
	}
	
	/// <summary>
	/// Unity sends OnMouseUp to the collider the press began on, even if the pointer has left it,
	/// so a held left or right button is still released here.
	/// </summary>
	void OnMouseUp()
	{
		if ( collider.tag == "hudButtonLeft" ) 
		{ 
			m_padObject.GetComponent<PadControl>().HUDLeftButtonPressed( false ); 
		}
		else if ( collider.tag == "hudButtonRight" ) 
		{ 
			m_padObject.GetComponent<PadControl>().HUDRightButtonPressed( false ); 
		}
	}
}
