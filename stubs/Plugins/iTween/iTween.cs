// Replacement for the iTween tweening plugin: the calls the game makes, as real tweens over frames.
// Each tween is a component on its target that eases from the value at its start (after the delay) to the
// target over "time", ends exactly on the target and then sends "oncomplete" by name. Nothing is drawn:
// the camera fade is an object whose material alpha is the darkness.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart,
		easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo,
		easeOutExpo, easeInOutExpo, easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce,
		easeInOutBounce, easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic, punch
	}

	public enum LoopType { none, loop, pingPong }

	enum Kind { Move, MoveBy, Rotate, RotateBy, Scale, Color }

	static GameObject s_cameraFade;

	Kind m_kind;
	Hashtable m_args;
	float m_time, m_delay, m_elapsed, m_lastRealtime;
	bool m_running, m_isLocal, m_ignoreTimeScale;
	LoopType m_loop;
	EaseType m_ease;
	Vector3 m_from, m_to, m_applied;
	Color m_fromColor, m_toColor;

	// ---- camera fade ----

	public static GameObject CameraFadeAdd() { return CameraFadeAdd(null, 0); }

	public static GameObject CameraFadeAdd(Texture2D p_texture, int p_depth)
	{
		if (s_cameraFade != null) return s_cameraFade;
		s_cameraFade = new GameObject("iTween Camera Fade");
		s_cameraFade.AddComponent<Renderer>().material.color = new Color(0, 0, 0, 0);
		return s_cameraFade;
	}

	public static void CameraFadeDestroy()
	{
		if (s_cameraFade != null) Destroy(s_cameraFade);
		s_cameraFade = null;
	}

	/// <summary>Darkness of the camera fade, 0 clear to 1 black; -1 when there is none.</summary>
	public static float CameraFadeAmount { get { return s_cameraFade != null ? s_cameraFade.renderer.material.color.a : -1; } }

	public static void CameraFadeTo(float p_amount, float p_time) { CameraFadeTo(Args("amount", p_amount, "time", p_time)); }

	public static void CameraFadeTo(Hashtable p_args)
	{
		if (s_cameraFade == null) return;
		p_args = Clean(p_args);
		p_args["color"] = new Color(0, 0, 0, (float)p_args["amount"]);
		Launch(s_cameraFade, Kind.Color, p_args);
	}

	public static void CameraFadeFrom(float p_amount, float p_time) { CameraFadeFrom(Args("amount", p_amount, "time", p_time)); }

	public static void CameraFadeFrom(Hashtable p_args)
	{
		if (s_cameraFade == null) return;
		p_args = Clean(p_args);
		Material material = s_cameraFade.renderer.material;
		p_args["color"] = material.color;
		material.color = new Color(0, 0, 0, (float)p_args["amount"]);
		Launch(s_cameraFade, Kind.Color, p_args);
	}

	// ---- object tweens ----

	public static void ColorTo(GameObject p_target, Color p_color, float p_time) { ColorTo(p_target, Args("color", p_color, "time", p_time)); }

	public static void ColorTo(GameObject p_target, Hashtable p_args)
	{
		p_args = Clean(p_args);
		Launch(p_target, Kind.Color, p_args);
		foreach (Transform child in p_target.transform) ColorTo(child.gameObject, p_args);
	}

	public static void MoveTo(GameObject p_target, Vector3 p_position, float p_time) { MoveTo(p_target, Args("position", p_position, "time", p_time)); }
	public static void MoveTo(GameObject p_target, Hashtable p_args) { Launch(p_target, Kind.Move, Clean(p_args)); }

	public static void MoveBy(GameObject p_target, Vector3 p_amount, float p_time) { MoveBy(p_target, Args("amount", p_amount, "time", p_time)); }
	public static void MoveBy(GameObject p_target, Hashtable p_args) { Launch(p_target, Kind.MoveBy, Clean(p_args)); }

	public static void RotateTo(GameObject p_target, Vector3 p_rotation, float p_time) { RotateTo(p_target, Args("rotation", p_rotation, "time", p_time)); }
	public static void RotateTo(GameObject p_target, Hashtable p_args) { Launch(p_target, Kind.Rotate, Clean(p_args)); }

	/// <summary>"amount" is in whole turns, as in iTween.</summary>
	public static void RotateBy(GameObject p_target, Hashtable p_args) { Launch(p_target, Kind.RotateBy, Clean(p_args)); }

	public static void ScaleTo(GameObject p_target, Vector3 p_scale, float p_time) { ScaleTo(p_target, Args("scale", p_scale, "time", p_time)); }
	public static void ScaleTo(GameObject p_target, Hashtable p_args) { Launch(p_target, Kind.Scale, Clean(p_args)); }

	/// <summary>Sets the scale at once, then tweens back to the scale the object had.</summary>
	public static void ScaleFrom(GameObject p_target, Vector3 p_scale, float p_time)
	{
		Vector3 original = p_target.transform.localScale;
		p_target.transform.localScale = p_scale;
		ScaleTo(p_target, Args("scale", original, "time", p_time));
	}

	public static void Stop(GameObject p_target)
	{
		foreach (iTween tween in p_target.GetComponents<iTween>()) Stop(tween);
	}

	public static float FloatUpdate(float p_current, float p_target, float p_speed)
	{
		return p_current + (p_target - p_current) * p_speed * Time.deltaTime;
	}

	// ---- engine ----

	static Hashtable Args(params object[] p_pairs)
	{
		Hashtable args = new Hashtable();
		for (int i = 0; i < p_pairs.Length; i += 2) args[p_pairs[i]] = p_pairs[i + 1];
		return args;
	}

	/// <summary>Lower-cases the keys and turns whole and double numbers into floats, as iTween does.</summary>
	static Hashtable Clean(Hashtable p_args)
	{
		Hashtable clean = new Hashtable();
		foreach (DictionaryEntry e in p_args)
		{
			object value = e.Value;
			if (value is int || value is double) value = Convert.ToSingle(value);
			clean[((string)e.Key).ToLowerInvariant()] = value;
		}
		return clean;
	}

	static void Launch(GameObject p_target, Kind p_kind, Hashtable p_args)
	{
		iTween tween = p_target.AddComponent<iTween>();
		tween.m_kind = p_kind;
		tween.m_args = p_args;
		tween.m_time = p_args.ContainsKey("time") ? (float)p_args["time"] : 1;
		tween.m_delay = p_args.ContainsKey("delay") ? (float)p_args["delay"] : 0;
		tween.m_ease = p_args.ContainsKey("easetype") ? (EaseType)p_args["easetype"] : EaseType.easeOutExpo;
		tween.m_isLocal = p_args.ContainsKey("islocal") && (bool)p_args["islocal"];
		tween.m_ignoreTimeScale = p_args.ContainsKey("ignoretimescale") && (bool)p_args["ignoretimescale"];
		object loop = p_args["looptype"];
		tween.m_loop = loop is LoopType ? (LoopType)loop : loop is string ? (LoopType)Enum.Parse(typeof(LoopType), (string)loop, true) : LoopType.none;
		tween.m_lastRealtime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		float delta = m_ignoreTimeScale ? Time.realtimeSinceStartup - m_lastRealtime : Time.deltaTime;
		m_lastRealtime = Time.realtimeSinceStartup;
		if (!m_running)
		{
			m_delay -= delta;
			if (m_delay > 0) return;
			delta = -m_delay;
			BeginTween();
		}
		m_elapsed += delta;
		float t = m_time <= 0 ? 1 : Math.Min(1, m_elapsed / m_time);
		Apply(Ease(m_ease, t));
		if (t < 1) return;
		if (m_args.ContainsKey("oncomplete"))
		{
			GameObject target = m_args.ContainsKey("oncompletetarget") ? (GameObject)m_args["oncompletetarget"] : gameObject;
			target.SendMessage((string)m_args["oncomplete"]);
		}
		if (!m_running || this == null) return;
		if (m_loop == LoopType.none)
		{
			Stop(this);
			return;
		}
		m_elapsed = 0;
		m_applied = Vector3.zero;
		if (m_loop == LoopType.pingPong)
		{
			Vector3 v = m_from; m_from = m_to; m_to = v;
			Color c = m_fromColor; m_fromColor = m_toColor; m_toColor = c;
			if (m_kind == Kind.MoveBy || m_kind == Kind.RotateBy) m_to = -m_from;
		}
	}

	/// <summary>Takes the start values and stops older tweens of the same kind on this object.</summary>
	void BeginTween()
	{
		m_running = true;
		foreach (iTween other in GetComponents<iTween>())
			if (other != this && other.m_running && other.m_kind == m_kind) Stop(other);
		Transform t = transform;
		switch (m_kind)
		{
		case Kind.Move:
			m_from = m_isLocal ? t.localPosition : t.position;
			m_to = (Vector3)m_args["position"];
			break;
		case Kind.Rotate:
			m_from = m_isLocal ? t.localEulerAngles : t.eulerAngles;
			m_to = (Vector3)m_args["rotation"];
			m_to = new Vector3(Nearest(m_from.x, m_to.x), Nearest(m_from.y, m_to.y), Nearest(m_from.z, m_to.z));
			break;
		case Kind.Scale:
			m_from = t.localScale;
			m_to = (Vector3)m_args["scale"];
			break;
		case Kind.MoveBy:
			m_from = Vector3.zero;
			m_to = (Vector3)m_args["amount"];
			break;
		case Kind.RotateBy:
			m_from = Vector3.zero;
			m_to = (Vector3)m_args["amount"] * 360f;
			break;
		case Kind.Color:
			m_fromColor = CurrentColor();
			m_toColor = (Color)m_args["color"];
			break;
		}
	}

	static void Stop(iTween p_tween)
	{
		p_tween.m_running = false;
		p_tween.enabled = false;
		Destroy(p_tween);
	}

	static float Nearest(float p_from, float p_to)
	{
		float d = (p_to - p_from) % 360f;
		if (d > 180) d -= 360;
		if (d < -180) d += 360;
		return p_from + d;
	}

	Color CurrentColor()
	{
		if (renderer != null) return renderer.material.color;
		if (light != null) return light.color;
		return Color.white;
	}

	void Apply(float p_eased)
	{
		Transform t = transform;
		Vector3 v = m_from + (m_to - m_from) * p_eased;
		switch (m_kind)
		{
		case Kind.Move:
			if (m_isLocal) t.localPosition = v; else t.position = v;
			break;
		case Kind.Rotate:
			if (m_isLocal) t.localEulerAngles = v; else t.eulerAngles = v;
			break;
		case Kind.Scale:
			t.localScale = v;
			break;
		case Kind.MoveBy:
			t.Translate(v - m_applied, m_args.ContainsKey("space") ? (Space)m_args["space"] : Space.Self);
			m_applied = v;
			break;
		case Kind.RotateBy:
			t.Rotate(v - m_applied, m_isLocal ? Space.Self : Space.World);
			m_applied = v;
			break;
		case Kind.Color:
			Color c = Color.Lerp(m_fromColor, m_toColor, p_eased);
			if (renderer != null) renderer.material.color = c;
			if (light != null) light.color = c;
			break;
		}
	}

	/// <summary>Penner's curves for the power, sine, expo and circ families; the springy ones run linear here.</summary>
	static float Ease(EaseType p_ease, float t)
	{
		string name = p_ease.ToString();
		Func<float, float> easeIn;
		if (name.EndsWith("Quad")) easeIn = x => x * x;
		else if (name.EndsWith("Cubic")) easeIn = x => x * x * x;
		else if (name.EndsWith("Quart")) easeIn = x => x * x * x * x;
		else if (name.EndsWith("Quint")) easeIn = x => x * x * x * x * x;
		else if (name.EndsWith("Sine")) easeIn = x => 1 - (float)Math.Cos(x * Math.PI / 2);
		else if (name.EndsWith("Expo")) easeIn = x => x <= 0 ? 0 : (float)Math.Pow(2, 10 * (x - 1));
		else if (name.EndsWith("Circ")) easeIn = x => 1 - (float)Math.Sqrt(1 - x * x);
		else return t;
		if (name.StartsWith("easeInOut")) return t < 0.5f ? easeIn(2 * t) / 2 : 1 - easeIn(2 - 2 * t) / 2;
		if (name.StartsWith("easeOut")) return t >= 1 ? 1 : 1 - easeIn(1 - t);
		return t >= 1 ? 1 : easeIn(t);
	}
}
