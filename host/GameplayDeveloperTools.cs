// The gameplay scene's tools for whoever tunes the game: the debug HUD buttons (HUDButtonsControl on each,
// dispatching on its own collider's tag), the FPS label (HUDFPS) and, when the drive C: folder is set
// (UNITY_DRIVE_C, the folder the WWW stand-in reads file://c:/ URLs from), LoadSoundsFromOutside.
using System;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The tags HUDButtonsControl reads, one button each, in a grid (6 by 5) on the HUD's upper half. The bonus and camera
	/// buttons are named with "Bonus" / "Camera", so they hide themselves at start as the script does.
	/// </summary>
	static readonly string[] s_debugButtons =
	{
		"hudButtonLeft", "hudButtonRight", "hudButtonRestart", "hudButtonResetBall", "hudButtonBackToMenu",
		"hudButton_bonusOnOff", "hudButtonTestAction", "hudButtonBounceSwitch", "hudButtonSFXSwitch", "hudButtonSFXSwitch2",
		"hudButtonPauseSwitch", "hudButtonCamera1", "hudButtonCamera2", "hudButtonCamera3",
		"hudButtonMultiball_3balls", "hudButtonMultiball_2balls", "hudButtonHeavyBall", "hudButtonLightBall",
		"hudButtonSealGap", "hudButtonWidePad", "hudButtonFrogView", "hudButtonExplodingBall", "hudButtonSlowBall",
		"hudButtonFastBall", "hudButtonDrunkBall", "hudButtonMagneticBlocks", "hudButtonMultiball_mini",
	};

	/// <summary>LoadSoundsFromOutside's sources and the SoundsManager source each one fills; null: a source of its own.</summary>
	static readonly string[][] s_outsideSounds =
	{
		new[] { "m_BlockDeath1AudioSource", "m_blockDestroyedSound" }, new[] { "m_BlockDeath2AudioSource", null },
		new[] { "m_BlockDeath3AudioSource", null }, new[] { "m_BlockFloorHit1AudioSource", "m_blockFallSound" },
		new[] { "m_BlockFloorHit2AudioSource", null }, new[] { "m_BlockFloorHit3AudioSource", null },
		new[] { "m_BlockFloorHit4AudioSource", null }, new[] { "m_BlockFloorHit5AudioSource", null },
		new[] { "m_BlockHitAudioSource", null }, new[] { "m_BlockRedDeathAudioSource", "m_explosionSound" },
		new[] { "m_LostBallAudioSource", "m_ballLoseSound" }, new[] { "m_PadBounceAudioSource", "m_padBounceSound" },
		new[] { "m_PowerUpAudioSource", null }, new[] { "m_WallHitAudioSource", "m_borderHitSound" },
	};

	static partial void AddDeveloperTools(GameplayManagerScript p_gameplay, SoundsManager p_sounds, PadUIControl p_touch)
	{
		// Cameras 2 and 3: copies of the main one at other heights, which the camera buttons switch to.
		GameObject camera = p_gameplay.m_mainCamera;
		camera.AddComponent<FastBloom>();
		camera.AddComponent<ScreenOverlay>();
		GameObject[] cameras = { camera, null, null };
		for (int i = 1; i < 3; i++)
		{
			cameras[i] = (GameObject)UnityEngine.Object.Instantiate(camera, camera.transform.position, camera.transform.rotation);
			cameras[i].name = "Camera" + (i + 1);
			cameras[i].transform.parent = camera.transform.parent;
			cameras[i].transform.localPosition = new Vector3(0, 20 + i, -20 - i);
			cameras[i].SetActive(false);
		}

		GameObject hud = p_gameplay.mHUDControl;
		for (int i = 0; i < s_debugButtons.Length; i++)
		{
			string tag = s_debugButtons[i];
			bool bonus = i >= 14;
			GameObject button = Make(bonus ? tag.Replace("hudButton", "hudButtonBonus") : tag, hud.transform, -2 + (i % 6) * 0.8f, 3.2f - (i / 6) * 0.6f);
			button.tag = tag;
			button.AddComponent<BoxCollider>().size = new Vector3(0.7f, 0.5f, 0.2f);
			HUDButtonsControl control = button.AddComponent<HUDButtonsControl>();
			control.m_padObject = control.m_padsContainer = p_gameplay.m_padObject;
			control.m_gameplayManager = p_gameplay.gameObject;
			control.m_camera1 = cameras[0];
			control.m_camera2 = cameras[1];
			control.m_camera3 = cameras[2];
			// Listed with no message: a drag that starts on one leaves the pad alone, and `show` lists it.
			p_touch.m_buttons.Add(new PadUIControl.UIButton { m_button = button, m_target = button });
		}
		GUIText spawning = GameObject.Find("hudButton_bonusOnOff").AddComponent<GUIText>();
		spawning.text = "Bonuses ON";
		spawning.color = Color.green;
		GameObject.Find("hudButtonBounceSwitch").AddComponent<GUIText>().text = "Bounce real";
		Make("hudFPSLabel", hud.transform, 0, 5).AddComponent<GUIText>().gameObject.AddComponent<HUDFPS>();

		if (Environment.GetEnvironmentVariable("UNITY_DRIVE_C") == null)
			return;
		LoadSoundsFromOutside loader = Make("LoadSoundsFromOutside", p_gameplay.transform).AddComponent<LoadSoundsFromOutside>();
		foreach (string[] pair in s_outsideSounds)
			typeof(LoadSoundsFromOutside).GetField(pair[0]).SetValue(loader, pair[1] != null ? typeof(SoundsManager).GetField(pair[1]).GetValue(p_sounds)
				: Make(pair[0].Substring(2).Replace("AudioSource", "Sound"), p_gameplay.transform).AddComponent<AudioSource>());
		loader.m_MSXAudioSource = p_sounds.m_musicTracks[0];
	}
}
