// Replacement for the iTween tweening plugin: the calls the game makes, as real tweens over frames.
// Each tween is a component on its target that eases from the value at its start (after the delay) to the
// target over "time", ends exactly on the target and then sends "oncomplete" by name ("looptype" loop
// restarts it, pingPong runs it back and forth until stopped). Colour tweens and fades act on the renderer's
// material, GUIText, tk2d sprite and text and light colours of the object and, unless "includechildren" is false, of
// its children (whose tweens send no callbacks). Nothing is drawn: the camera fade is an object whose
// material alpha is the darkness.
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

	enum Kind { Move, MoveBy, Rotate, RotateBy, Scale, Color, Fade, Punch }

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

	public static void ColorTo(GameObject p_target, Hashtable p_args) { LaunchTree(p_target, Kind.Color, Clean(p_args)); }

	public static void FadeTo(GameObject p_target, float p_alpha, float p_time) { FadeTo(p_target, Args("alpha", p_alpha, "time", p_time)); }

	/// <summary>Tweens the colour alpha to "alpha" (or "amount").</summary>
	public static void FadeTo(GameObject p_target, Hashtable p_args)
	{
		p_args = Clean(p_args);
		if (!p_args.ContainsKey("amount")) p_args["amount"] = p_args["alpha"];
		LaunchTree(p_target, Kind.Fade, p_args);
	}

	/// <summary>Sets the alpha of the object and its children at once, then tweens each back to the alpha it had.</summary>
	public static void FadeFrom(GameObject p_target, float p_alpha, float p_time) { FadeFrom(p_target, p_alpha, p_time, false); }

	static void FadeFrom(GameObject p_target, float p_alpha, float p_time, bool p_isChild)
	{
		Hashtable args = Args("amount", ColorOf(p_target).a, "time", p_time);
		if (p_isChild) args["ischild"] = true;
		SetAlpha(p_target, p_alpha);
		Launch(p_target, Kind.Fade, args);
		foreach (Transform child in p_target.transform) FadeFrom(child.gameObject, p_alpha, p_time, true);
	}

	/// <summary>Called every frame: moves the alpha of the object and its children a step toward "alpha" (or "amount"),
	/// smoothed over 5% of "time" as iTween's ColorUpdate does.</summary>
	public static void FadeUpdate(GameObject p_target, Hashtable p_args)
	{
		p_args = Clean(p_args);
		float alpha = (float)(p_args.ContainsKey("alpha") ? p_args["alpha"] : p_args["amount"]);
		float smoothTime = (p_args.ContainsKey("time") ? (float)p_args["time"] : 1) * 0.05f;
		bool children = !p_args.ContainsKey("includechildren") || (bool)p_args["includechildren"];
		FadeStep(p_target, alpha, smoothTime, children);
	}

	static void FadeStep(GameObject p_target, float p_alpha, float p_smoothTime, bool p_children)
	{
		if (p_children)
			foreach (Transform child in p_target.transform) FadeStep(child.gameObject, p_alpha, p_smoothTime, true);
		SetAlpha(p_target, SmoothDamp(ColorOf(p_target).a, p_alpha, p_smoothTime, Time.deltaTime));
	}

	/// <summary>Shakes the position by p_amount in local axes, dying away to where it was (iTween's punch curve).</summary>
	public static void PunchPosition(GameObject p_target, Vector3 p_amount, float p_time)
	{
		Launch(p_target, Kind.Punch, Args("amount", p_amount, "time", p_time, "easetype", EaseType.punch));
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

	/// <summary>Launches on the object and, unless "includechildren" is false, on its children, as callback-less tweens.</summary>
	static void LaunchTree(GameObject p_target, Kind p_kind, Hashtable p_args)
	{
		Launch(p_target, p_kind, p_args);
		if (p_args.ContainsKey("includechildren") && !(bool)p_args["includechildren"]) return;
		Hashtable childArgs = (Hashtable)p_args.Clone();
		childArgs["ischild"] = true;
		foreach (Transform child in p_target.transform) LaunchTree(child.gameObject, p_kind, childArgs);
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
		if (m_args.ContainsKey("oncomplete") && !m_args.ContainsKey("ischild"))
		{
			GameObject target = m_args.ContainsKey("oncompletetarget") ? (GameObject)m_args["oncompletetarget"] : gameObject;
			if (target != null) target.SendMessage((string)m_args["oncomplete"], m_args["oncompleteparams"]);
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
			if (other != this && other.m_running && Family(other.m_kind) == Family(m_kind)) Stop(other);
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
			m_fromColor = ColorOf(gameObject);
			m_toColor = (Color)m_args["color"];
			break;
		case Kind.Fade:
			m_from = new Vector3(ColorOf(gameObject).a, 0, 0);
			m_to = new Vector3((float)m_args["amount"], 0, 0);
			break;
		case Kind.Punch:
			m_from = Vector3.zero;
			m_to = (Vector3)m_args["amount"];
			break;
		}
	}

	/// <summary>A fade is a colour tween, as in iTween: each stops the other.</summary>
	static Kind Family(Kind p_kind) { return p_kind == Kind.Fade ? Kind.Color : p_kind; }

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

	/// <summary>The object's colour: its GUIText, renderer material, tk2d sprite or light, in that order; white when none.</summary>
	static Color ColorOf(GameObject p_target)
	{
		tk2dBaseSprite sprite = p_target.GetComponent<tk2dBaseSprite>();
		if (p_target.guiText != null) return p_target.guiText.color;
		if (p_target.renderer != null) return p_target.renderer.material.color;
		if (sprite != null) return sprite.color;
		if (p_target.GetComponent<tk2dTextMesh>() != null) return p_target.GetComponent<tk2dTextMesh>().color;
		if (p_target.light != null) return p_target.light.color;
		return Color.white;
	}

	static void SetColor(GameObject p_target, Color p_color)
	{
		tk2dBaseSprite sprite = p_target.GetComponent<tk2dBaseSprite>();
		if (p_target.guiText != null) p_target.guiText.color = p_color;
		if (p_target.renderer != null) p_target.renderer.material.color = p_color;
		if (sprite != null) sprite.color = p_color;
		if (p_target.GetComponent<tk2dTextMesh>() != null) p_target.GetComponent<tk2dTextMesh>().color = p_color;
		if (p_target.light != null) p_target.light.color = p_color;
	}

	/// <summary>Sets the alpha of each colour the object holds, keeping its red, green and blue.</summary>
	static void SetAlpha(GameObject p_target, float p_alpha)
	{
		tk2dBaseSprite sprite = p_target.GetComponent<tk2dBaseSprite>();
		if (p_target.guiText != null) p_target.guiText.color = WithAlpha(p_target.guiText.color, p_alpha);
		if (p_target.renderer != null) p_target.renderer.material.color = WithAlpha(p_target.renderer.material.color, p_alpha);
		if (sprite != null) sprite.color = WithAlpha(sprite.color, p_alpha);
		tk2dTextMesh text = p_target.GetComponent<tk2dTextMesh>();
		if (text != null) text.color = WithAlpha(text.color, p_alpha);
		if (p_target.light != null) p_target.light.color = WithAlpha(p_target.light.color, p_alpha);
	}

	static Color WithAlpha(Color p_color, float p_alpha) { return new Color(p_color.r, p_color.g, p_color.b, p_alpha); }

	/// <summary>Unity's SmoothDamp from rest (iTween's update calls start each step at zero speed).</summary>
	static float SmoothDamp(float p_current, float p_target, float p_smoothTime, float p_deltaTime)
	{
		float omega = 2 / Math.Max(0.0001f, p_smoothTime);
		float x = omega * p_deltaTime;
		float exp = 1 / (1 + x + 0.48f * x * x + 0.235f * x * x * x);
		float change = p_current - p_target;
		float output = p_target + (change + omega * change * p_deltaTime) * exp;
		if (p_target - p_current > 0 == output > p_target) output = p_target;
		return output;
	}

	/// <summary>iTween's punch: a sine of period 0.3 decaying as 2^(-10 t), zero at both ends.</summary>
	static float Punch(float p_amplitude, float t)
	{
		if (t <= 0 || t >= 1) return 0;
		return p_amplitude * (float)(Math.Pow(2, -10 * t) * Math.Sin(t * 2 * Math.PI / 0.3));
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
			SetColor(gameObject, Color.Lerp(m_fromColor, m_toColor, p_eased));
			break;
		case Kind.Fade:
			SetAlpha(gameObject, v.x);
			break;
		case Kind.Punch:
			Vector3 offset = new Vector3(Punch(m_to.x, p_eased), Punch(m_to.y, p_eased), Punch(m_to.z, p_eased));
			t.Translate(offset - m_applied, Space.Self);
			m_applied = offset;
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
