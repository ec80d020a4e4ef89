using System;
using System.Collections;
using System.Collections.Generic;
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
		// The runtime does not run a type initializer twice, so the first test takes their starting values and
		// every test puts copies back.
		Engine.Reset();
		if (s_initialStatics == null)
		{
			s_initialStatics = new Dictionary<FieldInfo, object>();
			foreach (Type type in typeof(GameplayManagerScript).Assembly.GetTypes())
				if (!type.ContainsGenericParameters)
					foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral) s_initialStatics[f] = Copy(f.GetValue(null));
		}
		foreach (KeyValuePair<FieldInfo, object> pair in s_initialStatics)
		{
			object now = pair.Key.GetValue(null);
			if (!pair.Key.IsInitOnly) pair.Key.SetValue(null, Copy(pair.Value));
			else if (now is IList && !(now is Array)) { ((IList)now).Clear(); foreach (object o in (IList)pair.Value) ((IList)now).Add(o); }
			else if (now is IDictionary) { ((IDictionary)now).Clear(); foreach (DictionaryEntry e in (IDictionary)pair.Value) ((IDictionary)now).Add(e.Key, e.Value); }
		}
	}

	static Dictionary<FieldInfo, object> s_initialStatics;

	/// <summary>A fresh copy of a collection (so the kept starting value is never changed); other values as they are.</summary>
	static object Copy(object p_value)
	{
		if (p_value is Array) return ((Array)p_value).Clone();
		if (p_value is IList || p_value is IDictionary) return Activator.CreateInstance(p_value.GetType(), p_value);
		return p_value;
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

	/// <summary>Hits every destroyable block until it goes; the last one finishes the level.</summary>
	protected void DestroyAllBlocks(float p_wait = 4)
	{
		foreach (GameObject block in LevelControl.s_blocksPool.ToList())
			while (block.GetComponent<BlockControl>().m_blockType != BlockControl.blockTypesEnum.BLOCK_TYPE_CONCRETE && block.GetComponent<BlockControl>().m_blockEnergy > 0)
				Run("collide Ball " + block.name);
		Run("wait " + p_wait);
	}

	protected static bool Playing(string p_name) { return Find(p_name).GetComponent<AudioSource>().isPlaying; }

	public void Dispose() { Engine.Output = Console.Out; }
}
