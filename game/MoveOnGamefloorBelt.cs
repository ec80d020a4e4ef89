using UnityEngine;

public class MoveOnGamefloorBelt : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void FixedUpdate()
	{
		//translate right
		if(transform.position.x>=15||transform.position.x<=-15)
		{
			transform.Rotate(0,0,-5.0f,Space.World);
		}
		// Moves 0.11 units each physics step.
		transform.Translate(0.11f,0,0,Space.Self);
	}
}
