/*
 * Exercises the newer menu scene through the host: startup sound, orientation layout, intro and
 * camera zoom, level-select paging, locks and scores, loading the game, the credits and options
 * sub-menus, audio toggles, the hold-to-reset, the shop, the sign-in buttons and quitting. Most
 * tests use MainMenu, which clears MenuV2ControlScript.s_firstInit so the main menu is up after
 * one second. Tests about the intro set that flag to true themselves. Each test's PlayerPrefs are
 * set in the callback given to Start. Results are read from the Shown lines, PlayerPrefs, the
 * output log and object state.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MenuTests : HostTest
{
	/// <summary>The main menu as it is when the player comes back from a game (the intro already shown this run).</summary>
	GameHost MainMenu(Action p_prefs = null)
	{
		// HostTest puts statics back to their starting values in its constructor, so this flag
		// must be set inside the test and before Start.
		MenuV2ControlScript.s_firstInit = false;
		Start(Scenes.Menu, p_prefs).Wait(1);
		return m_host;
	}


	[Theory]
	[InlineData(1, true)]
	[InlineData(0, false)]
	public void StartupSoundPlaysOncePerRunWhenSoundsAreOn(int p_sounds, bool p_played)
	{
		// PlaySoundOnAwake has its own private s_firstInit. Setting it to true through reflection
		// makes this boot the run's first.
		typeof(PlaySoundOnAwake).GetField("s_firstInit", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
		Start(Scenes.Boot, () => PlayerPrefs.SetInt("s_soundsEnabled", p_sounds)).Wait(3.5f);
		Assert.Equal(Scenes.Menu, Engine.LoadedScene);
		Assert.Equal(p_played, Playing("StartupSound"));

		// A second menu load in the same run stays silent even with sounds on, since the sound
		// plays once per run.
		PlayerPrefs.SetInt("s_soundsEnabled", 1);
		Engine.LoadScene(Scenes.Menu);
		Assert.False(Playing("StartupSound"));
	}

	[Theory]
	[InlineData(480, 800, -20f, 0f)]
	[InlineData(800, 480, 0f, 0.5f)]
	public void StandaloneWidgetsFollowTheOrientation(int p_width, int p_height, float p_anchorY, float p_logoShift)
	{
		Screen.width = p_width;
		Screen.height = p_height;
		MainMenu();

		// Portrait keeps the anchor 20 pixels down with the logo at y 3. Landscape drops the
		// offset and raises the logo by 0.5.
		Assert.Equal(p_anchorY, Find("UIAnchor").GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.y);
		Assert.Equal(3 + p_logoShift, Find("mainMenuLogo").transform.localPosition.y, 3);
		// In both orientations the standalone hint is hidden and the exit button is active and
		// clickable.
		Assert.False(Find("StandaloneHintLabel").activeSelf);
		Assert.True(Find("ExitButton").activeSelf);
		Assert.True(Find("ExitButton").collider.enabled);
	}

	[Fact]
	public void IntroShowsOnceAndTheZoomFollowsTheScreen()
	{
		MenuV2ControlScript.s_firstInit = true;
		Start(Scenes.Menu).Wait(1);
		Assert.Equal("MENU_SUBSTATE_INTRO", Shown("substate"));
		Run("wait 3.5");
		Assert.Equal("MENU_SUBSTATE_MAIN_MENU", Shown("substate"));
		Assert.Contains("mainMenuPlayButton", Shown("buttons"));

		tk2dCamera camera = Camera.main.GetComponent<tk2dCamera>();
		// Zoom depends on orientation and sub-menu: 1 for the landscape main menu, 0.8 for
		// landscape level select and 1.35 for portrait level select.
		Run("screen 800 480", "wait 0.5");
		Assert.Equal(1f, camera.ZoomFactor);
		Run("tap mainMenuLevelSelectButton", "wait 1");
		Assert.Equal(0.8f, camera.ZoomFactor);
		Run("screen 480 800", "wait 0.5");
		Assert.Equal(1.35f, camera.ZoomFactor);

		// With the intro already shown this run, a reload goes straight to the main menu. Two
		// frames later it shows, with the intro container off and a portrait zoom of 1.5.
		Engine.LoadScene(Scenes.Menu);
		m_host.Frame();
		m_host.Frame();
		Assert.Equal("MENU_SUBSTATE_MAIN_MENU", Shown("substate"));
		Assert.False(Find("introMenuContainer").activeSelf);
		Assert.Equal(1.5f, Camera.main.GetComponent<tk2dCamera>().ZoomFactor);
	}

	[Fact]
	public void LevelCountComesFromTheLevelOrderFile()
	{
		MenuV2ControlScript.s_firstInit = false;
		Start(Scenes.Menu);
		// The level-order asset is swapped before any wait, so the menu reads 55 levels from it.
		Find("MenuControl").GetComponent<MenuV2ControlScript>().m_levelOrderXMLFile = new TextAsset("<levels><numberOfLevels>55</numberOfLevels></levels>");
		Run("wait 1", "tap mainMenuLevelSelectButton", "wait 1", "tap levelMenuPageDot6Button", "wait 1");

		// Each page has ten buttons, A1 to A5 and B1 to B5, so page 6 starts at level 51. Level 55
		// lands on A5, and the B row is empty.
		Assert.Contains("levelMenuButtonA5 (55", Shown("buttons"));
		Assert.DoesNotContain("levelMenuButtonB1", Shown("buttons"));
	}

	[Fact]
	public void PlayLoadsTheGameThroughTheLoadingScreenWithTheLoadSound()
	{
		// Both prefs are set first, so the test can show that Play clears singlePlayLevelToLoad
		// and loadingMainMenuScene and sets loadingGameplayScene.
		MainMenu(() => { PlayerPrefs.SetInt("singlePlayLevelToLoad", 7); PlayerPrefs.SetInt("loadingMainMenuScene", 1); });
		Run("tap mainMenuPlayButton");
		Assert.Equal(-1, PlayerPrefs.GetInt("singlePlayLevelToLoad", -1));
		Assert.Equal(1, PlayerPrefs.GetInt("loadingGameplayScene"));
		Assert.True(Playing("SFX not destroyable"));

		Run("wait 0.6");
		Assert.Equal(Scenes.Loading, Engine.LoadedScene);
		// The load sound keeps playing across the switch to the loading scene.
		Assert.True(Playing("SFX not destroyable"));
		Run("wait 2");
		Assert.Equal(Scenes.Gameplay, Engine.LoadedScene);
		Assert.Equal(-1, PlayerPrefs.GetInt("loadingMainMenuScene", -1));
	}

	[Fact]
	public void LevelSelectPagesShowNumbersLocksAndScores()
	{
		MainMenu(() => { PlayerPrefs.SetInt("m_levelToLoad", 12); PlayerPrefs.SetInt("LevelHighScore11", 1234); });
		Run("tap mainMenuLevelSelectButton", "wait 1");
		// A label is the level number in two digits, then "locked" when the level is past
		// progress, then the high score padded to six digits.
		Assert.Contains("levelMenuButtonA1 (01 HS:000000)", Shown("buttons"));

		Run("tap levelMenuPageDot2Button", "wait 1");
		Assert.Contains("levelMenuButtonA1 (11 HS:001234)", Shown("buttons"));
		Assert.Contains("levelMenuButtonA2 (12 HS:000000)", Shown("buttons"));
		// Level 13 is past the saved progress of 12, so it shows locked.
		Assert.Contains("levelMenuButtonA3 (13 locked HS:000000)", Shown("buttons"));
		// The current page's dot is white and the other dots are gray.
		Assert.Equal(Color.white, Find("levelMenuPageDot2Button").GetComponent<tk2dSprite>().color);
		Assert.Equal(Color.gray, Find("levelMenuPageDot1Button").GetComponent<tk2dSprite>().color);

		Run("swipe 400 400 100 400", "wait 1");
		Assert.Contains("levelMenuButtonA1 (21 locked", Shown("buttons"));
		Run("swipe 100 400 400 400", "wait 1");
		Assert.Contains("levelMenuButtonA1 (11", Shown("buttons"));

		// Tapping a locked level stores nothing. An unlocked level stores its number for gameplay
		// and leads to the loading scene after 0.6 seconds.
		Run("tap levelMenuButtonA3", "wait 1");
		Assert.Equal(-1, PlayerPrefs.GetInt("singlePlayLevelToLoad", -1));
		Run("tap levelMenuButtonA1");
		Assert.Equal(11, PlayerPrefs.GetInt("singlePlayLevelToLoad"));
		Run("wait 0.6");
		Assert.Equal(Scenes.Loading, Engine.LoadedScene);
	}

	[Fact]
	public void ALevelSelectSwipeTurnsThePageAtAnyFrameRateButADriftingTapDoesNot()
	{
		MainMenu();
		Run("tap mainMenuLevelSelectButton", "wait 1");
		// At 200 frames a second most frames have no physics step.
		foreach (Touch touch in new[] { new Touch(0, new Vector2(400, 400), TouchPhase.Began, 1),
			new Touch(0, new Vector2(100, 400), new Vector2(-300, 0), TouchPhase.Moved, 1), new Touch(0, new Vector2(100, 400), TouchPhase.Ended, 1) })
		{
			// The swipe's began, moved and ended phases each run in their own 1/200-second frame.
			Input.SetTouches(touch);
			Engine.Frame(1 / 200f);
		}
		// Empty touches, so the following waits see no finger down.
		Input.SetTouches();
		Run("wait 1");
		Assert.Contains("levelMenuButtonA1 (11", Shown("buttons"));

		// After the swipe the list is on page 2. A 2-pixel drift then counts as a tap, not a
		// swipe, so the page stays.
		Run("swipe 240 100 238 100", "wait 1");
		Assert.Contains("levelMenuButtonA1 (11", Shown("buttons"));
	}

	[Theory]
	[InlineData(0, 1, "levelMenuButtonA2 (02 locked")]
	[InlineData(0, 5, "levelMenuButtonA5 (05 HS")]
	[InlineData(1, 1, "levelMenuButtonB5 (10 HS")]
	public void UnlockLimitFollowsProgressUnlessTheCampaignIsFinished(int p_finished, int p_progress, string p_expected)
	{
		// With the campaign finished, progress 1 still opens level 10 on B5. Without it, progress
		// 1 locks level 2 and progress 5 opens level 5.
		MainMenu(() => { PlayerPrefs.SetInt("campaingFinished", p_finished); PlayerPrefs.SetInt("m_levelToLoad", p_progress); });
		Run("tap mainMenuLevelSelectButton", "wait 1");
		Assert.Contains(p_expected, Shown("buttons"));
		Assert.Contains("levelMenuButtonA1 (01 HS", Shown("buttons"));

		// Escape goes back from level select to the main menu.
		Run("key Escape", "wait 1");
		Assert.Equal("MENU_SUBSTATE_MAIN_MENU", Shown("substate"));
	}

	[Fact]
	public void MoreCreditsAndOptionsOpenAndGoBack()
	{
		MenuV2ControlScript.s_firstInit = true;
		Start(Scenes.Menu).Wait(1);
		// The studio logo tap opens the studio site as well, which is why that link is counted
		// twice below. The 3.5-second wait brings the main menu.
		Run("tap StudioLogoButton", "wait 3.5", "tap mainMenuMoreButton", "wait 1", "tap moreMenuAboutButton", "wait 1");
		Assert.Equal("MENU_SUBSTATE_CREDITS_MENU", Shown("substate"));
		Run("tap PrivacyButton", "tap TermsButton", "tap StudioLinkButton", "tap PublisherLinkButton");
		Assert.Contains("open URL: http://static.publisher.example/legal/Privacy_Policy.pdf", Log);
		Assert.Contains("open URL: http://static.publisher.example/legal/Terms_of_Use.pdf", Log);
		Assert.Contains("open URL: http://www.publisher.example", Log);
		Assert.Equal(2, Count("open URL: http://www.studio.example"));

		Run("tap CreditsBackButton", "wait 1");
		Assert.Equal("MENU_SUBSTATE_MORE_MENU", Shown("substate"));
		Run("tap moreMenuOptionsButton", "wait 1");
		Assert.Equal("MENU_SUBSTATE_OPTIONS_MENU", Shown("substate"));
		// Escape from options, and from credits, each goes back to the more menu.
		Run("key Escape", "wait 1", "tap moreMenuAboutButton", "wait 1", "key Escape", "wait 1");
		Assert.Equal("MENU_SUBSTATE_MORE_MENU", Shown("substate"));
		Run("tap moreMenuBackButton", "wait 1");
		Assert.Equal("MENU_SUBSTATE_MAIN_MENU", Shown("substate"));
	}

	[Fact]
	public void MusicAndSoundTogglesAreSavedTintedAndIgnoredDuringAScreenChange()
	{
		MainMenu();
		Run("tap mainMenuMoreButton", "wait 1", "tap moreMenuOptionsButton", "wait 1");
		Assert.True(Playing("Music"));

		// The music toggle saves 0 or 1, stops or restarts the music, and tints the button grey
		// while off.
		Run("tap optionsMenuMusicButton", "wait 0.5");
		Assert.Equal(0, PlayerPrefs.GetInt("s_musicEnabled"));
		Assert.False(Playing("Music"));
		Assert.Equal(Color.grey, Find("optionsMenuMusicButton").renderer.material.color);
		Run("tap optionsMenuMusicButton", "wait 0.5");
		Assert.Equal(1, PlayerPrefs.GetInt("s_musicEnabled"));
		Assert.True(Playing("Music"));
		Assert.Equal(Color.white, Find("optionsMenuMusicButton").renderer.material.color);

		// The sounds toggle sets both the static flag and the saved pref.
		Run("tap optionsMenuSoundsButton", "wait 0.5");
		Assert.False(ApplicationInitialSetup.s_soundsEnabled);
		Assert.Equal(0, PlayerPrefs.GetInt("s_soundsEnabled"));

		// Once back is tapped the menu is changing screens. A direct call to the sounds handler
		// during that change must leave sounds off.
		Run("tap optionsMenuBackButton");
		Find("MenuControl").GetComponent<MenuV2ControlScript>().OptionsMenu_SoundsButtonPressed();
		Assert.False(ApplicationInitialSetup.s_soundsEnabled);
	}

	[Theory]
	[InlineData(new[] { "down optionsMenuResetSubmenu_yesButton", "wait 3.2", "up optionsMenuResetSubmenu_yesButton" }, true)]
	[InlineData(new[] { "down optionsMenuResetSubmenu_yesButton", "wait 2", "up optionsMenuResetSubmenu_yesButton", "down optionsMenuResetSubmenu_yesButton", "wait 2", "up optionsMenuResetSubmenu_yesButton" }, false)]
	[InlineData(new[] { "down optionsMenuResetSubmenu_yesButton", "wait 2", "focus off", "focus on", "wait 2" }, false)]
	public void HoldingYesForThreeSecondsResetsProgressButKeepsPurchases(string[] p_hold, bool p_reset)
	{
		// Progress (level, high score, no-glue state) is mixed with purchases (coins, big paddle,
		// ads). A reset must clear only the progress group.
		MainMenu(() =>
		{
			PlayerPrefs.SetInt("m_levelToLoad", 9);
			PlayerPrefs.SetInt("LevelHighScore3", 500);
			PlayerPrefs.SetInt("m_currentCoins", 300);
			PlayerPrefs.SetInt("m_bigPaddlePurchased", 1);
			PlayerPrefs.SetInt("m_noGlueActive", 0);
			PlayerPrefs.SetInt("adsDisabled", 1);
		});
		Run("tap mainMenuMoreButton", "wait 1", "tap moreMenuOptionsButton", "wait 1", "tap optionsMenuResetButton", "wait 0.5");
		// The reset submenu lists only its yes and back buttons.
		Assert.Equal("optionsMenuResetSubmenu_yesButton, optionsMenuResetSubmenu_BackButton", Shown("buttons"));

		// Case one holds yes for 3.2 seconds. Case two lets go after 2 seconds and starts over, so
		// no single hold reaches three. Case three loses focus after 2 seconds.
		Run(p_hold);
		Run("wait 0.5");

		Assert.Equal(p_reset ? 0 : 9, PlayerPrefs.GetInt("m_levelToLoad"));
		Assert.Equal(p_reset ? 0 : 500, PlayerPrefs.GetInt("LevelHighScore3"));
		// A reset deletes m_noGlueActive, so the -1 default comes back.
		Assert.Equal(p_reset ? -1 : 0, PlayerPrefs.GetInt("m_noGlueActive", -1));
		Assert.Equal(300, PlayerPrefs.GetInt("m_currentCoins"));
		Assert.Equal(1, PlayerPrefs.GetInt("m_bigPaddlePurchased"));
		Assert.Equal(1, PlayerPrefs.GetInt("adsDisabled"));
		// After a reset the menu is back at options, where the reset button is listed.
		Assert.Equal(p_reset, Shown("buttons").Contains("optionsMenuResetButton"));

		if (!p_reset)
		{
			// Without a reset, Escape leaves the submenu for the options menu.
			Run("key Escape", "wait 0.5");
			Assert.Contains("optionsMenuResetButton", Shown("buttons"));
			Assert.Equal("MENU_SUBSTATE_OPTIONS_MENU", Shown("substate"));
		}
	}

	[Fact]
	public void ShopShowsCoinsAndEachFeatureAsSaved()
	{
		// Features stand as saved. A purchased one shows no price and either its enabled or its
		// disabled label, while feature 1 still shows its price.
		MainMenu(() =>
		{
			PlayerPrefs.SetInt("m_currentCoins", 250);
			PlayerPrefs.SetInt("m_noGluePurchased", 1);
			PlayerPrefs.SetInt("m_noGlueActive", 1);
			PlayerPrefs.SetInt("m_bigPaddlePurchased", 1);
		});
		Run("tap mainMenuShopButton", "wait 1");

		Assert.Equal("MENU_SUBSTATE_SHOP_MENU", Shown("substate"));
		// The label reads the saved coin count.
		Assert.Equal("coins: 250", Shown("text shopMenuCoinsDisplayLabel"));
		Assert.NotNull(Shown("text shopMenuFeat6enabledLabel"));
		Assert.Null(Shown("text shopMenuFeat6disabledLabel"));
		Assert.Null(Shown("text shopMenuFeat4enabledLabel"));
		Assert.NotNull(Shown("text shopMenuFeat4disabledLabel"));
		Assert.Null(Shown("text shopMenuFeat4priceLabel"));
		Assert.NotNull(Shown("text shopMenuFeat1priceLabel"));
	}

	[Fact]
	public void AchievementAndLeaderboardButtonsReachTheSignInService()
	{
		MainMenu();
		Run("tap mainMenuGameCenterButtonAndroid", "tap mainMenuGameCenter2Button");

		// The output log records the calls the two buttons make.
		Assert.Contains("PlayGameServices.showAchievements()", Log);
		Assert.Contains("PlayGameServices.showLeaderboard(YOUR_LEADERBOARD_ID, AllTime)", Log);
	}

	[Fact]
	public void ExitButtonQuits()
	{
		MainMenu();
		Run("tap ExitButton");
		Assert.True(m_host.Quit);
	}

	[Fact]
	public void BackKeyAsksToQuitOnceAndTheAnswerDecides()
	{
		MenuV2ControlScript.s_firstInit = true;
		Start(Scenes.Menu).Wait(1);
		// Two quick Escapes open the quit dialog only once.
		Run("key Escape", "key Escape");
		Assert.Equal(1, MobileNativeDialog.OpenCount);
		Assert.Contains("dialog: Quit / Are you sure? [yes|no]", Log);

		Run("dialog no");
		Assert.False(m_host.Quit);
		Run("wait 4", "key Escape");
		// Another Escape after the no answer leaves the count at 1, and a later yes still quits.
		Assert.Equal(1, MobileNativeDialog.OpenCount);
		Run("dialog yes");
		Assert.True(m_host.Quit);
	}

	[Fact]
	public void TouchEndingOffTheButtonSendsNothing()
	{
		MainMenu();
		Vector2 play = GameHost.ScreenPointOf("mainMenuMoreButton").Value;
		// The touch begins on the more button, which marks a UI button as clicked in this move. It
		// ends at 5, 5, far from the button, so the menu must stay on the main menu.
		Input.SetTouches(new Touch(0, play, TouchPhase.Began, 1));
		m_host.Frame();
		Assert.True(PadUIControl.mInstance.m_clickedUIButtonInThisMove);
		Input.SetTouches(new Touch(0, new Vector2(5, 5), TouchPhase.Ended, 1));
		m_host.Frame();
		Input.SetTouches();
		m_host.Wait(1);

		Assert.Equal("MENU_SUBSTATE_MAIN_MENU", Shown("substate"));
	}
}
