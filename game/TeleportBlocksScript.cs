/*
 * Moves obstacles and blocks sideways between this object's child triggers. Start adds a
 * TeleportBlocksInScript to each child, and that script reports entering objects to
 * ObstacleEnteredIn. ObstacleEnteredIn picks a random child other than the entered one and copies
 * that child's x, keeping the object's y and z.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TeleportBlocksScript : MonoBehaviour {

	private List<GameObject> m_InOuts;
	/// <summary>
	/// Maps each teleported object to the Time.time of its last teleport.
	/// </summary>
	private Hashtable m_lastTeleportTimes;
	public bool m_enabled = true;
	private float m_delayBetweenAllowedTeleports = 3.0f;
	
	// Use this for initialization
	void Start () {
		m_InOuts = new List<GameObject>();
		
		foreach(Transform child in gameObject.transform) {
			child.gameObject.AddComponent<TeleportBlocksInScript>();
			m_InOuts.Add(child.gameObject);
		}
		
		m_lastTeleportTimes = new Hashtable();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void FixedUpdate() {
	}

	public void ObstacleEnteredIn(GameObject p_obstacle, GameObject p_inObj) {
		// A teleport is allowed when the object has never teleported, or when its last teleport
		// was at least the delay ago. For example, an object moved at 5.0 s is ignored until
		// Time.time reaches 8.0 s.
		if((m_lastTeleportTimes.ContainsKey(p_obstacle) && Time.time - (float)m_lastTeleportTimes[p_obstacle] >= m_delayBetweenAllowedTeleports) || !m_lastTeleportTimes.ContainsKey(p_obstacle)) {
			GameObject exitObj = m_InOuts[UnityEngine.Random.Range(0, m_InOuts.Count)];
	
			while(p_inObj == exitObj) {
				exitObj = m_InOuts[UnityEngine.Random.Range(0, m_InOuts.Count)];
			}
			
			float obstacleY = p_obstacle.transform.position.y;
			float obstacleZ = p_obstacle.transform.position.z;
	
			p_obstacle.transform.position = new Vector3(exitObj.transform.position.x, obstacleY, obstacleZ);
			
			if(m_lastTeleportTimes.ContainsKey(p_obstacle)) {
				m_lastTeleportTimes[p_obstacle] = Time.time;
			}
			else {
				m_lastTeleportTimes.Add(p_obstacle, Time.time);
			}
		}
	}
}
