// Replacement for the LeanTween tweening plugin: value tweens that send the current value by method name
// every frame, from "from" to exactly "to" over "time" (linear, LeanTween's default).
using System.Collections;
using UnityEngine;

public enum LeanTweenType { notUsed, linear, easeOutQuad, easeInQuad, easeInOutQuad }

public class LTDescr : MonoBehaviour
{
	internal string m_method;
	internal float m_from, m_to, m_time, m_elapsed;

	void Update()
	{
		m_elapsed += Time.deltaTime;
		float t = m_time <= 0 ? 1 : Mathf.Lerp(0, 1, m_elapsed / m_time);
		SendMessage(m_method, m_from + (m_to - m_from) * t);
		if (t >= 1) Destroy(this);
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
}
