/*
 * Tests boot the game through a host harness and check startup behaviour: frame rate, saved sound
 * and quality choices, camera effects, the intro fade and scene change, localization, sign-in
 * attempts and the loading screen. Each test calls Start, optionally with a scene and a hook that
 * seeds PlayerPrefs before boot, then moves time on with Frame or Wait before asserting. Several
 * tests also set static state such as Application.systemLanguage or read ApplicationInitialSetup's
 * static flags.
 */
using UnityEngine;
using Xunit;

public class StartupTests : HostTest
{
	[Fact]
	public void FreshInstallStartsWithSoundOnAndQualityTwo()
	{
		Start().Frame();

		Assert.Equal(30, Application.targetFrameRate);
		Assert.True(ApplicationInitialSetup.s_soundsEnabled);
		Assert.True(ApplicationInitialSetup.s_musicEnabled);
		// With nothing saved, quality 2 is written back to PlayerPrefs and also becomes the Unity
		// level, with bloom off.
		Assert.Equal(2, PlayerPrefs.GetInt("s_qualitySettings"));
		Assert.Equal(2, QualitySettings.currentLevel);
		Assert.False(Camera.main.GetComponent<FastBloom>().enabled);
	}

	/// <summary>
	/// The same saved value is used for both sound and music; only 1 reads as on, while 0 and the
	/// out-of-range 7 both read as off.
	/// </summary>
	[Theory]
	[InlineData(0, false)]
	[InlineData(1, true)]
	[InlineData(7, false)]
	public void SavedSoundChoiceIsKept(int p_saved, bool p_on)
	{
		Start(Scenes.Boot, () => { PlayerPrefs.SetInt("s_soundsEnabled", p_saved); PlayerPrefs.SetInt("s_musicEnabled", p_saved); }).Frame();

		Assert.Equal(p_on, ApplicationInitialSetup.s_soundsEnabled);
		Assert.Equal(p_on, ApplicationInitialSetup.s_musicEnabled);
	}

	/// <summary>
	/// The saved choice and the Unity level differ: saved 1 gives level 0, saved 3 and 4 both give
	/// level 3, and of these rows only saved 4 turns on bloom and the overlay.
	/// </summary>
	[Theory]
	[InlineData(1, 0, false)]
	[InlineData(3, 3, false)]
	[InlineData(4, 3, true)]
	public void SavedQualityPicksUnityLevelAndEffects(int p_saved, int p_unityLevel, bool p_effects)
	{
		Start(Scenes.Boot, () => PlayerPrefs.SetInt("s_qualitySettings", p_saved)).Frame();

		Assert.Equal(p_unityLevel, QualitySettings.currentLevel);
		Assert.Equal(p_effects, Camera.main.GetComponent<FastBloom>().enabled);
		Assert.Equal(p_effects, Camera.main.GetComponent<ScreenOverlay>().enabled);
	}

	[Fact]
	public void InGameQualityChoiceSetsBloomThroughCameraSetup()
	{
		Start().Frame();
		ApplicationInitialSetup setup = Find("ApplicationSetup").GetComponent<ApplicationInitialSetup>();
		// The four dot fields get fresh objects before the quality handlers are called, so the
		// handlers run with every dot field set.
		setup.m_ingameQualitySliderDot1 = new GameObject("dot1");
		setup.m_ingameQualitySliderDot2 = new GameObject("dot2");
		setup.m_ingameQualitySliderDot3 = new GameObject("dot3");
		setup.m_ingameQualitySliderDot4 = new GameObject("dot4");

		setup.QualityLevel4Selected();
		Assert.True(Camera.main.GetComponent<FastBloom>().enabled);
		Assert.True(Camera.main.GetComponent<ScreenOverlay>().enabled);

		setup.QualityLevel1Selected();
		Assert.False(Camera.main.GetComponent<FastBloom>().enabled);
		// Choosing a level in game also saves it, here as 1.
		Assert.Equal(1, PlayerPrefs.GetInt("s_qualitySettings"));
	}

	[Fact]
	public void IntroLiftsTheFadeThenLoadsTheMenu()
	{
		GameHost host = Start();
		host.Frame();
		Assert.True(Find("InitialFade").activeSelf);
		// Times add up: the fade is gone by 0.2 s, the Boot scene is still loaded at 2.7 s, and
		// Menu is loaded by 3.7 s.
		host.Wait(0.2f);
		Assert.False(Find("InitialFade").activeSelf);

		host.Wait(2.5f);
		Assert.Equal(Scenes.Boot, Engine.LoadedScene);
		host.Wait(1f);
		Assert.Equal(Scenes.Menu, Engine.LoadedScene);
	}

