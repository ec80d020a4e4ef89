// The two menu scenes. Their many plain fields are wired by name: each "container: child child ..." line
// makes the objects (buttons get a box collider) and fills the script's field of the same name.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Every object Node makes, keyed by its name. Later layout lines find their containers here,
	/// and the build methods look buttons up here by name. A repeated name keeps only the last
	/// object made.
	/// </summary>
	static readonly Dictionary<string, GameObject> s_made = new Dictionary<string, GameObject>();
	/// <summary>
	/// For each top container, the number of children placed on its grid so far. The next child
	/// takes this number as its slot, so the count carries over between Layout calls until
	/// StartLayout clears it.
	/// </summary>
	static readonly Dictionary<GameObject, int> s_slots = new Dictionary<GameObject, int>();

	/// <summary>
	/// Lines are read in order, and a container in a later line is nested only if an earlier line
	/// made it as a child. levelMenuDots is the twelfth child of levelMenuContainer, so its six
	/// dots continue that screen's grid at slots 12 to 17.
	/// </summary>
	static readonly string[] s_menuLayout =
	{
		"introMenuContainer: StudioLogoButton",
		"mainMenuContainer: mainMenuLogo mainMenuPlayButton mainMenuLevelSelectButton mainMenuMoreButton mainMenuGameCenterButton mainMenuGameCenterButtonAndroid mainMenuGameCenter2Button mainMenuShopButton ExitButton StandaloneHintLabel",
		"levelMenuContainer: levelMenuButtonA1 levelMenuButtonA2 levelMenuButtonA3 levelMenuButtonA4 levelMenuButtonA5 levelMenuButtonB1 levelMenuButtonB2 levelMenuButtonB3 levelMenuButtonB4 levelMenuButtonB5 levelMenuBackButton levelMenuDots",
		"levelMenuDots: levelMenuPageDot1Button levelMenuPageDot2Button levelMenuPageDot3Button levelMenuPageDot4Button levelMenuPageDot5Button levelMenuPageDot6Button",
		"moreMenuContainer: moreMenuLogo moreMenuOptionsButton moreMenuAboutButton moreMenuBackButton",
		"creditsMenuContainer: creditsMenuTexts creditsMenuButtons",
		"creditsMenuButtons: PrivacyButton TermsButton StudioLinkButton PublisherLinkButton CreditsBackButton",
		"optionsMenuContainer: optionsMenuTexts optionsMenuMusicButton optionsMenuSoundsButton optionsMenuResetButton optionsMenuBackButton optionsMenuResetSubmenu_question1Label optionsMenuResetSubmenu_question2Label optionsMenuResetSubmenu_yesButton optionsMenuResetSubmenu_BackButton",
		"shopMenuContainer: shopMenuItems shopMenuBackButton shopMenuCoinsDisplay",
		"shopMenuCoinsDisplay: shopMenuCoinsDisplayLabel",
		"shopMenuItems: shopMenuFeat1enabledLabel shopMenuFeat1disabledLabel shopMenuFeat1priceLabel shopMenuFeat2enabledLabel shopMenuFeat2disabledLabel shopMenuFeat2priceLabel shopMenuFeat3enabledLabel shopMenuFeat3disabledLabel shopMenuFeat3priceLabel shopMenuFeat4enabledLabel shopMenuFeat4disabledLabel shopMenuFeat4priceLabel shopMenuFeat5enabledLabel shopMenuFeat5disabledLabel shopMenuFeat5priceLabel shopMenuFeat6enabledLabel shopMenuFeat6disabledLabel shopMenuFeat6priceLabel",
	};

	/// <summary>Which message each menu button sends through PadUIControl: button, on release, while held, when lifted.</summary>
	static readonly string[][] s_menuButtons =
	{
		new[] { "StudioLogoButton", "RalratroLogoButtonPressed" },
		new[] { "mainMenuPlayButton", "MainMenu_PlayButtonPressed" },
		new[] { "mainMenuLevelSelectButton", "MainMenu_LevelSelectButtonPressed" },
		new[] { "mainMenuMoreButton", "MainMenu_MoreButtonPressed" },
		new[] { "mainMenuGameCenterButton", "MainMenu_GameCenterButtonPressed" },
		new[] { "mainMenuGameCenterButtonAndroid", "MainMenu_GameCenterButtonPressed" },
		new[] { "mainMenuGameCenter2Button", "MainMenu_GameCenterButton2Pressed" },
		new[] { "mainMenuShopButton", "MainMenu_ShopButtonPressed" },
		new[] { "ExitButton", "MainMenu_ExitButtonPressed" },
		new[] { "levelMenuButtonA1", "LevelSelectMenu_A1ButtonPressed" },
		new[] { "levelMenuButtonA2", "LevelSelectMenu_A2ButtonPressed" },
		new[] { "levelMenuButtonA3", "LevelSelectMenu_A3ButtonPressed" },
		new[] { "levelMenuButtonA4", "LevelSelectMenu_A4ButtonPressed" },
		new[] { "levelMenuButtonA5", "LevelSelectMenu_A5ButtonPressed" },
		new[] { "levelMenuButtonB1", "LevelSelectMenu_B1ButtonPressed" },
		new[] { "levelMenuButtonB2", "LevelSelectMenu_B2ButtonPressed" },
		new[] { "levelMenuButtonB3", "LevelSelectMenu_B3ButtonPressed" },
		new[] { "levelMenuButtonB4", "LevelSelectMenu_B4ButtonPressed" },
		new[] { "levelMenuButtonB5", "LevelSelectMenu_B5ButtonPressed" },
		new[] { "levelMenuPageDot1Button", "LevelSelectMenu_Dot1Pressed" },
		new[] { "levelMenuPageDot2Button", "LevelSelectMenu_Dot2Pressed" },
		new[] { "levelMenuPageDot3Button", "LevelSelectMenu_Dot3Pressed" },
		new[] { "levelMenuPageDot4Button", "LevelSelectMenu_Dot4Pressed" },
		new[] { "levelMenuPageDot5Button", "LevelSelectMenu_Dot5Pressed" },
		new[] { "levelMenuPageDot6Button", "LevelSelectMenu_Dot6Pressed" },
		new[] { "levelMenuBackButton", "LevelSelectMenu_BackButtonPressed" },
		new[] { "moreMenuOptionsButton", "MoreMenu_OptionsButtonPressed" },
		new[] { "moreMenuAboutButton", "MoreMenu_CreditsButtonPressed" },
		new[] { "moreMenuBackButton", "MoreMenu_BackButtonPressed" },
		new[] { "PrivacyButton", "CreditsMenu_PrivacyButtonPressed" },
		new[] { "TermsButton", "CreditsMenu_TermsButtonPressed" },
		new[] { "StudioLinkButton", "CreditsMenu_RalratroLinkPressed" },
		new[] { "PublisherLinkButton", "CreditsMenu_BulkyLinkPressed" },
		new[] { "CreditsBackButton", "CreditsMenu_BackButtonPressed" },
		new[] { "optionsMenuMusicButton", "OptionsMenu_MusicButtonPressed" },
		new[] { "optionsMenuSoundsButton", "OptionsMenu_SoundsButtonPressed" },
		new[] { "optionsMenuResetButton", "OptionsMenu_ResetButtonPressed" },
		new[] { "optionsMenuBackButton", "OptionsMenu_BackButtonPressed" },
		new[] { "optionsMenuResetSubmenu_yesButton", "", "OptionsMenu_ResetConfirmationButtonPushing", "OptionsMenu_ResetConfirmationButtonReleased" },
		new[] { "optionsMenuResetSubmenu_BackButton", "OptionsMenu_ResetConfirmationBackButtonPressed" },
	};

	/// <summary>The main menu: MenuV2ControlScript, its screens and buttons, the touch dispatcher and the menu sounds.</summary>
	public static void BuildMenu()
	{
		// Clears the name and slot tables first, so this build neither reuses objects nor
		// continues slot counts from an earlier build.
		StartLayout();
		Make("Localization").AddComponent<LocalizationScript>().generalTextsXmlFile = Data("GeneralTexts.xml");
		Make("ApplicationSetup").AddComponent<ApplicationInitialSetup>();
		GameObject camera = MainCamera();
		camera.AddComponent<tk2dCamera>().ZoomFactor = 1;
		camera.transform.position = new Vector3(0, 0, -10);
		GameObject ui = Make("UIAnchor", camera.transform, 0, 0, 10);
		ui.AddComponent<tk2dCameraAnchor>();
		MoveOnStandalone uiMove = ui.AddComponent<MoveOnStandalone>();
		uiMove.m_moveOnMobileHorizontal = true;
		uiMove.m_y = -20;

		MenuV2ControlScript menu = Make("MenuControl").AddComponent<MenuV2ControlScript>();
		menu.m_levelOrderXMLFile = Data("LevelOrder.xml");
		menu.m_music = Make("Music").AddComponent<AudioSource>();
		menu.PersistSounds = Make("SFX not destroyable");
		// The load-game sound is an AudioSource on the same persistent object that carries
		// DontDestroyMe.
		menu.PersistSounds.AddComponent<DontDestroyMe>().m_loadGameSound = menu.PersistSounds.AddComponent<AudioSource>();
		GameObject startupSound = Make("StartupSound");
		startupSound.AddComponent<AudioSource>();
		startupSound.AddComponent<PlaySoundOnAwake>();
		Make("MenuBackground", null, 0, 0, 20).AddComponent<MenuBGRotate>();

		// Each container in these lines hangs directly under the UI anchor, so each is its own top
		// and numbers its children from slot 0. mainMenuContainer's ten children fill slots 0 to
		// 9, in rows of four, four and two.
		Layout(ui.transform, menu, 0, s_menuLayout);
		// With p_root null, the climb to the top container stops only at an object that has no
		// parent.
		Layout(null, menu, 0, "floors: floor1 floor2 floor1B floor2B");
		// Set by hand because Node looks for a field named m_InitialFade, and field lookup is
		// case-sensitive, so m_initialFade would otherwise stay unset.
		menu.m_initialFade = Node("InitialFade", null, menu);

		// Each of the ten level buttons gets a level number, a lock cover and a high-score text as
		// children. This reads the button fields that Node filled during Layout, so it must come
		// after Layout.
		foreach (GameObject button in new[] { menu.m_levelMenuButtonA1, menu.m_levelMenuButtonA2, menu.m_levelMenuButtonA3, menu.m_levelMenuButtonA4, menu.m_levelMenuButtonA5, menu.m_levelMenuButtonB1, menu.m_levelMenuButtonB2, menu.m_levelMenuButtonB3, menu.m_levelMenuButtonB4, menu.m_levelMenuButtonB5 })
		{
			Label("levelNr", "00", button.transform);
			Make("lockedCover", button.transform).AddComponent<Renderer>();
			Label("highScore", "HS:000000", button.transform);
		}
		// The dot objects are named with a Button suffix but these fields are not, so Node's
		// lookup misses them and they are assigned here from s_made.
		menu.m_levelMenuPageDot1 = s_made["levelMenuPageDot1Button"];
		menu.m_levelMenuPageDot2 = s_made["levelMenuPageDot2Button"];
		menu.m_levelMenuPageDot3 = s_made["levelMenuPageDot3Button"];
		menu.m_levelMenuPageDot4 = s_made["levelMenuPageDot4Button"];
		menu.m_levelMenuPageDot5 = s_made["levelMenuPageDot5Button"];
		menu.m_levelMenuPageDot6 = s_made["levelMenuPageDot6Button"];
		// Dot 1 starts white and dots 2 to 6 start gray.
		for (int i = 1; i <= 6; i++)
			s_made["levelMenuPageDot" + i + "Button"].AddComponent<tk2dSprite>().color = i == 1 ? Color.white : Color.gray;
		Label("PlayLabel", "Play", menu.m_mainMenuPlayButton.transform).AddComponent<LocalizeLabel>();
		Label("OptionsLabel", "Options", menu.m_moreMenuOptionsButton.transform).AddComponent<LocalizeLabel>();

		// On standalone the exit button is set to lose its collider, while the hint label beside
		// it in the main menu is set to be enabled.
		DisableOnStandalone exit = s_made["ExitButton"].AddComponent<DisableOnStandalone>();
		exit.m_disableColliderOnStandalone = true;
		s_made["StandaloneHintLabel"].AddComponent<DisableOnStandalone>().m_enableOnStandalone = true;
		MoveOnStandalone logoMove = menu.m_mainMenuLogo.AddComponent<MoveOnStandalone>();
		logoMove.m_moveOnMobileVertical = true;
		logoMove.m_updateCameraAnchorScriptPosition = false;
		logoMove.m_y = 0.5f;
		menu.m_mainMenuLogo.AddComponent<SetScaleOnStandalone>();
		// Runs after every hand assignment above, so it only adds objects for GameObject fields
		// that are still null. It must come before the loop below calls SetActive on the
		// containers.
		Wire(menu, ui.transform);
		// Only the intro shows at first; the menu script turns each screen's container on as it is entered.
		foreach (GameObject container in new[] { menu.m_mainMenuContainer, menu.m_levelMenuContainer, menu.m_moreMenuContainer, menu.m_creditsMenuContainer, menu.m_optionsMenuContainer, menu.m_shopMenuContainer, menu.m_shopCoinsMenuContainer })
			container.SetActive(false);

		// Each row of s_menuButtons becomes one entry that sends to the menu object. The button is
		// looked up by name in s_made, so a row naming an object no layout line made throws
		// KeyNotFoundException. Two-element rows leave the held and lifted messages null. The
		// reset yes button sends an empty string on release and uses the other two messages.
		PadUIControl touch = Make("UIControl").AddComponent<PadUIControl>();
		foreach (string[] b in s_menuButtons)
			touch.m_buttons.Add(new PadUIControl.UIButton
			{
				m_button = s_made[b[0]],
				m_target = menu.gameObject,
				m_message = b[1],
				m_pushingMessage = b.Length > 2 ? b[2] : null,
				m_releasedMessage = b.Length > 3 ? b[3] : null,
			});
	}

	/// <summary>The older menu (MenuControlScript): sub-menus on the faces of a cube, found by raycast.</summary>
	public static void BuildLegacyMenu()
	{
		// Starts from empty tables, as BuildMenu does.
		StartLayout();
		MainCamera().transform.position = new Vector3(0, 0, -10);
		MenuControlScript menu = Make("LegacyMenuControl").AddComponent<MenuControlScript>();
		menu.m_mainLight = Make("MainLight");
		menu.m_mainLight.AddComponent<Light>();
		// Must run before the next call. The next Layout reads m_mainMenuCubes, which Node fills
		// only when it makes mainMenuCubes here.
		Layout(null, menu, 0, "MenuRoot: mainButtonBackground mainButtonBackgroundStart mainMenuCubes");
		// The root is mainMenuCubes, so each container directly under it is a top with its own
		// count, and its children sit at depth -1.5 in that container's space.
		// levelSelectPage1LevelsContainer is made inside levelSelectMenuButtonsContainer, so its
		// buttons continue that container's count. Its twelve earlier children take slots 0 to 11,
		// and levelButton1 takes slot 12, at x -2.4 and y 3 - 3 × 1.2 = -0.6.
		Layout(menu.m_mainMenuCubes.transform, menu, -1.5f,
			"mainMenuButtonsContainer: playButton helpButton helpButtonBackground moreButton moreButtonBackground storeButton storeButtonBackground",
			"playMenuButtonsContainer: continueButton levelSelectButton levelSelectButtonBackground backFromPlayMenuButton backFromPlayMenuButtonBackground",
			"levelSelectMenuButtonsContainer: levelSelectPage1LevelsContainer levelSelectPage2LevelsContainer levelSelectPage3LevelsContainer levelSelectPage4LevelsContainer levelSelectPage5LevelsContainer backFromLevelSelectMenuButton backFromLevelSelectMenuButtonBackground levelSelectPage1Icon levelSelectPage2Icon levelSelectPage3Icon levelSelectPage4Icon levelSelectPage5Icon",
			"levelSelectPage1LevelsContainer: levelButton1 levelButton2 levelButton3 levelButton4 levelButton5 levelButton6 levelButton7 levelButton8 levelButton9 levelButton10",
			"moreMenuButtonsContainer: optionsButton optionsButtonBackground gameCenterButton gameCenterButtonButtonBackground creditsButton creditsButtonBackground backFromMoreMenuButton backFromMoreMenuButtonBackground",
			"storeMenuButtonsContainer: storeItem1Button storeItem2Button storeItem3Button storeItem4Button backFromStoreMenuButton backFromStoreMenuButtonBackground storePage1Icon storePage2Icon storePage3Icon storePage4Icon",
			"helpMenuButtonsContainer: helpItem1Button helpItem2Button helpItem3Button helpItem4Button backFromHelpMenuButton backFromHelpMenuButtonBackground helpPage1Icon helpPage2Icon helpPage3Icon helpPage4Icon",
			"creditsMenuButtonsContainer: creditsItem1 backFromCreditsMenuButton backFromCreditsMenuButtonBackground",
			"optionsMenuButtonsContainer: optionsBG backFromOptionsMenuButton backFromOptionsMenuButtonBackground musicSliderButton1 musicSliderButton2 musicSliderButton3 musicSliderButton4 soundSliderButton1 soundSliderButton2 soundSliderButton3 soundSliderButton4 qualitySliderButton1 qualitySliderButton2 qualitySliderButton3 qualitySliderButton4");
		// Needs levelButton1 to levelButton10 in s_made; only the page 1 container holds level
		// buttons, and pages 2 to 5 stay empty.
		menu.m_levelButtons = Named("levelButton", 10);
		menu.m_musicSliderButtons = Named("musicSliderButton", 4);
		menu.m_soundSliderButtons = Named("soundSliderButton", 4);
		menu.m_qualitySliderButtons = Named("qualitySliderButton", 4);
	}

	/// <summary>
	/// Both tables are static and outlive a build; each build method calls this first.
	/// </summary>
	static void StartLayout()
	{
		s_made.Clear();
		s_slots.Clear();
	}

	static GameObject[] Named(string p_prefix, int p_count)
	{
		// Reads the prefix plus 1 up to p_count, so Named("musicSliderButton", 4) returns
		// musicSliderButton1 to musicSliderButton4 in that order. A missing number throws
		// KeyNotFoundException.
		GameObject[] objects = new GameObject[p_count];
		for (int i = 0; i < p_count; i++) objects[i] = s_made[p_prefix + (i + 1)];
		return objects;
	}

	/// <summary>
	/// Makes each line's container (under p_root, or where it was made before) and its children, laid out on a
	/// grid of the top container at depth p_z so that no two buttons of one screen overlap.
	/// </summary>
	static void Layout(Transform p_root, MonoBehaviour p_script, float p_z, params string[] p_lines)
	{
		foreach (string line in p_lines)
		{
			// The text before the colon is the container and the text after it the space-separated
			// children. RemoveEmptyEntries drops the leading space. A line without a colon throws
			// at parts[1].
			string[] parts = line.Split(':');
			// A container made by an earlier line, even as another's child, is reused where it is;
			// only a new name is made under p_root.
			GameObject container = s_made.ContainsKey(parts[0]) ? s_made[parts[0]] : Node(parts[0], p_root, p_script);
			// Climbs to the ancestor just under p_root, or one without a parent, and every
			// container nested inside it shares that ancestor's slot count.
			GameObject top = container;
			while (top.transform.parent != p_root && top.transform.parent != null) top = top.transform.parent.gameObject;
			foreach (string name in parts[1].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
			{
				// Shared counters mean a nested container's children are never placed on slots its
				// parent screen already used.
				int slot = s_slots.ContainsKey(top) ? s_slots[top] : 0;
				s_slots[top] = slot + 1;
				GameObject child = Node(name, container.transform, p_script);
				// The grid has four columns 1.6 apart, from x -2.4 to 2.4, and rows 1.2 apart
				// going down from y 3, at depth p_z in the top container's space. Slot 5 is column
				// 1, row 1, which gives x -0.8 and y 1.8. There is no row limit: slot 17 is at y 3
				// - 4 × 1.2 = -1.8.
				child.transform.position = top.transform.TransformPoint(new Vector3(-2.4f + (slot % 4) * 1.6f, 3 - (slot / 4) * 1.2f, p_z));
			}
		}
	}

	/// <summary>One object: a renderer, a box collider for a button, a text for a label; fills the field named after it.</summary>
	static GameObject Node(string p_name, Transform p_parent, MonoBehaviour p_script)
	{
		GameObject go = Make(p_name, p_parent);
		go.AddComponent<Renderer>();
		// Colliders go only on names that contain Button but neither Background nor Container. So
		// mainMenuGameCenterButtonAndroid gets one, and backFromPlayMenuButtonBackground does not.
		if (p_name.Contains("Button") && !p_name.Contains("Background") && !p_name.Contains("Container"))
			go.AddComponent<BoxCollider>().size = new Vector3(1.4f, 0.8f, 0.2f);
		// Labels and Texts show their own name as text until something changes it.
		if (p_name.EndsWith("Label") || p_name.EndsWith("Texts"))
			go.AddComponent<tk2dTextMesh>().text = p_name;
		// Stored before the field search, so even an object that matches no field can still be
		// found by name.
		s_made[p_name] = go;
		// Tries m_name, p_name and the bare name. GetField finds only public fields and is
		// case-sensitive. A field is set only when its type is GameObject, so a matching field of
		// another type is left alone.
		foreach (string field in new[] { "m_" + p_name, "p_" + p_name, p_name })
		{
			FieldInfo f = p_script.GetType().GetField(field);
			if (f != null && f.FieldType == typeof(GameObject)) f.SetValue(p_script, go);
		}
		return go;
	}

	/// <summary>Gives each public GameObject field still unset a new object of that name.</summary>
	static void Wire(MonoBehaviour p_script, Transform p_parent)
	{
		// Each public GameObject field still null gets a new object named after the field minus
		// its first two characters, so m_shopCoinsMenuContainer gives shopCoinsMenuContainer.
		// These objects are not put in s_made, so Named and the button table cannot find them.
		foreach (FieldInfo f in p_script.GetType().GetFields())
			if (f.FieldType == typeof(GameObject) && f.GetValue(p_script) == null)
				f.SetValue(p_script, Make(f.Name.Substring(2), p_parent));
	}
}
