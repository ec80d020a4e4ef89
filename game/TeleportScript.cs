/*
 * Teleports balls from entry child objects to a random exit child other than the one entered,
 * while the action is enabled. Start sorts the active children. With two-way teleport, each child
 * is both entry and exit. Otherwise, names containing IN become entries, checked first, and names
 * containing OUT become exits. Only entries get a TeleportInScript, which calls BallEnteredIn.
 * InitAction and FinishAction switch teleporting on and off.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TeleportScript : DefaultAction {

	public bool m_bothDirectionTeleport = false;

	private List<GameObject> m_Ins;
	private List<GameObject> m_Outs;

	private float m_lastTeleportTime;
	public bool m_enabled = true;
	private float m_delayBetweenAllowedTeleports = 0.1f;

	// Use this for initialization
	void Start () {
		m_Ins = new List<GameObject>();
		m_Outs = new List<GameObject>();
		
		foreach(Transform child in gameObject.transform) {
			if(child.gameObject.activeInHierarchy) {
				if(m_bothDirectionTeleport) {
					child.gameObject.AddComponent<TeleportInScript>();
					m_Ins.Add (child.gameObject);
					m_Outs.Add (child.gameObject);	
				}
				else if(child.name.Contains("IN")) {
					child.gameObject.AddComponent<TeleportInScript>();
					m_Ins.Add (child.gameObject);
				}
				else if(child.name.Contains("OUT")) {
					m_Outs.Add (child.gameObject);	
				}
			}
		}
		
		m_lastTeleportTime = Time.time;

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void FixedUpdate() {
	}

	public void BallEnteredIn(GameObject p_ball, GameObject p_inObj) {
		if(!m_enabled)
			return;
		
		// One timestamp is shared by all balls, so any teleport within 0.1 s of the previous one
		// is skipped.
		if(Time.time - m_lastTeleportTime >= m_delayBetweenAllowedTeleports) {
			GameObject exitObj = m_Outs[UnityEngine.Random.Range(0, m_Outs.Count)];
			
			while(exitObj == p_inObj) {
				exitObj = m_Outs[UnityEngine.Random.Range(0, m_Outs.Count)];
			}
			
			p_ball.transform.position = exitObj.transform.position;
			m_lastTeleportTime = Time.time;
		}
		
		// The sound plays on every enabled entry, even when the delay skipped the teleport.
		GameplayManagerScript.mInstance.gameObject.GetComponent<SoundsManager>().PlayTeleportSound(p_inObj.transform.position);
	}

	override public void InitAction() {
		m_enabled = true;
	}

	override public void FinishAction() {
		m_enabled = false;
	}
}
