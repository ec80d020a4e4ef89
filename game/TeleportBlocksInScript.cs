using UnityEngine;

public class TeleportBlocksInScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Any tag that contains either substring counts, so names like "obstacleBig" match too.
	/// </summary>
	void OnTriggerEnter(Collider collider) {
		if(collider.gameObject.tag.Contains("obstacle") || collider.gameObject.tag.Contains("Block")) {
			transform.parent.GetComponent<TeleportBlocksScript>().ObstacleEnteredIn(collider.gameObject, this.gameObject);
		}
	}
}
