using UnityEngine;

public class FanScript : DefaultAction {

	public bool m_isEnabled = false;

	public bool m_affectBall = true;
	
	public bool m_affectBlock = true;
	
	public float m_fanRadius = 10.0f;
	
	public float m_fanForce = 500.0f;

	// Use this for initialization
	void Start () {
	
	}
	
	// FixedUpdate is called once per physics step, so the push does not depend on the frame rate
	void FixedUpdate () {
		if(m_isEnabled)
		{
			Collider[] colliders = Physics.OverlapSphere(transform.position, m_fanRadius); 
			foreach(Collider col in colliders)
			{
				// Blocks are pushed whenever enabled, but balls only once a ball has started.
				if(col.gameObject != this.gameObject && (m_affectBlock && col.gameObject.tag.Contains("Block") || m_affectBall && col.gameObject.tag.Contains("ball") && BallControl.IsAnyBallStarter()))
				{
					if(col.rigidbody != null) 
					{
						// Explosion force fades with distance and reaches zero at m_fanRadius.
						col.rigidbody.AddExplosionForce(m_fanForce, transform.position, m_fanRadius);
					}
				}
			}
		}
	}

	public override void InitAction ()
	{
		SetEnabled(true);
	}

	/// <summary>
	/// Disabling only stops new pushes; velocity already given is kept.
	/// </summary>
	public override void FinishAction ()
	{
		SetEnabled(false);
	}

	public void SetEnabled(bool p_enabled)
	{
		m_isEnabled = p_enabled;
	}
}
