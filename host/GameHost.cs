// The host plays the engine's part: it loads the scenes the builders make, runs frames of 1/30 s and turns
// typed commands into touches, keys, dialog answers and screen changes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class GameHost
{
	public const float FrameTime = 1f / 30f;

	static readonly string[] s_substateFields = { "m_currentMenuState", "m_menuSubstate" };

	/// <summary>Starts p_scene on a fresh install; p_beforeStart may set up saved prefs first.</summary>
	public GameHost(string p_scene = Scenes.Boot, Action p_beforeStart = null)
	{
		Engine.Reset();
		MobileNativeDialog.CloseAll();
		Scenes.RegisterAll();
		if (p_beforeStart != null) p_beforeStart();
		Engine.LoadScene(p_scene);
	}

	public bool Quit { get { return Engine.QuitRequested; } }

	public void Frame() { Engine.Frame(FrameTime); }

	public void Wait(float p_seconds)
	{
		int frames = (int)Math.Round(p_seconds / FrameTime);
		for (int i = 0; i < frames && !Quit; i++) Frame();
	}

	/// <summary>Runs one typed command; returns false for one it does not know.</summary>
	public bool Execute(string p_line)
	{
		string[] a = p_line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0 || a[0].StartsWith("#")) return true;
		switch (a[0] + "/" + (a.Length - 1))
		{
		case "wait/1": Wait(Number(a[1])); return true;
		case "tap/1": Finger(a[1], true, true); return true;
		case "down/1": Finger(a[1], true, false); return true;
		case "up/1": Finger(a[1], false, true); return true;
		case "touch/2": Tap(new Vector2(Number(a[1]), Number(a[2])), 1); return true;
		case "touch/3": Tap(new Vector2(Number(a[1]), Number(a[2])), (int)Number(a[3])); return true;
		case "swipe/4": Swipe(new Vector2(Number(a[1]), Number(a[2])), new Vector2(Number(a[3]), Number(a[4]))); return true;
		case "key/1": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true)); Frame(); return true;
		case "dialog/1":
			if (!MobileNativeDialog.Answer(a[1] == "yes" ? MNDialogResult.YES : MNDialogResult.NO)) Engine.Log("no dialog is open");
			Frame();
			return true;
		case "screen/2": Screen.width = (int)Number(a[1]); Screen.height = (int)Number(a[2]); Frame(); return true;
		case "focus/1": Focus(a[1] == "on"); return true;
		case "collide/2": return Contact(a[1], a[2], true);
		case "trigger/2": return Contact(a[1], a[2], false);
		case "show/0": Engine.Log(Show()); return true;
		case "prefs/0": Engine.Log(string.Join(Environment.NewLine, PlayerPrefs.All.Select(p => p.Key + " = " + p.Value))); return true;
		}
		Engine.Log("unknown command: " + p_line.Trim());
		return false;
	}

	static float Number(string p_text) { return float.Parse(p_text, CultureInfo.InvariantCulture); }

	/// <summary>Where the named active object is on screen: the centre of its collider, else its position.</summary>
	public static Vector2? ScreenPointOf(string p_name)
	{
		GameObject go = GameObject.Find(p_name);
		if (go == null || Camera.main == null) return null;
		Vector3 world = go.collider != null ? go.collider.bounds.center : go.transform.position;
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		return new Vector2(p.x, p.y);
	}

	Vector2 m_heldAt;

	void Finger(string p_name, bool p_down, bool p_up)
	{
		Vector2 position = m_heldAt;
		if (p_down)
		{
			Vector2? p = ScreenPointOf(p_name);
			if (p == null) { Engine.Log("not on screen: " + p_name); return; }
			position = m_heldAt = p.Value;
			Input.SetTouches(new Touch(0, position, TouchPhase.Began, 1));
			Frame();
			Input.SetTouches(new Touch(0, position, TouchPhase.Stationary, 1));
		}
		if (p_up)
		{
			Input.SetTouches(new Touch(0, position, TouchPhase.Ended, 1));
			Frame();
			Input.SetTouches();
		}
	}

	/// <summary>Going to the background cancels a finger that is down, as the device does.</summary>
	void Focus(bool p_on)
	{
		Engine.ApplicationPause(!p_on);
		if (!p_on && Input.touchCount > 0) Input.SetTouches(new Touch(0, m_heldAt, TouchPhase.Canceled, 1));
		Frame();
		Input.SetTouches();
	}

	void Tap(Vector2 p_position, int p_taps)
	{
		Input.SetTouches(new Touch(0, p_position, TouchPhase.Began, p_taps));
		Frame();
		Input.SetTouches(new Touch(0, p_position, TouchPhase.Ended, p_taps));
		Frame();
		Input.SetTouches();
	}

	void Swipe(Vector2 p_from, Vector2 p_to)
	{
		Input.SetTouches(new Touch(0, p_from, TouchPhase.Began, 1));
		Frame();
		Input.SetTouches(new Touch(0, p_to, new Vector2(p_to.x - p_from.x, p_to.y - p_from.y), TouchPhase.Moved, 1));
		Frame();
		Input.SetTouches(new Touch(0, p_to, TouchPhase.Ended, 1));
		Frame();
		Input.SetTouches();
	}

	/// <summary>
	/// The physics engine reports that A touched B: for a collision, A bounces off B (its velocity mirrored on
	/// the contact normal, from B toward A) and both sides get OnCollisionEnter with the contact point between
	/// them and the other's velocity relative to theirs; for a trigger, A entered trigger B, both are told.
	/// A switched-off collider takes no contact.
	/// </summary>
	bool Contact(string p_a, string p_b, bool p_collision)
	{
		GameObject a = GameObject.Find(p_a), b = GameObject.Find(p_b);
		if (a == null || b == null || a.collider == null || b.collider == null)
		{
			Engine.Log("no such object with a collider: " + (a == null || a.collider == null ? p_a : p_b));
			return true;
		}
		if (!a.collider.enabled || !b.collider.enabled)
		{
			Engine.Log("collider switched off: " + (a.collider.enabled ? p_b : p_a));
			return true;
		}
		if (!p_collision)
		{
			a.SendMessage("OnTriggerEnter", b.collider);
			b.SendMessage("OnTriggerEnter", a.collider);
			Frame();
			return true;
		}
		Bounds boundsA = a.collider.bounds, boundsB = b.collider.bounds;
		Vector3 onA = boundsA.ClosestPoint(boundsB.center), onB = boundsB.ClosestPoint(boundsA.center);
		Vector3 point = (onA + onB) * 0.5f;
		Vector3 normal = boundsA.center - onB;
		if (normal.magnitude < 1e-4f) normal = boundsA.center - boundsB.center;
		normal = normal.normalized;
		Vector3 velocityA = a.rigidbody != null ? a.rigidbody.velocity : Vector3.zero;
		Vector3 velocityB = b.rigidbody != null ? b.rigidbody.velocity : Vector3.zero;
		float into = Vector3.Dot(velocityA - velocityB, normal);
		if (a.rigidbody != null && into < 0) a.rigidbody.velocity = velocityA - normal * (2 * into);
		a.SendMessage("OnCollisionEnter", new Collision(b.collider, velocityB - velocityA, new[] { new ContactPoint(point, normal) }));
		b.SendMessage("OnCollisionEnter", new Collision(a.collider, velocityA - velocityB, new[] { new ContactPoint(point, -normal) }));
		Frame();
		return true;
	}

	/// <summary>A button squashed to nothing (scaled off) is not on screen.</summary>
	static bool Visible(GameObject p_button)
	{
		Vector3 scale = p_button.transform.lossyScale;
		return scale.x != 0 && scale.y != 0;
	}

	/// <summary>A button with what its children show: their texts, and "locked" under an active lock cover.</summary>
	static string Describe(GameObject p_button)
	{
		List<string> parts = new List<string>();
		foreach (Transform child in p_button.transform)
		{
			if (!child.gameObject.activeSelf) continue;
			tk2dTextMesh text = child.gameObject.GetComponent<tk2dTextMesh>();
			if (text != null) parts.Add(text.text);
			if (child.name == "lockedCover") parts.Add("locked");
		}
		return parts.Count == 0 ? p_button.name : p_button.name + " (" + string.Join(" ", parts) + ")";
	}

	/// <summary>The screen as text: scene, fade, substate, visible texts, buttons and playing sounds.</summary>
	public static string Show()
	{
		List<string> lines = new List<string>();
		lines.Add("scene: " + Engine.LoadedScene);
		if (iTween.CameraFadeAmount >= 0) lines.Add("fade: " + iTween.CameraFadeAmount.ToString("F2", CultureInfo.InvariantCulture));
		List<GameObject> active = Engine.Objects.Where(go => go.activeInHierarchy).ToList();
		foreach (GameObject go in active)
			foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
				foreach (string field in s_substateFields)
				{
					FieldInfo f = b.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					if (f != null) lines.Add("substate: " + f.GetValue(b));
				}
		List<GameObject> buttons = (PadUIControl.mInstance != null
			? PadUIControl.ActiveButtons.Select(b => b.m_button).Where(b => b.activeInHierarchy && Visible(b))
			: active.Where(go => go.collider != null && go.collider.enabled && Visible(go))).ToList();
		foreach (GameObject go in active)
		{
			tk2dTextMesh text = go.GetComponent<tk2dTextMesh>();
			if (text != null && text.color.a > 0 && !buttons.Contains(go.transform.parent != null ? go.transform.parent.gameObject : null))
				lines.Add("text " + go.name + ": " + text.text);
			else if (go.guiText != null && go.guiText.enabled)
				lines.Add("text " + go.name + ": " + go.guiText.text);
		}
		if (GameplayManagerScript.mInstance != null)
		{
			lines.Add("substate: " + GameplaySubstatesManager.GetCurrentGameplaySubstate());
			lines.Add("level: " + GameplayManagerScript.mInstance.GetCurrentLevel() + ", blocks left: " + GameplayManagerScript.mInstance.GetComponent<LevelControl>().m_blocksLeft
				+ (GameplayManagerScript.mInstance.IsPaused() ? ", paused" : ""));
		}
		lines.Add("buttons: " + string.Join(", ", buttons.Select(Describe)));
		lines.Add("playing: " + string.Join(", ", active.Where(go => go.GetComponents<AudioSource>().Any(s => s.isPlaying)).Select(go => go.name)));
		return string.Join(Environment.NewLine, lines);
	}
}
