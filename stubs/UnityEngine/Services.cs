// Stand-in for Unity's engine services: time, saved prefs, the application, input, screen and assets
// (WWW reads file:// URLs from disk at once).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1;

		internal static void Advance(float p_seconds)
		{
			frameCount++;
			deltaTime = p_seconds * timeScale;
			time += deltaTime;
			realtimeSinceStartup += p_seconds;
		}

		internal static void Restart()
		{
			time = deltaTime = realtimeSinceStartup = 0;
			frameCount = 0;
			timeScale = 1;
		}
	}

	/// <summary>A real key/value store, kept in memory for the run; a key holds one int or one float.</summary>
	public static class PlayerPrefs
	{
		static readonly SortedDictionary<string, int> s_ints = new SortedDictionary<string, int>();
		static readonly SortedDictionary<string, float> s_floats = new SortedDictionary<string, float>();

		public static int GetInt(string p_key, int p_default = 0)
		{
			int value;
			return s_ints.TryGetValue(p_key, out value) ? value : p_default;
		}
		public static void SetInt(string p_key, int p_value) { s_floats.Remove(p_key); s_ints[p_key] = p_value; }
		public static void SetFloat(string p_key, float p_value) { s_ints.Remove(p_key); s_floats[p_key] = p_value; }
		public static void DeleteKey(string p_key) { s_ints.Remove(p_key); s_floats.Remove(p_key); }
		public static void DeleteAll() { s_ints.Clear(); s_floats.Clear(); }
		/// <summary>The saved ints (the floats are kept apart).</summary>
		public static IDictionary<string, int> All { get { return new SortedDictionary<string, int>(s_ints); } }
	}

	public enum SystemLanguage { English, French, Italian, German, Spanish, Dutch, Turkish, Portuguese, Polish }

	public static class Application
	{
		public static int targetFrameRate = -1;
		/// <summary>Set by the host before start, as the device's language is.</summary>
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		/// <summary>Always true: nothing runs in an editor here.</summary>
		public static bool isPlaying { get { return true; } }

		public static void LoadLevel(string p_name) { Engine.RequestLoad(p_name, null); }

		public static AsyncOperation LoadLevelAsync(string p_name)
		{
			AsyncOperation operation = new AsyncOperation();
			Engine.RequestLoad(p_name, operation);
			return operation;
		}

		public static void OpenURL(string p_url) { Engine.Log("open URL: " + p_url); }

		public static void Quit()
		{
			Engine.Log("quit");
			Engine.QuitRequested = true;
		}
	}

	public static class QualitySettings
	{
		public static int currentLevel;
		public static void SetQualityLevel(int p_level) { currentLevel = p_level; }
	}

	public static class Resources
	{
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_isDone = true }; }
	}

	public static class Debug
	{
		public static void Log(object p_message) { Engine.Log("log: " + p_message); }
	}

	public static class Screen
	{
		public static int width = 480;
		public static int height = 800;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None, Escape }

	public struct Touch
	{
		public Touch(int p_fingerId, Vector2 p_position, TouchPhase p_phase, int p_tapCount)
			: this(p_fingerId, p_position, Vector2.zero, p_phase, p_tapCount) { }

		/// <summary>A touch that moved by p_deltaPosition since the last frame.</summary>
		public Touch(int p_fingerId, Vector2 p_position, Vector2 p_deltaPosition, TouchPhase p_phase, int p_tapCount)
		{
			fingerId = p_fingerId;
			position = p_position;
			deltaPosition = p_deltaPosition;
			phase = p_phase;
			tapCount = p_tapCount;
		}

		public int fingerId { get; private set; }
		public Vector2 position { get; private set; }
		public Vector2 deltaPosition { get; private set; }
		public TouchPhase phase { get; private set; }
		public int tapCount { get; private set; }
	}

	/// <summary>Touches and keys are set by the host for each frame.</summary>
	public static class Input
	{
		static Touch[] s_touches = new Touch[0];
		static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();

		public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
		public static int touchCount { get { return s_touches.Length; } }
		public static Touch GetTouch(int p_index) { return s_touches[p_index]; }
		public static bool GetKeyDown(KeyCode p_key) { return s_keysDown.Contains(p_key); }

		public static void SetTouches(params Touch[] p_touches) { s_touches = p_touches; }
		public static void PressKey(KeyCode p_key) { s_keysDown.Add(p_key); }

		internal static void EndFrame() { s_keysDown.Clear(); }
		internal static void Clear() { s_touches = new Touch[0]; s_keysDown.Clear(); }
	}

	public class TextAsset : Object
	{
		public TextAsset(string p_text) { text = p_text; }
		public string text { get; private set; }
		public override string ToString() { return text; }
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public Texture2D(int p_width, int p_height) { }
		public void SetPixel(int p_x, int p_y, Color p_color) { }
		public void Apply() { }
	}

	/// <summary>A download, done at once: a file:// URL is read from disk when it is made. A drive letter
	/// (file://c:/x) maps to the folder in the environment variable UNITY_DRIVE_C; other URLs fail.</summary>
	public sealed class WWW : YieldInstruction
	{
		readonly string m_path;
		readonly byte[] m_bytes;

		public WWW(string p_url)
		{
			m_path = LocalPath(p_url);
			if (m_path == null) error = "unsupported URL: " + p_url;
			else if (!File.Exists(m_path)) error = "Couldn't open file " + m_path;
			else m_bytes = File.ReadAllBytes(m_path);
		}

		public bool isDone { get { return true; } }
		/// <summary>Null when the load worked, else what failed.</summary>
		public string error { get; private set; }
		/// <summary>The file as UTF-8 text; empty when it failed.</summary>
		public string text { get { return m_bytes == null ? "" : Encoding.UTF8.GetString(m_bytes); } }

		/// <summary>A WAV file as a clip named after the file, its length from the header; null when not WAV; throws when the load failed.</summary>
		public AudioClip audioClip
		{
			get
			{
				if (error != null) throw new InvalidOperationException(error);
				float length = m_bytes == null ? -1 : WavSeconds(m_bytes);
				return length < 0 ? null : new AudioClip(Path.GetFileNameWithoutExtension(m_path), length);
			}
		}

		static string LocalPath(string p_url)
		{
			if (!p_url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) return null;
			string path = p_url.Substring(7);
			if (path.Length >= 2 && path[1] == ':' && char.IsLetter(path[0]))
			{
				string drive = Environment.GetEnvironmentVariable("UNITY_DRIVE_" + char.ToUpperInvariant(path[0]));
				if (drive != null) path = Path.Combine(drive, path.Substring(2).TrimStart('/', '\\'));
			}
			return path;
		}

		/// <summary>Seconds of sound in a RIFF WAVE file: data chunk size over the fmt chunk's bytes per second; -1 if not WAV.</summary>
		static float WavSeconds(byte[] p_bytes)
		{
			if (p_bytes.Length < 12 || Encoding.ASCII.GetString(p_bytes, 0, 4) != "RIFF" || Encoding.ASCII.GetString(p_bytes, 8, 4) != "WAVE") return -1;
			int bytesPerSecond = 0;
			for (int at = 12; at + 8 <= p_bytes.Length; )
			{
				string id = Encoding.ASCII.GetString(p_bytes, at, 4);
				int size = BitConverter.ToInt32(p_bytes, at + 4);
				if (id == "fmt " && at + 16 <= p_bytes.Length) bytesPerSecond = BitConverter.ToInt32(p_bytes, at + 16);
				if (id == "data") return bytesPerSecond > 0 ? (float)size / bytesPerSecond : -1;
				at += 8 + size + (size & 1);
			}
			return -1;
		}
	}
}
