/*
 * Handles the buttons on the after-level screen. Each handler does nothing until the screen's
 * fade-in animation has finished, then asks the gameplay substate manager to move on. Continue
 * shows an ad first, then picks the next substate from the campaign mode, the current level number
 * and the saved progress. Restart and main menu switch directly, and the ad-removal button starts
 * a store purchase.
 */
using UnityEngine;

using P31RestKit;

public class AfterLevelStateControlScript : MonoBehaviour {

	private GameObject m_camerasIngameGroup;
	
	private GameObject m_releaseBallLabel;
	
	// Use this for initialization
	void Start () {
		m_camerasIngameGroup = ApplicationControlScript.mInstance.m_camerasIngameGroup;
		m_releaseBallLabel = ApplicationControlScript.mInstance.m_releaseBallLabel;
	}
	 
	public void OnContinueButtonRelease()
	{

		// The same fade-in guard appears in every handler, so a press during the animation is
		// ignored.
		if( this.gameObject.GetComponent<AfterLevelItemsAnims>().FadeInCompleted() )
		{
            GameplayManagerScript.mInstance.ShowAd();

			if (GameplayManagerScript.mInstance.IsCampaing())
			{
				// A level number one past the last level means the final campaign level was just
				// cleared. For example, with s_levelsCount 20, current level 21 resets the game
				// and shows the finished state.
				if (GameplayManagerScript.mInstance.GetCurrentLevel() == LevelControl.s_levelsCount + 1)
				{
					GameplayManagerScript.mInstance.ResetAfterGameFinished();
	                GameplaySubstatesManager.mInstance.SwitchGameplaySubstate(GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_GAME_FINISHED, false, false);
				}
				else
				{
	           		GameplaySubstatesManager.mInstance.SwitchGameplaySubstate(GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_LEVEL_INIT, false, false);
				}
			}
			else
			{
				// Outside the campaign, a nonzero saved "campaingFinished" value lets any level
				// start. Otherwise, a level beyond the campaign progress is blocked.
				if (PlayerPrefs.GetInt("campaingFinished") != 0)
				{
	            	GameplaySubstatesManager.mInstance.SwitchGameplaySubstate(GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_LEVEL_INIT, false, false);
				}
	            else if( GameplayManagerScript.mInstance.GetCurrentLevel () > GameplayManagerScript.mInstance.GetCampaingProgress())
	            {
	                GameplaySubstatesManager.mInstance.SwitchGameplaySubstate(GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_NEXT_LEVEL_NOT_AVAILABLE, false, false);
	            }
	            else
	            {
	            	GameplaySubstatesManager.mInstance.SwitchGameplaySubstate(GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_LEVEL_INIT, false, false);
	        	}
			}
		}
	}


	public void OnRestartButtonRelease()
	{
		
		if( this.gameObject.GetComponent<AfterLevelItemsAnims>().FadeInCompleted() )
		{

       		// This is the only handler that passes true for both flags of SwitchGameplaySubstate.
       		GameplaySubstatesManager.mInstance.SwitchGameplaySubstate(GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_LEVEL_INIT, true, true);
		}
	}

	public void OnMainMenuButtonRelease()
	{
	
		if( this.gameObject.GetComponent<AfterLevelItemsAnims>().FadeInCompleted() )
		{
            GameplaySubstatesManager.mInstance.SwitchGameplaySubstate(GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_SWITCH_TO_MAIN_MENU, false, false);
		}
	}

    public void OnDisableIapButtonRelease()
    {
        // The button works only while the saved "adsDisabled" value is zero. A purchase with
        // quantity 1 is requested only if StoreKitHandler reports that purchasing is possible.
        if ((this.gameObject.GetComponent<AfterLevelItemsAnims>().FadeInCompleted()) && (PlayerPrefs.GetInt("adsDisabled") == 0))
        {
            Debug.Log("OnDisableIapButtonRelease");
            if (StoreKitHandler.IsPurchasePossible())
                StoreKitHandler.PurchaseProduct("com.melvifen.greycubes.disableads", 1);
        }
    }


}
