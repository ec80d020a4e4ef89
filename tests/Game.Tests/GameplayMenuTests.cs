/*
 * These tests cover the gameplay menus: pausing and resuming, the settings dots, continue and
 * restart after a level, ads and the ad-removal purchase, the end of the campaign, every way back
 * to the main menu, and the reports sent to the sign-in service. A first argument of 0 to Play
 * runs the campaign from the saved m_levelToLoad, while other values name a single-play level.
 * FinishLevel throws the ball and clears the board, so the results screen is up before its buttons
 * are tapped.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class GameplayMenuTests : HostTest
{
	/// <summary>Launches and destroys every block of the level being played, then lets the results fade in.</summary>
	void FinishLevel(float p_wait = 4)
	{
		Run("touch 240 200 2");
		DestroyAllBlocks(p_wait);
	}

	static AudioSource Music { get { return Find("musicTrack1").GetComponent<AudioSource>(); } }

	[Theory]
	[InlineData("tap hudPauseButton")]
	[InlineData("key Escape")]
	[InlineData("focus off")]
	public void PausingStopsTimeAndResumingGoesOn(string p_pause)
	{
		Play(2);
		// Each way of pausing is followed by focus coming back, which must not resume the game:
		// time stays at 0 and the music stays lowered to 0.3.
		Run(p_pause, "focus on");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("2, blocks left: 5, paused", Shown("level"));
		Assert.Equal("Paused", Shown("text pauseLabel"));
		Assert.True(Playing("pauseOnSound"));
		Assert.Equal(0.3f, Music.volume, 3);
		// Tapping the pause button again while paused leaves time stopped. Only the resume button
		// restarts it.
		Run("tap hudPauseButton");
		Assert.Equal(0, Time.timeScale);
		Run("tap pauseResumeButton", "wait 0.5");
		Assert.Equal(1, Time.timeScale);
		Assert.Null(Shown("text pauseLabel"));
		Assert.True(Playing("pauseOffSound"));
		Assert.Equal(1f, Music.volume, 3);
	}

	[Fact]
	public void TheSettingsDotsWorkWhilePausedAndTheSensitivityChangesTheDrag()
	{
		Play(2);
		// The dots are tapped while paused. Quality dot 1 saves 1 in the prefs but sets engine
		// quality level 0, so the saved value is one above the engine's level.
		Run("tap hudPauseButton", "tap ingameQualitySliderDot1", "tap mouseSensitivitySliderDot4", "wait 1");
		Assert.Equal(1, PlayerPrefs.GetInt("s_qualitySettings"));
		Assert.Equal(0, QualitySettings.currentLevel);
		Assert.Equal(Color.white, Find("ingameQualitySliderDot1").renderer.material.color);
		Assert.Equal(Color.grey, Find("ingameQualitySliderDot2").renderer.material.color);
		Assert.Equal(4, PlayerPrefs.GetInt("s_sensitivitySettings"));
		Run("tap pauseResumeButton", "swipe 100 200 150 200");
		// With sensitivity 4, the 50-pixel swipe after resuming ends with the pad at x = 2.
		Assert.Equal(2f, Find("Pad").transform.position.x, 3);
	}

	[Theory]
	[InlineData(0, 5, 0, "GAMEPLAY_SUBSTATE_MAIN_GAMEPLAY", 6)]
	[InlineData(2, 5, 0, "GAMEPLAY_SUBSTATE_MAIN_GAMEPLAY", 3)]
	[InlineData(5, 3, 0, "GAMEPLAY_SUBSTATE_NEXT_LEVEL_NOT_AVAILABLE", 6)]
	[InlineData(5, 3, 1, "GAMEPLAY_SUBSTATE_MAIN_GAMEPLAY", 6)]
	public void ContinueGoesOnByTheModeAndTheProgress(int p_single, int p_progress, int p_finished, string p_substate, int p_level)
	{
		// Play's first argument is the single-play level, and 0 means the campaign from
		// m_levelToLoad 5. For example, single level 5 with progress 3 and the campaign not
		// finished stops at the next-level-not-available state, while the same level with the
		// campaign finished goes on into level 6.
		Play(p_single, () => { PlayerPrefs.SetInt("m_levelToLoad", 5); PlayerPrefs.SetInt("campaingProgress", p_progress); PlayerPrefs.SetInt("campaingFinished", p_finished); });
		FinishLevel(0.5f);
		// A Continue tap 1 s after the results appear leaves the state at level finished. Only the
		// tap after a further 3.5 s moves on.
		Run("tap buttonContinue", "wait 1");
		Assert.Equal("GAMEPLAY_SUBSTATE_LEVEL_FINISHED", Shown("substate"));
		Run("wait 3.5", "tap buttonContinue", "wait 4");
		Assert.Equal(p_substate, Shown("substate"));
		Assert.Equal(p_level, GameplayManagerScript.mInstance.GetCurrentLevel());
	}

	[Theory]
	[InlineData(1, 0, false, "")]
	[InlineData(3, 1, false, "")]
	[InlineData(3, 0, false, "UnityAds: no video ready,AdMobAds: interstitial shown")]
	[InlineData(3, 0, true, "UnityAds: video shown")]
	public void ContinueShowsAnAdFromTheThirdLevelOnUnlessAdsAreDisabled(int p_level, int p_adsDisabled, bool p_videoReady, string p_shown)
	{
		// Ads start from the third level. With the ads-disabled pref set none are shown, and when
		// no video is ready the interstitial is shown instead.
		Play(p_level, () => { PlayerPrefs.SetInt("adsDisabled", p_adsDisabled); PlayerPrefs.SetInt("campaingFinished", 1); });
		Find("Ads").GetComponent<UnityAds>().m_videoReady = p_videoReady;
		FinishLevel();
		Run("tap buttonContinue");
		// The log lines of the two ad components are kept, their 5-character "log: " prefix is
		// dropped, and they are joined by commas in order. No ad lines gives "".
		string shown = string.Join(",", Log.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("log: UnityAds") || l.StartsWith("log: AdMobAds")).Select(l => l.Substring(5)));
		Assert.Equal(p_shown, shown);
	}

	[Fact]
	public void DisablingAdsAsksTheStoreAndOnlyAPaidPurchaseSavesIt()
	{
		// The first purchase is refused as unpaid and the pref stays 0. Only after
		// PayNextPurchaseInTest does the same tap save 1.
		Play(2);
		FinishLevel();
		Run("tap disableAds");
		Assert.Contains("billing: purchase com.melvifen.greycubes.disableads x1 failed: unpaid", Log);
		Assert.Equal(0, PlayerPrefs.GetInt("adsDisabled"));
		StoreKitBinding.PayNextPurchaseInTest();
		Run("tap disableAds");
		Assert.Equal(1, PlayerPrefs.GetInt("adsDisabled"));
	}

	[Fact]
	public void FinishingTheLastCampaignLevelResetsTheCampaignAndShowsTheGameFinishedPopup()
	{
		// Finishing campaign level 60 sends the saved level back to 1, clears the 5000 points and
		// marks the campaign finished. The popup offers no restart, and Escape returns to the
		// loading scene.
		Play(0, () => { PlayerPrefs.SetInt("m_levelToLoad", 60); PlayerPrefs.SetInt("m_points", 5000); });
		FinishLevel();
		Run("tap buttonContinue", "wait 1");
		Assert.Equal("GAMEPLAY_SUBSTATE_GAME_FINISHED", Shown("substate"));
		Assert.Equal("Game finished", Shown("text infoPopup_text"));
		Assert.Equal(1, PlayerPrefs.GetInt("m_levelToLoad"));
		Assert.Equal(0, PlayerPrefs.GetInt("m_points"));
		Assert.Equal(1, PlayerPrefs.GetInt("campaingFinished"));
		Assert.DoesNotContain("GameFinishedPopup_restartButton", Shown("buttons"));
		Run("key Escape", "wait 1.5");
		Assert.Equal(Scenes.Loading, Engine.LoadedScene);
	}

	[Fact]
	public void ACampaignSavedPastTheLastLevelPlaysOnTheLastLevelsLayout()
	{
		// Level 61 is beyond the last level, yet it plays with 13 blocks while the readout keeps
		// the number 61.
		Play(0, () => PlayerPrefs.SetInt("m_levelToLoad", 61));
		Assert.Equal("GAMEPLAY_SUBSTATE_MAIN_GAMEPLAY", Shown("substate"));
		Assert.Equal("61, blocks left: 13", Shown("level"));
		Assert.DoesNotContain("Exception", Log);
	}

	[Fact]
	public void NextLevelNotAvailableContinuesTheCampaignThere()
	{
		// Continuing from the popup turns single play of level 5 into campaign level 6. The
		// single-play key is deleted, so GetInt returns the default -1, the progress rises from 3
		// to 6, and the 2 saved lives carry over.
		Play(5, () => { PlayerPrefs.SetInt("campaingProgress", 3); PlayerPrefs.SetInt("m_lives", 2); });
		FinishLevel();
		Run("tap buttonContinue", "wait 1", "tap NextLevelNotAvailablePopup_continueButton", "wait 4");
		Assert.Equal("GAMEPLAY_SUBSTATE_MAIN_GAMEPLAY", Shown("substate"));
		Assert.Equal(6, GameplayManagerScript.mInstance.GetCurrentLevel());
		Assert.True(GameplayManagerScript.mInstance.IsCampaing());
		Assert.Equal(-1, PlayerPrefs.GetInt("singlePlayLevelToLoad", -1));
		Assert.Equal(6, PlayerPrefs.GetInt("campaingProgress"));
		Assert.Equal("2", Shown("text hudLivesLabel"));
	}

	[Theory]
	[InlineData(2, 5, "buttonMenu")]
	[InlineData(0, 5, "GameOverPopup_menuButton")]
	[InlineData(5, 3, "NextLevelNotAvailablePopup_menuButton")]
	[InlineData(60, 60, "GameFinishedPopup_menuButton")]
	[InlineData(2, 5, "pauseMenuButton")]
	public void EachWayBackReachesTheMainMenuWithoutItsIntro(int p_level, int p_progress, string p_button)
	{
		// This starts from the menu scene. A p_level of 0 means the game-over route: campaign
		// level 1 with a single life. Level 5 is reached through the level-select button, and the
		// other levels through the play button.
		Start(Scenes.Menu, () => { PlayerPrefs.SetInt("m_levelToLoad", p_level == 0 ? 1 : p_level); PlayerPrefs.SetInt("campaingProgress", p_progress); PlayerPrefs.SetInt("m_lives", p_level == 0 ? 1 : 5); });
		Run("wait 8.5", p_level == 5 ? "tap mainMenuLevelSelectButton" : "wait 0", "wait 1", p_level == 5 ? "tap levelMenuButtonA5" : "tap mainMenuPlayButton", "wait 9");
		if (p_button == "pauseMenuButton") Run("tap hudPauseButton");
		else if (p_level == 0) Run("touch 240 700", "touch 240 200 2", "touch 240 200 2", "wait 6");
		else
		{
			FinishLevel();
			// The results screen's own menu button is tapped directly. The other popups only
			// appear after Continue.
			if (p_button != "buttonMenu") Run("tap buttonContinue", "wait 1");
		}
		Run("tap " + p_button, "wait 4");
		Assert.Equal(Scenes.Menu, Engine.LoadedScene);
		Assert.Equal("MENU_SUBSTATE_MAIN_MENU", Shown("substate"));
	}

	[Fact]
	public void TheLevelsAchievementsAndThePlayTimeReachTheSignInService()
	{
		Play(0, () => { PlayerPrefs.SetInt("m_levelToLoad", 3); PlayerPrefs.SetInt("campaingProgress", 3); });
		FieldInfo playTime = typeof(GameplayManagerScript).GetField("m_gameplayTime", BindingFlags.Instance | BindingFlags.NonPublic);
		// The private play time is set to 299 s, so the next 2 s pass the 5-minute mark and set
		// its reported flag. The following 29 s with one block left report the last-block
		// achievement.
		playTime.SetValue(GameplayManagerScript.mInstance, 299f);
		Run("touch 240 200 2", "collide Ball Block1", "collide Ball Block2", "wait 2");
		Assert.Equal(1, PlayerPrefs.GetInt("m_playMoreThan5MinsReported"));
		Run("wait 29");
		Assert.Contains("ACHIEVEMENT_ID_LAST_BLOCK_30_SECONDS", Log);
		Assert.Equal(1, PlayerPrefs.GetInt("m_playingWithLastBlockOnBoardReported"));
		// The play time is reset to 150 s before the final block, and the increments checked below
		// are those reported for 150 s, with no fast-level achievement.
		playTime.SetValue(GameplayManagerScript.mInstance, 150f);
		Run("collide Ball Block3", "wait 1");
		foreach (string reported in new[] { "unlockAchievement(ACHIEVEMENT_ID_NO_BONUS", "unlockAchievement(ACHIEVEMENT_ID_NO_MAGNET", "(ACHIEVEMENT_ID_CAMPAIGN_PROGRESS, 1)",
			"(ACHIEVEMENT_ID_PLAY_5_MINUTES, 50)", "(ACHIEVEMENT_ID_PLAY_60_MINUTES, 4)", "(ACHIEVEMENT_ID_BLOCKS_1000, 0)" })
			Assert.Contains(reported, Log);
		Assert.DoesNotContain("ACHIEVEMENT_ID_FAST_LEVEL", Log);
	}
}
