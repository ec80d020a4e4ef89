using UnityEngine;

public class RotateObject : MonoBehaviour {

	public float speed = 0.1f;
	
	public int direction;
	
	private int m_frameCounter;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void FixedUpdate()
	{
		// Even values of direction spin positively about world Y, odd ones negatively, by speed
		// degrees per physics step.
		if(direction%2==0)
		{
			rigidbody.transform.Rotate(0.0f, speed, 0.0f,Space.World);
		}
		else
		{
			rigidbody.transform.Rotate(0.0f, -speed, 0.0f,Space.World);
		}
	}
}
