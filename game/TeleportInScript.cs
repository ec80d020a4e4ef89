using UnityEngine;

public class TeleportInScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Only tags containing "ball" are passed on, and the parent must hold a TeleportScript.
	/// </summary>
	void OnTriggerEnter(Collider collider) {
		if(collider.gameObject.tag.Contains("ball")) {
			transform.parent.GetComponent<TeleportScript>().BallEnteredIn(collider.gameObject, this.gameObject);
		}
	}
}
