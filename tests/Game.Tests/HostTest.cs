using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the host's scenes on a fresh install and keeps what the stand-ins print.</summary>
public abstract class HostTest : IDisposable
{
	readonly StringWriter m_log = new StringWriter();
	protected GameHost m_host;

	protected HostTest()
	{
		Engine.Output = m_log;
		Application.systemLanguage = SystemLanguage.English;
		Screen.width = 480;
		Screen.height = 800;
		// Each test is a fresh run of the game: the last test's objects go, then its scripts' statics start over.
		Engine.Reset();
		foreach (Type type in typeof(GameplayManagerScript).Assembly.GetTypes())
			if (type.TypeInitializer != null && !type.ContainsGenericParameters) type.TypeInitializer.Invoke(null, null);
		// An initial value of 0 is left out of the initializer: the substate starts undefined.
		typeof(GameplaySubstatesManager).GetField("s_gameplaySubstate", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_UNDEFINED);
	}

	protected GameHost Start(string p_scene = Scenes.Boot, Action p_beforeStart = null)
	{
		return m_host = new GameHost(p_scene, p_beforeStart);
	}

	/// <summary>Types the host's commands, as a player would.</summary>
	protected void Run(params string[] p_commands)
	{
		foreach (string command in p_commands) Assert.True(m_host.Execute(command), command);
	}

	protected static string Shown(string p_line)
	{
		string line = GameHost.Show().Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith(p_line + ": "));
		return line == null ? null : line.Substring(p_line.Length + 2);
	}

	protected string Log { get { return m_log.ToString(); } }

	protected int Count(string p_text)
	{
		return Log.Split(new[] { p_text }, StringSplitOptions.None).Length - 1;
	}

	protected static GameObject Find(string p_name)
	{
		return Engine.Objects.First(go => go.name == p_name);
	}

	/// <summary>The gameplay scene on p_level as a single level (0: the campaign from the saved prefs), once play is unblocked.</summary>
	protected GameHost Play(int p_level, Action p_prefs = null)
	{
		Start(Scenes.Gameplay, () =>
		{
			if (p_level > 0) PlayerPrefs.SetInt("singlePlayLevelToLoad", p_level);
			if (p_prefs != null) p_prefs();
		});
		Run("wait 3.5");
		return m_host;
	}

	protected static Vector3 BallVelocity { get { return Find("Ball").rigidbody.velocity; } }

	protected static bool Playing(string p_name) { return Find(p_name).GetComponent<AudioSource>().isPlaying; }

	public void Dispose() { Engine.Output = Console.Out; }
}
