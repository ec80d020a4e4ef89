/*
 * Fades this object's material alpha with the speed of its parent's rigidbody, or else its
 * grandparent's, so a moving piece glows and a still one fades out. Each frame it first matches
 * renderer.enabled to whether alpha is zero. It then checks parent linear, parent angular,
 * grandparent linear and grandparent angular velocity in that order, and the first nonzero one
 * sets an iTween fade target and returns. When none of them moves, alpha fades to 0 over three
 * seconds, and the renderer is then switched off.
 */
using UnityEngine;
using System.Collections;

public class MovableObjectFlashScript : MonoBehaviour {
	
	/// <summary>
	/// Holds the last value given to renderer.enabled so the renderer is only toggled when that
	/// value changes.
	/// </summary>
	private bool m_rendererEnabled = false;

	private float m_targetAlpha = 128;
	
	/// <summary>
	/// Turns speed into a brightness on a 0–255 scale; angular speed is scaled a further 8 times.
	/// </summary>
	public float m_lightnessMultipler = 6; 
	
	// Use this for initialization
	void Start () {
		m_rendererEnabled = false;
		gameObject.renderer.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		// A fully transparent object is hidden instead of drawn at zero alpha; the three-second
		// fade to 0 below is what brings alpha here.
		if(gameObject.renderer.material.color.a == 0)
		{
			if(m_rendererEnabled == true)
			{
				m_rendererEnabled = false;
				gameObject.renderer.enabled = false;
			}
		}
		else
		{
			if(m_rendererEnabled == false)
			{
				m_rendererEnabled = true;
				gameObject.renderer.enabled = true;
			}
		}
		
		// The object must have a parent, since transform.parent is read without a check.
		bool objectMoving = false;
		// PAD SPEED CHECK
		if(transform.parent.rigidbody != null)
		{
			// SPEED CHECK
			if(transform.parent.rigidbody.velocity != Vector3.zero)
			{
				float temp_velocity = Mathf.Abs(transform.parent.rigidbody.velocity.magnitude);
				
				// Example: speed 10 with multiplier 6 gives 60, so alpha is 60/255 ≈ 0.24; speed
				// 40 gives 240, which is clamped to 196, so alpha ≈ 0.77.
				float targetColorChange = temp_velocity * m_lightnessMultipler;
				if(targetColorChange >= 196) targetColorChange = 196;
				Hashtable tempArgs = new Hashtable();
				tempArgs.Add("alpha", targetColorChange/255); 
				tempArgs.Add("time", 1.0f);
										
				// FadeUpdate gets a new target every frame, so alpha follows the speed with a
				// one-second ease instead of jumping.
				iTween.FadeUpdate(this.gameObject, tempArgs);
				objectMoving = true;
				return;
			}
			else
			// ANGULAR SPEED CHECK
			if(transform.parent.rigidbody.angularVelocity != Vector3.zero)
			{
				float temp_velocity = Mathf.Abs(transform.parent.rigidbody.angularVelocity.magnitude);
				
				// Angular speed is in radians per second, so it gets the extra factor: 2 rad/s × 6
				// × 8 = 96, so alpha ≈ 0.38.
				float targetColorChange = temp_velocity * m_lightnessMultipler * 8;
				if(targetColorChange >= 196) targetColorChange = 196;
				Hashtable tempArgs = new Hashtable();
				tempArgs.Add("alpha", targetColorChange/255); 
				tempArgs.Add("time", 1.0f);
										
				iTween.FadeUpdate(this.gameObject, tempArgs);
				objectMoving = true;
				return;
			}
		}
		
		// BALL SPEED CHECK
		if(transform.parent.transform.parent != null 
			&& transform.parent.transform.parent.rigidbody != null)
		{
			// SPEED CHECK
			if(transform.parent.transform.parent.rigidbody.velocity != Vector3.zero)
			{
				// This is reached only when the parent has no rigidbody or is fully at rest; the
				// grandparent is null-checked before use.
				float temp_velocity = Mathf.Abs(transform.parent.transform.parent.rigidbody.velocity.magnitude);
				
				float targetColorChange = temp_velocity * m_lightnessMultipler;
				if(targetColorChange >= 196) targetColorChange = 196;
				Hashtable tempArgs = new Hashtable();
				tempArgs.Add("alpha", targetColorChange/255); 
				tempArgs.Add("time", 1.0f);
										
				iTween.FadeUpdate(this.gameObject, tempArgs);
				objectMoving = true;
				return;
			}
			else
			// ANGULAR SPEED CHECK
			if(transform.parent.transform.parent.rigidbody.angularVelocity != Vector3.zero)
			{
				float temp_velocity = Mathf.Abs(transform.parent.transform.parent.rigidbody.angularVelocity.magnitude);
				
				float targetColorChange = temp_velocity * m_lightnessMultipler * 8;
				if(targetColorChange >= 196) targetColorChange = 196;
				Hashtable tempArgs = new Hashtable();
				tempArgs.Add("alpha", targetColorChange/255); 
				tempArgs.Add("time", 1.0f);
										
				iTween.FadeUpdate(this.gameObject, tempArgs);
				objectMoving = true;
				return;
			}
		}
		
		
		if(!objectMoving)
		{
			if(renderer.material.color.a != 0)
			{
				Hashtable tempArgs = new Hashtable();
				tempArgs.Add("alpha", 0f); 
				tempArgs.Add("time", 3.0f);
										
				iTween.FadeUpdate(this.gameObject, tempArgs);
			}
		}
	}
}
