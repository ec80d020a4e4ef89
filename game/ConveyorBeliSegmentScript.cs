using UnityEngine;

/// <summary>
/// Has no behaviour of its own; the collision handler is empty.
/// </summary>
public class ConveyorBeliSegmentScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionEnter(Collision collision)
	{
	}
}
