using UnityEngine;
using System.Collections;

public class MenuBGRotate : MonoBehaviour {

	// Use this for initialization
	void Start () {
		RotateRandomly();
	}
	
	void FixedUpdate () {
	
	}

	/// <summary>
	/// rotates to a random position with an ease to and from movement
	/// </summary>
	void RotateRandomly()
	{
		Hashtable hTable = new Hashtable();

		// Each axis targets a random angle in [-15, 14] (z in [-5, 4]) offset by the local
		// position; int Random.Range excludes the max.
		hTable.Add("rotation", new Vector3(Random.Range(0, 30) - 15 - transform.localPosition.x, Random.Range(0, 30) - 15 - transform.localPosition.y, Random.Range(0, 10) - 5  - transform.localPosition.z));
		
		// Duration is a whole number of seconds, 10 to 19.
		hTable.Add("time", Random.Range(10, 20));

		hTable.Add("islocal", true);
		hTable.Add("easetype", iTween.EaseType.easeInOutQuad);
		hTable.Add("loopType", "pingPong");

		// Each finished tween calls this method again, giving an endless chain of new random
		// rotations.
		hTable.Add("oncomplete", "RotateRandomly");
		hTable.Add("oncompletetarget", gameObject);

		iTween.RotateTo(gameObject, hTable);
	}
}
