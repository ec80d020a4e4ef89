// Replacement for the LeanTween tweening plugin: value tweens that send the current value by method name
// every frame, and moves along y, from the start value (taken when the delay is over) to exactly "to" over
// "time", linear unless an ease is set.
using System.Collections;
using UnityEngine;

public enum LeanTweenType { notUsed, linear, easeOutQuad, easeInQuad, easeInOutQuad }

public class LTDescr : MonoBehaviour
{
	/// <summary>The method that gets the value; null for a move along y.</summary>
	internal string m_method;
	internal float m_from, m_to, m_time, m_elapsed, m_delay;
	LeanTweenType m_ease = LeanTweenType.linear;
	bool m_begun;

	public LTDescr setEase(LeanTweenType p_ease) { m_ease = p_ease; return this; }
	public LTDescr setDelay(float p_delay) { m_delay = p_delay; return this; }

	void Update()
	{
		float delta = Time.deltaTime;
		if (m_delay > 0)
		{
			m_delay -= delta;
			if (m_delay > 0) return;
			delta = -m_delay;
			m_delay = 0;
		}
		if (!m_begun)
		{
			m_begun = true;
			if (m_method == null) m_from = transform.position.y;
		}
		m_elapsed += delta;
		float t = m_time <= 0 ? 1 : Mathf.Lerp(0, 1, m_elapsed / m_time);
		float value = m_from + (m_to - m_from) * Ease(t);
		if (m_method != null) SendMessage(m_method, value);
		else
		{
			Vector3 position = transform.position;
			position.y = value;
			transform.position = position;
		}
		if (t >= 1) Destroy(this);
	}

	float Ease(float t)
	{
		switch (m_ease)
		{
		case LeanTweenType.easeInQuad: return t * t;
		case LeanTweenType.easeOutQuad: return 1 - (1 - t) * (1 - t);
		case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
		default: return t;
		}
	}
}

public static class LeanTween
{
	public static LTDescr value(GameObject p_target, string p_callOnUpdate, float p_from, float p_to, float p_time, Hashtable p_optional)
	{
		LTDescr tween = p_target.AddComponent<LTDescr>();
		tween.m_method = p_callOnUpdate;
		tween.m_from = p_from;
		tween.m_to = p_to;
		tween.m_time = p_time;
		return tween;
	}

	public static LTDescr value(GameObject p_target, string p_callOnUpdate, float p_from, float p_to, float p_time)
	{
		return value(p_target, p_callOnUpdate, p_from, p_to, p_time, null);
	}

	/// <summary>Moves the object's world y to p_to over p_time.</summary>
	public static LTDescr moveY(GameObject p_target, float p_to, float p_time)
	{
		LTDescr tween = p_target.AddComponent<LTDescr>();
		tween.m_to = p_to;
		tween.m_time = p_time;
		return tween;
	}
}