	[Theory]
	[InlineData(SystemLanguage.French, "présente", false)]
	[InlineData(SystemLanguage.English, "presents", true)]
	[InlineData(SystemLanguage.Polish, "presents", true)]
	public void LabelsFollowTheDeviceLanguage(SystemLanguage p_language, string p_text, bool p_englishSpriteShown)
	{
		Application.systemLanguage = p_language;
		Start().Frame();

		Assert.Equal(p_text, Find("PresentsLabel").GetComponent<tk2dTextMesh>().text);
		// maxChars is twice the text length, so "présente" with 8 characters gives 16.
		Assert.Equal(p_text.Length * 2, Find("PresentsLabel").GetComponent<tk2dTextMesh>().maxChars);
		Assert.Equal(p_englishSpriteShown, Find("EnglishTitle").activeSelf);
		// A key with no entry comes back as the key itself.
		Assert.Equal("untranslated", LocalizationScript.Instance.GetLocalizedText("untranslated"));
	}

	[Fact]
	public void ASpriteKeptForEveryLanguageStaysInFrench()
	{
		Application.systemLanguage = SystemLanguage.French;
		Start();
		// The flag changes after Start but before the first Frame, so it is already set when that
		// frame runs.
		Find("EnglishTitle").GetComponent<LocalizeSprite>().m_disableOnOtherThanEnglish = false;
		m_host.Frame();
		Assert.True(Find("EnglishTitle").activeSelf);
	}

	[Fact]
	public void ATextWithoutATranslationStaysEnglish()
	{
		Application.systemLanguage = SystemLanguage.French;
		Engine.RegisterScene("MissingTranslation", () =>
		{
			// The second entry has no French text, so its label keeps the English word even though
			// the device language is French.
			new GameObject("Localization").AddComponent<LocalizationScript>().generalTextsXmlFile =
				new TextAsset("<texts><text><ENGLISH>Play</ENGLISH><FRENCH>Jouer</FRENCH></text><text><ENGLISH>Back</ENGLISH></text></texts>");
			GameObject label = new GameObject("Label");
			label.AddComponent<tk2dTextMesh>().text = "Back";
			label.AddComponent<LocalizeLabel>();
		});
		Engine.LoadScene("MissingTranslation");
		Assert.Equal("Back", Find("Label").GetComponent<tk2dTextMesh>().text);
		Assert.Equal("Jouer", LocalizationScript.Instance.GetLocalizedText("Play"));
	}

	[Fact]
	public void SignInIsTriedSilentlyOnceThenVisiblyAtMostThreeTimes()
	{
		Start().Frame();
		Assert.Equal(1, Count("attemptSilentAuthentication()"));

		// Five visible attempts are made, but only three authenticate calls are recorded, and the
		// user stays signed out.
		for (int i = 0; i < 5; i++) GameCenterScript.Instance.TryVisibleLogin();

		Assert.Equal(3, Count("PlayGameServices.authenticate()"));
		Assert.False(GameCenterScript.Instance.IsUserAuthenticated());
	}

	[Fact]
	public void LoadingScreenAnimatesDotsThenLoadsTheGame()
	{
		GameHost host = Start(Scenes.Loading, () => PlayerPrefs.SetInt("loadingGameplayScene", 1));
		host.Wait(0.5f);
		Color dot1 = Find("Dot1").renderer.material.color;
		// After 0.5 s the first dot's green channel is about 0.408, checked to 3 decimal places.
		Assert.Equal(0.407843137f, dot1.g, 3);
		// Once read, the gameplay flag is removed, so the lookup falls back to the default of -1.
		Assert.Equal(-1, PlayerPrefs.GetInt("loadingGameplayScene", -1));

		host.Wait(1.5f);
		Assert.Equal(Scenes.Gameplay, Engine.LoadedScene);
	}

	[Theory]
	[InlineData(true, true, Scenes.Menu)]
	[InlineData(true, false, Scenes.Menu)]
	[InlineData(false, false, Scenes.Loading)]
	public void LoadingScreenFlagsPickTheScene(bool p_menuFlag, bool p_gameFlag, string p_scene)
	{
		GameHost host = Start(Scenes.Loading, () =>
		{
			if (p_menuFlag) PlayerPrefs.SetInt("loadingMainMenuScene", 1);
			if (p_gameFlag) PlayerPrefs.SetInt("loadingGameplayScene", 1);
		});
		host.Frame();
		// The menu flag is always removed. The gameplay flag stays at 1 when both flags are set,
		// so the menu wins. With neither flag set, the Loading scene stays loaded after 3 s.
		Assert.Equal(-1, PlayerPrefs.GetInt("loadingMainMenuScene", -1));
		Assert.Equal(p_gameFlag ? 1 : -1, PlayerPrefs.GetInt("loadingGameplayScene", -1));

		host.Wait(3f);
		Assert.Equal(p_scene, Engine.LoadedScene);
	}
}
