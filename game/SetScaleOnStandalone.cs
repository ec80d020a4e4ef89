/*
 * Holds a sprite-scale flag and a target scale for the inspector; Awake and Update are empty.
 */
using UnityEngine;

public class SetScaleOnStandalone : MonoBehaviour {
	
	public bool m_changeTK2DSpriteScale = true;
	public Vector3 m_targetScale = new Vector3(1, 1, 1);
	
	void Awake () {
	}
	
	void Update () {
	}
}
