/*
 * On a hit from an object whose tag contains "ball", nudges the wall a short way sideways and back
 * with two queued iTween moves, tells the ball's BallControl, and plays the wall's sound when
 * sounds are enabled. Enabling is done through the collider.
 */
using UnityEngine;
using System.Collections;

public class BouncyWallScript : DefaultAction {
	private int m_bounceCounter;
	private Vector3 m_initialPosition;
	private Vector3 m_initialScale;
	private Vector3 m_bouncePosition;
	
	private bool m_enabled = true;
	private bool m_bouncing;
	
	void Start () {
		Reset();
	}
	
	/// <summary>
	/// The rest position captured here is the one every bounce returns to.
	/// </summary>
	public void Reset() {
		m_bouncing = false;
		m_bounceCounter = 0;
		m_initialPosition = transform.position;
		m_initialScale = transform.lossyScale;
	}
	
	void OnCollisionEnter(Collision collision) {
		if(collision.gameObject.tag.Contains("ball")) {
			// The wall's right axis with its vertical part dropped, scaled by a quarter: a level
			// wall moves 0.25 units, a tilted one less.
			Vector3 p_rightVector = gameObject.transform.right;
			p_rightVector.y = 0;
			p_rightVector *= 0.25f;
			Hashtable args = new Hashtable();
            args.Add("position", m_initialPosition + p_rightVector);
            args.Add("time", 0.1f);
            args.Add("space", Space.World);
            args.Add("easetype", iTween.EaseType.easeInOutQuad);
			iTween.MoveTo(gameObject, args);
			
			
			Hashtable args2 = new Hashtable();
            args2.Add("position", m_initialPosition);
            args2.Add("time", 0.2f);
            args2.Add("delay", 0.1f);
            args2.Add("space", Space.World);
            args2.Add("easetype", iTween.EaseType.easeInOutQuad);
			iTween.MoveTo(gameObject, args2);
			
			
			collision.gameObject.GetComponent<BallControl>().StartBouncyWallAction();
			
			//play the bounce sound
            if (ApplicationInitialSetup.s_soundsEnabled)
			    gameObject.GetComponent<AudioSource>().Play();
		}
	}

    public override void InitAction()
    {
        m_enabled = true;
        gameObject.collider.enabled = true;
    }

    public override void FinishAction()
    {
        m_enabled = false;
        gameObject.collider.enabled = false;
    }
}
