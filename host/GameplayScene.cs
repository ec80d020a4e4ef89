// The gameplay scene: the manager with its scripts, sounds and effect pools, the ball, the pad, the level's
// walls and bounds, the level layouts, the cameras, the HUD, the results screen and the popups. The field lies
// on the x/z plane (y up); the ball is launched toward +z, away from the pad.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>Which message each gameplay button sends through PadUIControl: button, target, message.</summary>
	static readonly string[][] s_gameplayButtons =
	{
		new[] { "hudPauseButton", "HUD", "PauseButtonPressed" },
		new[] { "pauseResumeButton", "HUD", "ResumeButtonPressed" },
		new[] { "pauseMenuButton", "HUD", "MainMenuButtonPressed" },
		new[] { "buttonContinue", "AfterLevelControl", "OnContinueButtonRelease" },
		new[] { "buttonRestart", "AfterLevelControl", "OnRestartButtonRelease" },
		new[] { "buttonMenu", "AfterLevelControl", "OnMainMenuButtonRelease" },
		new[] { "disableAds", "AfterLevelControl", "OnDisableIapButtonRelease" },
		new[] { "GameOverPopup_continueButton", "GameplayManager", "ContinueButtonAfterGameOverPressed" },
		new[] { "GameOverPopup_menuButton", "GameplayManager", "MenuButtonAfterGameOverPressed" },
		new[] { "GameFinishedPopup_restartButton", "GameplayManager", "RestartButtonAfterGameFinishedPressed" },
		new[] { "GameFinishedPopup_menuButton", "GameplayManager", "MenuButtonAfterGameFinishedPressed" },
		new[] { "NextLevelNotAvailablePopup_continueButton", "GameplayManager", "ContinueButtonAfterGameFinishedSingleLevelPressed" },
		new[] { "NextLevelNotAvailablePopup_menuButton", "GameplayManager", "MenuButtonAfterGameFinishedSingleLevelPressed" },
		new[] { "ingameQualitySliderDot1", "ApplicationSetup", "QualityLevel1Selected" },
		new[] { "ingameQualitySliderDot2", "ApplicationSetup", "QualityLevel2Selected" },
		new[] { "ingameQualitySliderDot3", "ApplicationSetup", "QualityLevel3Selected" },
		new[] { "ingameQualitySliderDot4", "ApplicationSetup", "QualityLevel4Selected" },
		new[] { "mouseSensitivitySliderDot1", "ApplicationSetup", "MouseSensitivity1Selected" },
		new[] { "mouseSensitivitySliderDot2", "ApplicationSetup", "MouseSensitivity2Selected" },
		new[] { "mouseSensitivitySliderDot3", "ApplicationSetup", "MouseSensitivity3Selected" },
		new[] { "mouseSensitivitySliderDot4", "ApplicationSetup", "MouseSensitivity4Selected" },
	};

	/// <summary>Box colliders: name, centre x z, size x z (y is 1 high on the floor).</summary>
	static readonly float[][] s_walls =
	{
		new[] { -7f, 0f, 1f, 22f },
		new[] { 7f, 0f, 1f, 22f },
		new[] { 0f, 11.5f, 15f, 1f },
	};

	/// <summary>The bounds outside the walls, a closed ring 40 deep, so a block pushed out at any speed an explosion
	/// gives is inside one when its next area check comes; the last one, just behind the pad, is the bottom one.</summary>
	static readonly float[][] s_bounds =
	{
		new[] { -27.5f, 0f, 40f, 106f },
		new[] { 27.5f, 0f, 40f, 106f },
		new[] { 0f, 32f, 95f, 40f },
		new[] { 0f, -33f, 95f, 40f },
		new[] { 0f, -11.5f, 25f, 1f },
	};

	public static void BuildGameplay()
	{
		StartLayout();
		Make("Localization").AddComponent<LocalizationScript>().generalTextsXmlFile = Data("GeneralTexts.xml");
		ApplicationInitialSetup setup = Make("ApplicationSetup").AddComponent<ApplicationInitialSetup>();

		GameObject manager = Make("GameplayManager");
		GameplayManagerScript gameplay = manager.AddComponent<GameplayManagerScript>();
		GameplaySubstatesManager substates = manager.AddComponent<GameplaySubstatesManager>();
		SoundsManager sounds = manager.AddComponent<SoundsManager>();
		LevelControl level = manager.AddComponent<LevelControl>();
		TutorialControlScript tutorial = manager.AddComponent<TutorialControlScript>();
		GameOverControlScript gameOver = manager.AddComponent<GameOverControlScript>();
		GameFinishedControlScript gameFinished = manager.AddComponent<GameFinishedControlScript>();
		NextLevelNotAvailableControlScript notAvailable = manager.AddComponent<NextLevelNotAvailableControlScript>();
		foreach (string pool in new[] { "BlockBigExplosionFXsPool", "BlockSmallExplosionFXsPool", "BlockDestructionFXsPool" })
			foreach (string suffix in new[] { "", "_optimized" })
			{
				GameObject poolObject = Make(pool + suffix, manager.transform);
				poolObject.AddComponent<SimplePoolScript>();
				for (int i = 0; i < 3; i++) Make("FX" + i, poolObject.transform).AddComponent<ParticleSystem>().gameObject.SetActive(false);
			}
		foreach (FieldInfo f in typeof(SoundsManager).GetFields())
			if (f.FieldType == typeof(AudioSource))
				f.SetValue(sounds, Make(f.Name.Substring(2), manager.transform).AddComponent<AudioSource>());
		sounds.m_musicTracks = new AudioSource[6];
		for (int i = 0; i < 6; i++) sounds.m_musicTracks[i] = Make("musicTrack" + (i + 1), manager.transform).AddComponent<AudioSource>();

		// The field: floor, walls, bounds and the level layouts.
		gameplay.m_floorObject = Box("Floor", null, 0, 0, 16, 26, "floor");
		gameplay.m_floorObject.transform.position = new Vector3(0, -1, 0);
		gameplay.m_mainLight = Make("MainLight", null, 0, 10, 0);
		gameplay.m_mainLightInitialIntensity = gameplay.m_mainLight.AddComponent<Light>().intensity;
		for (int i = 0; i < s_walls.Length; i++) Box("Wall" + (i + 1), null, s_walls[i][0], s_walls[i][1], s_walls[i][2], s_walls[i][3], "border");
		level.m_levelBounds = new GameObject[s_bounds.Length];
		for (int i = 0; i < s_bounds.Length; i++) level.m_levelBounds[i] = Box("Bound" + (i + 1), null, s_bounds[i][0], s_bounds[i][1], s_bounds[i][2], s_bounds[i][3], "Untagged");
		level.m_bottomBound = level.m_levelBounds[s_bounds.Length - 1];
		level.m_levelOrderXMLFile = Data("LevelOrder.xml");
		level.m_currentLevelLayout = gameplay.m_currentLevelLayout = Make("CurrentLevelLayout");
		GameObject layouts = Make("LevelLayouts");
		level.m_levelLayouts = new GameObject[61];
		for (int i = 0; i <= 60; i++) level.m_levelLayouts[i] = LevelLayout(i, layouts.transform);
		layouts.SetActive(false);

		// The pad: its normal, wide and small forms, and the zone its centre keeps to.
		GameObject pad = gameplay.m_padObject = Make("Pad", null, 0, 0, -8);
		PadControl padControl = pad.AddComponent<PadControl>();
		padControl.m_padObjects = new GameObject[3];
		string[] padNames = { "pad_normal", "pad_wide", "pad_small" };
		float[] padWidths = { 2.5f, 4f, 1.5f };
		for (int i = 0; i < 3; i++)
		{
			GameObject form = padControl.m_padObjects[i] = Box(padNames[i], pad.transform, 0, 0, padWidths[i], 0.6f, padNames[i]);
			PadCollisionManager collisions = form.AddComponent<PadCollisionManager>();
			collisions.m_actualCollider = form.collider;
			collisions.m_bonusCatchedFX = Make("bonusCatchedFX", form.transform);
			collisions.m_bonusCatchedFX.AddComponent<ParticleEmitter>().maxEnergy = 1;
			collisions.m_extraLifeCatchedFX = Make("extraLifeCatchedFX", form.transform);
			collisions.m_extraLifeCatchedFX.AddComponent<ParticleSystem>().duration = 1;
			form.SetActive(i == 0);
		}
		padControl.m_padMovementZone = Box("PadMovementZone", null, 0, -8, 11, 1, "Untagged");
		padControl.m_padMovementZone.collider.isTrigger = true;
		padControl.m_padChargedFX = Make("padChargedFX", null, 0, 0, -8);

		// The ball waits on the pad.
		GameObject ball = gameplay.m_initialBallObject = Make("Ball", null, 0, 0, -7);
		ball.tag = "ball";
		ball.AddComponent<SphereCollider>().radius = 0.5f;
		ball.AddComponent<Rigidbody>().useGravity = false;
		BallControl ballControl = ball.AddComponent<BallControl>();
		ballControl.m_pad = pad;
		ballControl.m_gameplayManager = manager;
		ballControl.m_speedDisplayObject = Make("speedDisplay", ball.transform);
		ballControl.m_speedDisplayObject.AddComponent<GUIText>();
		ballControl.m_speedDisplayObject.SetActive(false);
		ballControl.m_lineRenderer = Make("lineRenderer", ball.transform);
		ballControl.m_lineRenderer.AddComponent<LineRenderer>();
		ballControl.m_wallBounceFxsArray = new[] { Make("wallBounceFX1"), Make("wallBounceFX2") };
		foreach (GameObject fx in ballControl.m_wallBounceFxsArray) fx.SetActive(false);
		Wire(ballControl, ball.transform);
		foreach (FieldInfo f in typeof(BallControl).GetFields())
			if (f.Name.Contains("TrailFX"))
				Make("particles", ((GameObject)f.GetValue(ballControl)).transform).AddComponent<ParticleSystem>().gameObject.AddComponent<Renderer>();

		// The cameras: the group that takes the orientation's pose, the main camera in it, and the UI in front.
		GameObject group = Make("CamerasIngameGroup");
		group.AddComponent<GlobalCameraGroupMovement>().m_gameplayManager = manager;
		GameObject camera = MainCamera();
		camera.transform.parent = group.transform;
		camera.transform.localPosition = new Vector3(0, 20, -20);
		camera.transform.localEulerAngles = new Vector3(45, 0, 0);
		camera.AddComponent<ObjectShake>();
		camera.AddComponent<Blur>();
		camera.AddComponent<SmoothRorationChange>();
		gameplay.m_mainCamera = camera;
		GameObject ui = Make("UICamera", group.transform);
		ui.transform.localPosition = camera.transform.localPosition;
		ui.transform.localRotation = camera.transform.localRotation;
		ui.AddComponent<tk2dCamera>().ZoomFactor = 1;
		gameplay.m_hudCamera = substates.m_UICamera = ui;
		gameplay.m_cameraTrgetToFollow = Make("CameraTarget", null, 0, 0, 0);
		gameplay.m_cameraTrgetToFollow.AddComponent<CameraTargetControl>();
		camera.AddComponent<LookAtTarget>().m_target = gameplay.m_cameraTrgetToFollow.transform;

		// The HUD: score, lives, multiplier and its bar, bonus icons, the pause button.
		GameObject hud = gameplay.mHUDControl = s_made["HUD"] = Make("HUD", ui.transform, 0, 0, 10);
		HUDConrolScript hudControl = hud.AddComponent<HUDConrolScript>();
		hudControl.m_scoreLabel = Label("hudScoreLabel", "00000000", hud.transform, -2, 4).GetComponent<tk2dTextMesh>();
		hudControl.m_livesLabel = Label("hudLivesLabel", "0", hud.transform, 0, 4).GetComponent<tk2dTextMesh>();
		hudControl.m_multiplerLabel = Label("hudMultiplerLabel", "x1", hud.transform, 2, 4).GetComponent<tk2dTextMesh>();
		hudControl.m_multiplerFillBar = Make("hudMultiplerFillBar", hud.transform, 2, 3.5f);
		hudControl.m_multiplerFillBar.AddComponent<Renderer>();
		hudControl.m_bonusIcons = new GameObject[20];
		hudControl.m_bonusIconFillBars = new GameObject[20];
		for (int i = 0; i < 20; i++)
		{
			hudControl.m_bonusIcons[i] = Make("hudBonusIcon" + i, hud.transform, -3 + (i % 10) * 0.6f, -3.5f - (i / 10) * 0.6f);
			hudControl.m_bonusIconFillBars[i] = Make("fill", hudControl.m_bonusIcons[i].transform);
			hudControl.m_bonusIcons[i].SetActive(false);
		}
		Button("hudPauseButton", hud.transform, 2.2f, 4.6f);

		// The application control: screen fade, HUD groups, level number, launch hint.
		ApplicationControlScript application = Make("ApplicationControl").AddComponent<ApplicationControlScript>();
		substates.ApplicationControl = application.gameObject;
		substates.m_HUD = hud;
		application.m_camerasIngameGroup = group;
		application.m_ingameHUD = hud;
		application.m_releaseBallLabel = Label("releaseBallLabel", "Double tap or swipe up to launch", ui.transform, 0, -2);
		application.m_releaseBallLabel.transform.localPosition += new Vector3(0, 0, 10);
		application.m_levelNumberLabel = Label("levelNumberLabel", "Level xxx", ui.transform, 0, 1);
		application.m_levelNumberLabel.transform.localPosition += new Vector3(0, 0, 10);
		application.m_levelNumberLabel.SetActive(false);
		// The pause HUD: resume, back to the menu, and the quality and sensitivity dots.
		application.m_pauseHUD = Make("PauseHUD", ui.transform, 0, 0, 8);
		Label("pauseLabel", "Paused", application.m_pauseHUD.transform, 0, 3);
		Button("pauseResumeButton", application.m_pauseHUD.transform, -1.5f, 1.5f);
		Button("pauseMenuButton", application.m_pauseHUD.transform, 1.5f, 1.5f);
		for (int i = 1; i <= 4; i++)
		{
			typeof(ApplicationInitialSetup).GetField("m_ingameQualitySliderDot" + i).SetValue(setup, Button("ingameQualitySliderDot" + i, application.m_pauseHUD.transform, -3.3f + i * 1.3f, 0));
			typeof(ApplicationInitialSetup).GetField("m_mouseSensitivitySliderDot" + i).SetValue(setup, Button("mouseSensitivitySliderDot" + i, application.m_pauseHUD.transform, -3.3f + i * 1.3f, -1.5f));
		}
		application.m_pauseHUD.SetActive(false);

		// The tutorial's hints.
		tutorial.m_tutorialSteps = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			tutorial.m_tutorialSteps[i] = Label("tutorialStep" + (i + 1), "Tutorial step " + (i + 1), ui.transform, 0, 2);
			tutorial.m_tutorialSteps[i].transform.localPosition += new Vector3(0, 0, 10);
			tutorial.m_tutorialSteps[i].SetActive(false);
		}

		// The results screen and the popups, in front of the UI camera.
		GameObject results = application.m_outgameHUD = Make("AfterLevelControl", ui.transform, 0, 0, 9);
		substates.AfterLevelControlControl = results;
		AfterLevelItemsAnims anims = results.AddComponent<AfterLevelItemsAnims>();
		results.AddComponent<AfterLevelStateControlScript>();
		Items(anims, results.transform, "levelNumberLabel:Level xxx", "levelFinishedLabel:Level finished", "levelScoreLabel:Score",
			"levelScoreValueLabel:xxx", "levelScoreLabel_singlePlay:Score", "levelScoreValueLabel_singlePlay:xxx", "totalScoreLabel:Total",
			"totalScoreValueLabel:xxx", "levelRecordLabel:Record xxx", "levelRecordLabel_singlePlay:Record xxx", "newRecordLabel:New record!",
			"buttonContinue", "buttonRestart", "buttonMenu", "disableAds", "background");
		anims.m_UICamera = ui;
		Wire(anims, results.transform);
		// Each item of the results screen fades in from nothing.
		foreach (tk2dTextMesh text in results.GetComponentsInChildren<tk2dTextMesh>()) text.color = new Color(1, 1, 1, 0);
		results.SetActive(false);
		Popup(gameOver, ui.transform, "GameOverPopup", "infoPopup_bg", "infoPopup_text:Game over", "infoPopup_text_singleGame:Game over", "continueButton", "menuButton");
		Popup(gameFinished, ui.transform, "GameFinishedPopup", "infoPopup_bg", "infoPopup_text:Game finished", "restartButton", "menuButton");
		Popup(notAvailable, ui.transform, "NextLevelNotAvailablePopup", "infoPopup_bg", "infoPopup_text:Next level not available", "continueButton", "menuButton");

		BonusControl bonus = manager.AddComponent<BonusControl>();
		bonus.m_padObject = pad;
		bonus.m_HUD = hud;
		bonus.m_mainCamera = camera;
		bonus.m_currentLevelLayout = gameplay.m_currentLevelLayout;
		// The frog view: a second main camera beside the first, off until the bonus turns to it; it looks
		// along the floor from the first camera's place.
		GameObject frog = Make("Frog Camera", group.transform);
		frog.tag = "MainCamera";
		frog.AddComponent<Camera>();
		frog.AddComponent<SmoothRorationChange>();
		frog.AddComponent<ObjectShake>();
		frog.transform.localPosition = camera.transform.localPosition;
		frog.transform.localEulerAngles = new Vector3(15, 0, 0);
		frog.SetActive(false);
		bonus.m_frogCamera = frog;
		Wire(bonus, manager.transform);
		foreach (FieldInfo f in typeof(BonusControl).GetFields())
			if (f.Name.StartsWith("m_pickableBonusItem_") || f.Name == "m_thunderStrike")
				((GameObject)f.GetValue(bonus)).SetActive(false);
		gameplay.m_ads = Make("Ads");
		gameplay.m_ads.AddComponent<UnityAds>();
		gameplay.m_ads.AddComponent<AdMobAds>();
		Wire(gameplay, manager.transform);
		gameplay.m_sealGapDeactivatedFX.SetActive(false);

		PadUIControl touch = Make("UIControl").AddComponent<PadUIControl>();
		foreach (string[] b in s_gameplayButtons)
			touch.m_buttons.Add(new PadUIControl.UIButton { m_button = s_made[b[0]], m_target = Named(b[1]), m_message = b[2] });

		AddBonuses(gameplay, bonus, touch);
		AddScriptedLevels(gameplay, level);
		AddDeveloperTools(gameplay, sounds, touch);
	}

	// Parts of the scene that their own files add.
	static partial void AddBonuses(GameplayManagerScript p_gameplay, BonusControl p_bonus, PadUIControl p_touch);
	static partial void AddScriptedLevels(GameplayManagerScript p_gameplay, LevelControl p_level);
	static partial void AddDeveloperTools(GameplayManagerScript p_gameplay, SoundsManager p_sounds, PadUIControl p_touch);

	/// <summary>The scene's object of that name, shown or not.</summary>
	static GameObject Named(string p_name)
	{
		foreach (GameObject go in Engine.Objects)
			if (go.name == p_name) return go;
		return null;
	}

	/// <summary>An object with a box collider on the floor plane; p_parent null places it in the world.</summary>
	static GameObject Box(string p_name, Transform p_parent, float p_x, float p_z, float p_sizeX, float p_sizeZ, string p_tag)
	{
		GameObject go = Make(p_name, p_parent, p_x, 0, p_z);
		go.tag = p_tag;
		go.AddComponent<Renderer>();
		go.AddComponent<BoxCollider>().size = new Vector3(p_sizeX, 1, p_sizeZ);
		return go;
	}

	/// <summary>A UI button: a box that a touch can hit, named so the host's tap finds it.</summary>
	static GameObject Button(string p_name, Transform p_parent, float p_x, float p_y)
	{
		GameObject go = Make(p_name, p_parent, p_x, p_y);
		go.AddComponent<Renderer>();
		go.AddComponent<BoxCollider>().size = new Vector3(1.4f, 0.8f, 0.2f);
		s_made[p_name] = go;
		return go;
	}

	/// <summary>Items of a screen: "name:text" is a label in a column, a button a box in a row, a background behind them.</summary>
	static void Items(MonoBehaviour p_script, Transform p_parent, params string[] p_items)
	{
		for (int i = 0; i < p_items.Length; i++)
		{
			string[] item = p_items[i].Split(':');
			GameObject go = item.Length > 1 ? Label(item[0], item[1], p_parent, 0, 3.5f - i * 0.5f)
				: item[0].ToLower().Contains("button") || item[0] == "disableAds" ? Button(item[0], p_parent, -3 + (i % 4) * 2, -3)
				: Make(item[0], p_parent, 0, 0, 0.5f);
			FieldInfo f = p_script.GetType().GetField("m_" + item[0]);
			if (f != null) f.SetValue(p_script, go);
		}
	}

	/// <summary>A popup: its items under one parent, which the popup's script shows and hides.</summary>
	static void Popup(MonoBehaviour p_script, Transform p_ui, string p_name, params string[] p_items)
	{
		GameObject popup = Make(p_name, p_ui, 0, 0, 8);
		Items(p_script, popup.transform, p_items);
		foreach (Transform child in popup.transform)
			if (child.name.EndsWith("Button")) s_made[child.name = p_name + "_" + child.name] = child.gameObject;
		popup.SetActive(false);
	}

	/// <summary>A destroyable block of energy 1 on the floor, with its materials and hit sound.</summary>
	static GameObject Block(string p_name, Transform p_parent, float p_x, float p_z)
	{
		GameObject block = Box(p_name, p_parent, p_x, p_z, 1.5f, 0.8f, "destroyableBlock");
		block.AddComponent<Rigidbody>().mass = 50;
		// The blocks rest on the floor: they are pushed over it, never through it.
		block.rigidbody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
		BlockControl control = block.AddComponent<BlockControl>();
		control.m_resetRigidbodyConstraints = false;
		control.m_blockType = BlockControl.blockTypesEnum.BLOCK_TYPE_DESTROYABLE;
		control.m_blockEnergy = 1;
		control.m_hitSfx = block.AddComponent<AudioSource>();
		foreach (FieldInfo f in typeof(BlockControl).GetFields())
			if (f.FieldType == typeof(Material)) f.SetValue(control, new Material { name = f.Name.Substring(2) });
		return block;
	}

	/// <summary>
	/// Level p_level's layout: a small grid of blocks that grows with the level, with exploding, concrete and
	/// invisible blocks mixed in from level 5 on (exploding ones in pairs, so their explosions chain).
	/// </summary>
	static GameObject LevelLayout(int p_level, Transform p_parent)
	{
		GameObject layout = Make("Level" + p_level, p_parent);
		int columns = 3 + (p_level % 3), rows = 1 + (p_level / 15);
		int id = 0;
		for (int row = 0; row < rows; row++)
			for (int column = 0; column < columns; column++)
			{
				GameObject block = Block("Block" + (row * columns + column + 1), layout.transform, (column - (columns - 1) / 2f) * 2f, 6 - row * 1.5f);
				block.AddComponent<ID>().m_ID = ++id;
				BlockControl control = block.GetComponent<BlockControl>();
				control.m_blockEnergy = 1 + row;
				int kind = p_level >= 5 ? (row * columns + column + p_level) % 7 : 0;
				control.m_blockType = kind == 1 || kind == 2 ? BlockControl.blockTypesEnum.BLOCK_TYPE_DESTROYABLE_EXPLODING
					: kind == 3 && row * columns + column > 0 ? BlockControl.blockTypesEnum.BLOCK_TYPE_CONCRETE
					: kind == 5 ? BlockControl.blockTypesEnum.BLOCK_TYPE_INVISIBLE
					: BlockControl.blockTypesEnum.BLOCK_TYPE_DESTROYABLE;
				if (control.m_blockType == BlockControl.blockTypesEnum.BLOCK_TYPE_CONCRETE) block.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			}
		return layout;
	}
}
