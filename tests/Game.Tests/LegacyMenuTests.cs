/*
 * Checks the older menu scene: its start-up light fade into the main menu, moving between
 * sub-menus by tap and swipe, how taps are filtered, and the quality slider. Every test enters
 * through MainMenu, which waits out the start substate before anything is tapped.
 */
using UnityEngine;
using Xunit;

public class LegacyMenuTests : HostTest
{
	/// <summary>
	/// Starts the legacy menu and checks that at 1 second it is still in the start substate with
	/// the main light under 0.7. It then checks that 3.5 seconds later the main menu is up.
	/// </summary>
	GameHost MainMenu()
	{
		Start(Scenes.LegacyMenu).Wait(1);
		Assert.Equal("MENU_SUBSTATE_START", Shown("substate"));
		Assert.True(Find("MainLight").light.intensity < 0.7f);
		m_host.Wait(3.5f);
		Assert.Equal("MENU_SUBSTATE_MAIN_MENU", Shown("substate"));
		return m_host;
	}

	[Fact]
	public void TouchesMoveBetweenSubMenusAndContinueLoadsTheGame()
	{
		MainMenu();
		Run("tap playButton", "wait 1.5");
		Assert.Equal("MENU_SUBSTATE_PLAY_MENU", Shown("substate"));
		Run("tap levelSelectButton", "wait 1.5");
		Assert.Equal("MENU_SUBSTATE_LEVELSELECT_MENU", Shown("substate"));
		Assert.Contains("levelButton1", Shown("buttons"));

		// Two left swipes reach page 3. The page 2 icon is tinted 222/255 red, page 3's icon is
		// black, and level 1's button is gone from the list.
		Run("swipe 400 400 100 400", "wait 1", "swipe 400 400 100 400", "wait 1");
		Assert.Equal(222 / 255f, Find("levelSelectPage2Icon").renderer.material.color.r, 3);
		Assert.Equal(Color.black, Find("levelSelectPage3Icon").renderer.material.color);
		Assert.DoesNotContain("levelButton1", Shown("buttons"));

		Run("tap backFromLevelSelectMenuButton", "wait 1.5");
		Assert.Equal("MENU_SUBSTATE_PLAY_MENU", Shown("substate"));
		Run("tap continueButton", "wait 1.5");
		Assert.Equal(Scenes.Gameplay, Engine.LoadedScene);
	}

	[Fact]
	public void AQuickSecondTapIsIgnoredAndATapThatDriftsAPixelStillPresses()
	{
		MainMenu();
		Run("tap playButton", "wait 1.5", "tap levelSelectButton", "tap levelSelectButton", "wait 1.5");
		Assert.Equal("MENU_SUBSTATE_LEVELSELECT_MENU", Shown("substate"));
		// The cube turned a half turn once, not twice.
		Assert.Equal(0, Vector3.Distance(new Vector3(0, 180, 180), Find("mainMenuCubes").transform.eulerAngles), 2);

		// A 2-pixel drift across the back button must still count as a press.
		Vector2 back = GameHost.ScreenPointOf("backFromLevelSelectMenuButton").Value;
		Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "swipe {0} {1} {2} {1}", back.x, back.y, back.x + 2), "wait 1.5");
		Assert.Equal("MENU_SUBSTATE_PLAY_MENU", Shown("substate"));
	}

	[Fact]
	public void QualitySliderSetsTheQualityWithoutSavingIt()
	{
		MainMenu();
		Run("wait 1", "tap moreButton", "wait 1.5", "tap optionsButton", "wait 1.5");
		Assert.Equal("MENU_SUBSTATE_OPTIONS_MENU", Shown("substate"));

		Run("tap qualitySliderButton3", "wait 0.5");
		// Slider button 3 gives quality 2, and no PlayerPrefs key is written, so the -1 default
		// comes back.
		Assert.Equal(2, ApplicationInitialSetup.s_qualitySettings);
		Assert.Equal(-1, PlayerPrefs.GetInt("s_qualitySettings", -1));
		// Buttons up to the chosen one are tinted, and the one after it stays black.
		Assert.Equal(222 / 255f, Find("qualitySliderButton1").renderer.material.color.r, 3);
		Assert.Equal(222 / 255f, Find("qualitySliderButton3").renderer.material.color.r, 3);
		Assert.Equal(Color.black, Find("qualitySliderButton4").renderer.material.color);
	}
}
