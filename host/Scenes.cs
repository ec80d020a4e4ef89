// The scene builders: what each Unity scene holds, as far as the scripts imply it. Public, so the tests use
// the very same wiring as the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	public const string Boot = "IntroScene";
	public const string Loading = "LoadingScene";
	public const string Menu = "MenuSceneNew_v2";
	public const string Gameplay = "GameplayScene_v2";
	public const string LegacyMenu = "MenuScene";

	public static void RegisterAll()
	{
		Engine.RegisterScene(Boot, BuildIntro);
		Engine.RegisterScene(Loading, BuildLoading);
		Engine.RegisterScene(Menu, BuildMenu);
		Engine.RegisterScene(LegacyMenu, BuildLegacyMenu);
		Engine.RegisterScene(Gameplay, BuildGameplay);
	}

	/// <summary>A data file shipped with the host (data/), as the TextAsset Unity would hand the script.</summary>
	public static TextAsset Data(string p_file)
	{
		using (Stream s = typeof(Scenes).Assembly.GetManifestResourceStream(p_file))
		using (StreamReader r = new StreamReader(s))
			return new TextAsset(r.ReadToEnd());
	}

	public static GameObject Make(string p_name, Transform p_parent = null, float p_x = 0, float p_y = 0, float p_z = 0)
	{
		GameObject go = new GameObject(p_name);
		if (p_parent != null) go.transform.parent = p_parent;
		go.transform.localPosition = new Vector3(p_x, p_y, p_z);
		return go;
	}

	public static GameObject MainCamera()
	{
		GameObject camera = Make("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		return camera;
	}

	/// <summary>A text label (tk2dTextMesh) with the given text.</summary>
	public static GameObject Label(string p_name, string p_text, Transform p_parent = null, float p_x = 0, float p_y = 0)
	{
		GameObject go = Make(p_name, p_parent, p_x, p_y);
		go.AddComponent<tk2dTextMesh>().text = p_text;
		return go;
	}

	/// <summary>The boot scene: start-up settings, localisation, sign-in and the intro splash.</summary>
	public static void BuildIntro()
	{
		GameObject camera = MainCamera();
		camera.AddComponent<FastBloom>();
		camera.AddComponent<ScreenOverlay>();
		camera.transform.position = new Vector3(0, 0, -10);

		Make("ApplicationSetup").AddComponent<ApplicationInitialSetup>();
		Make("Localization").AddComponent<LocalizationScript>().generalTextsXmlFile = Data("GeneralTexts.xml");
		Make("GameCenterManager").AddComponent<GameCenterScript>();

		IntroController intro = Make("Intro").AddComponent<IntroController>();
		intro.m_initialFade = Make("InitialFade");
		intro.m_initialFade.AddComponent<Renderer>().material.color = Color.black;
		Make("StudioLogo", null, 0, 1);
		Label("PresentsLabel", "presents", null, 0, -1).AddComponent<LocalizeLabel>();
		Make("EnglishTitle", null, 0, -2).AddComponent<LocalizeSprite>();
	}

	/// <summary>The loading screen between the menu and the game, with its three dots.</summary>
	public static void BuildLoading()
	{
		MainCamera().transform.position = new Vector3(0, 0, -10);
		LoadScreen screen = Make("LoadScreen").AddComponent<LoadScreen>();
		screen.m_dot1 = Make("Dot1", null, -1);
		screen.m_dot2 = Make("Dot2", null, 0);
		screen.m_dot3 = Make("Dot3", null, 1);
		foreach (GameObject dot in new[] { screen.m_dot1, screen.m_dot2, screen.m_dot3 })
			dot.AddComponent<Renderer>().material.color = new Color(0.243137255f, 0.243137255f, 0.243137255f);
	}
}
