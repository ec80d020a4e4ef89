using UnityEngine;
using System.Collections;

/// <summary>
/// A level's scripted event: on its trigger, and after its delay, it starts the actions (DefaultAction)
/// of its objects, and finishes them after its duration when it has one. The trigger is the time since
/// the level's first launch, the destruction of given blocks, a ball hitting its switch or a ball
/// entering its trigger zone.
/// </summary>
public class ScriptedActionController : MonoBehaviour
{
	public enum triggerTypesEnum
	{
		TRIGGER_TIME,
		TRIGGER_BLOCKS_DESTROYED,
		TRIGGER_SWITCH,
		TRIGGER_ZONE
	}
	
	public triggerTypesEnum m_trigger;
	public float m_delay = 0.0f;
	
	/// <summary>
	/// 0 leaves the actions running.
	/// </summary>
	public float m_duration = 0.0f;
	
	public GameObject[] m_actionObjects;
	
	/// <summary>
	/// TRIGGER_BLOCKS_DESTROYED: fires once all of these are destroyed.
	/// </summary>
	public GameObject[] m_blocks;
	
	/// <summary>
	/// TRIGGER_SWITCH: the switch; TRIGGER_ZONE: the trigger zone.
	/// </summary>
	public GameObject m_triggerObject;
	
	private bool m_timerRunning = false;
	private float m_timerStartTime = 0.0f;
	private int m_blocksDestroyed = 0;
	private bool m_fired = false;
	private bool m_running = false;
	private int m_firing = 0;
	
	public void ResetTimer()
	{
		m_timerRunning = true;
		m_timerStartTime = Time.time;
	}
	
	void Update()
	{
		if(m_trigger == triggerTypesEnum.TRIGGER_TIME && m_timerRunning && m_fired == false && Time.time - m_timerStartTime >= m_delay)
		{
			m_fired = true;
			StartCoroutine(RunActions(m_firing, 0.0f));
		}
	}
	
	public void BlockDestroyed(GameObject p_block)
	{
		if(m_trigger == triggerTypesEnum.TRIGGER_BLOCKS_DESTROYED && System.Array.IndexOf(m_blocks, p_block) >= 0)
		{
			m_blocksDestroyed++;
			if(m_blocksDestroyed == m_blocks.Length)
			{
				Fire();
			}
		}
	}
	
	public void SwitchSwitched(GameObject p_switch)
	{
		if(m_trigger == triggerTypesEnum.TRIGGER_SWITCH && p_switch == m_triggerObject)
		{
			Fire();
		}
	}
	
	public void TriggerEnter(GameObject p_other)
	{
		if(m_trigger == triggerTypesEnum.TRIGGER_ZONE && p_other == m_triggerObject)
		{
			Fire();
		}
	}
	
	private void Fire()
	{
		if(m_fired)
			return;
		
		m_fired = true;
		StartCoroutine(RunActions(m_firing, m_delay));
	}
	
	IEnumerator RunActions(int p_firing, float p_delay)
	{
		if(p_delay > 0.0f)
		{
			yield return new WaitForSeconds(p_delay);
		}
		if(p_firing != m_firing)
			yield break;
		
		m_running = true;
		foreach(GameObject actionObject in m_actionObjects)
		{
			foreach(DefaultAction action in actionObject.GetComponents<DefaultAction>())
			{
				action.InitAction();
			}
		}
		
		if(m_duration > 0.0f)
		{
			yield return new WaitForSeconds(m_duration);
			if(p_firing == m_firing)
			{
				FinishActions();
			}
		}
	}
	
	private void FinishActions()
	{
		m_running = false;
		foreach(GameObject actionObject in m_actionObjects)
		{
			foreach(DefaultAction action in actionObject.GetComponents<DefaultAction>())
			{
				action.FinishAction();
			}
		}
	}
	
	/// <summary>
	/// Finishes what it started and waits for its trigger again; the clock waits for the next launch.
	/// </summary>
	public void Reset()
	{
		if(m_running)
		{
			FinishActions();
		}
		m_firing++;
		m_fired = false;
		m_timerRunning = false;
		m_blocksDestroyed = 0;
	}
}
