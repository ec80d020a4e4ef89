using UnityEngine;

public class MagnetScript : DefaultAction {
	
	public bool m_isEnabled = false;

	public bool m_affectBall = true;
	
	public bool m_affectBlock = true;
	
	public float m_magnetRadius = 10.0f;
	
	public float m_magnetForce = 500.0f;
	
	// Use this for initialization
	void Start () {
	
	}

	// FixedUpdate is called once per physics step, so the pull does not depend on the frame rate
	void FixedUpdate () {
		if(m_isEnabled)
		{
			Collider[] colliders = Physics.OverlapSphere(transform.position, m_magnetRadius); 
			foreach(Collider col in colliders)
			{
				// Balls are pulled only once any ball has started.
				if(col.gameObject != this.gameObject && (m_affectBlock && col.gameObject.tag.Contains("Block") || m_affectBall && col.gameObject.tag.Contains("ball") && BallControl.IsAnyBallStarter()))
				{
					if(col.rigidbody != null) 
					{
						// A negative explosion force pulls targets toward the centre, with pull
						// strength fading to zero at m_magnetRadius.
						col.rigidbody.AddExplosionForce(m_magnetForce*-1, rigidbody.transform.position, m_magnetRadius);
					}
				}
			}
		}
	}
	
	public override void InitAction ()
	{
		SetEnabled(true);
	}
	
	public override void FinishAction ()
	{
		SetEnabled(false);
	}

	public void SetEnabled(bool p_enabled)
	{
		m_isEnabled = p_enabled;
	}
}
