/*
 * Handles the pad's response to triggers. A ball hit sets the ball's direction from where it
 * struck the pad, nudges the pad forward and back, applies an instant-charge or sticky-pad bonus
 * and plays a sound. A caught bonus pickup switches on a particle effect. Update switches each
 * effect off once its own duration has passed since it was switched on. FixedUpdate eases the
 * pad's depth back, and every ball hit restarts that easing by zeroing m_bounceCounter.
 */
using UnityEngine;
using System.Collections;

public class PadCollisionManager : MonoBehaviour {
	
	/// <summary>
	/// Counts physics steps taken with the pad off world z = 0 since the last ball hit.
	/// </summary>
	private int m_bounceCounter;
	/// <summary>
	/// The world-space width of its bounds sets where the pad's edge is when the bounce angle is
	/// worked out.
	/// </summary>
	public Collider m_actualCollider;

	public GameObject m_bonusCatchedFX;
	public GameObject m_extraLifeCatchedFX;
	
	private float m_bonusCatchedFXStartTime;
	private float m_bonusCatchedFXDuration;

	private float m_extraLifeCatchedFXStartTime;
	private float m_extraLifeCatchedFXDuration;

	/// <summary>
	/// Degrees of deflection for a ball that strikes exactly at the collider's edge.
	/// </summary>
	private float m_maxFakeBounceAngle = 60;

	// Use this for initialization
	void Start () {
		m_bounceCounter = 0;

		m_bonusCatchedFXStartTime = 0.0f;
		// Effect lifetimes come from the particle components, so each effect stays on as long as
		// its particles last.
		m_bonusCatchedFXDuration = m_bonusCatchedFX.GetComponent<ParticleEmitter>().maxEnergy;

		m_extraLifeCatchedFXDuration = m_extraLifeCatchedFX.GetComponent<ParticleSystem>().duration;
	}
	
	// Update is called once per frame
	void Update () {
		if(m_bonusCatchedFX.activeInHierarchy == true
			&& Time.time - m_bonusCatchedFXStartTime >= m_bonusCatchedFXDuration)
		{
			m_bonusCatchedFX.SetActive(false);
		}

		if(m_extraLifeCatchedFX.activeInHierarchy == true
			&& Time.time - m_extraLifeCatchedFXStartTime >= m_extraLifeCatchedFXDuration)
		{
			m_extraLifeCatchedFX.SetActive(false);
		}
	}
	
	void FixedUpdate()
	{
		// World z away from zero eases local z back to 0 over 29 physics steps; each ball hit
		// restarts the counter.
		if(transform.position.z != 0)
		{
			m_bounceCounter++;
			if(m_bounceCounter < 30)
			{
				transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 
					Mathf.Lerp(transform.localPosition.z, 
													0,
													m_bounceCounter/30.0f));
			}
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.tag.Contains("ball"))
		{
			GameplayManagerScript.mInstance.BallBouncedWithPad();
			m_bounceCounter = 0;

			Vector3 dirVector = Vector3.forward;

			Quaternion rotationAngle;

			bool t_swapDirection = false;
			// eulerAngles.y lies in 0–360, so this is true when the parent is turned 90 degrees or
			// more. The angle is then mirrored to 180 minus itself, which sends the ball the other
			// way.
			if(Mathf.Abs(transform.parent.rotation.eulerAngles.y) >= 90)
			{
				t_swapDirection = true;
			}

			// Offset from the centre divided by half the width gives 0 at the centre and 1 at the
			// edge. Example: with half width 2 and the ball 1 to the left, the ratio is 0.5 and
			// the angle 30 degrees. The negative rotation then turns forward into (-0.5, 0, 0.87).
			if(collider.transform.position.x < transform.position.x)
			{
				float halfSizeX = m_actualCollider.bounds.size.x/2.0f;
				float distanceFromCenter = collider.transform.position.x - gameObject.transform.position.x;
				float fixedDistanceFromCenterPercent = Mathf.Abs(distanceFromCenter/halfSizeX);
				float fakeBounceAngle = fixedDistanceFromCenterPercent * m_maxFakeBounceAngle;
				if(t_swapDirection == true)
				{
					fakeBounceAngle *= -1;
					fakeBounceAngle += 180;
				}

				rotationAngle = Quaternion.AngleAxis(-fakeBounceAngle, Vector3.up);									
			}
			else
			{
				float halfSizeX = m_actualCollider.bounds.size.x/2.0f;
				float distanceFromCenter = gameObject.transform.position.x - collider.transform.position.x;
				float fixedDistanceFromCenterPercent = Mathf.Abs(distanceFromCenter/halfSizeX);
				float fakeBounceAngle = fixedDistanceFromCenterPercent * m_maxFakeBounceAngle;
				if(t_swapDirection == true)
				{
					fakeBounceAngle *= -1;
					fakeBounceAngle += 180;
				}
				rotationAngle = Quaternion.AngleAxis(fakeBounceAngle, Vector3.up);
			}
			
			dirVector = rotationAngle * dirVector;
			// The ball's velocity becomes this unit-length direction, replacing its previous speed
			// and heading.
			collider.gameObject.rigidbody.velocity = dirVector;
			
			// The local position is saved before the 0.2 nudge along the pad's own forward, so
			// MoveTo can bring the pad back there in 0.1 s.
			Vector3 tempPos = transform.localPosition;
			Vector3 tempOffset = Vector3.forward;
			tempOffset *= 0.2f;
			
 
			// Instant charge is checked twice: the action starts before the nudge and the kick
			// comes after it. The bonus is then cleared, so it fires on one hit only.
			if(GameplayManagerScript.mInstance.gameObject.GetComponent<BonusControl>().GetBonusActive(BonusControl.BONUS_TYPE_INSTANT_CHARGE) == true)
			{
				collider.gameObject.GetComponent<BallControl>().StartInstantChargeAction();
			}
			transform.Translate(tempOffset);
			
			Hashtable tempMoveData = new Hashtable();
			tempMoveData.Add("position", tempPos); tempMoveData.Add("time", 0.1f);
			tempMoveData.Add("delay", 0.0f);
			tempMoveData.Add("isLocal", true);
			tempMoveData.Add("easetype", iTween.EaseType.easeInOutQuad);
			iTween.MoveTo(this.gameObject, tempMoveData);

			if(GameplayManagerScript.mInstance.gameObject.GetComponent<BonusControl>().GetBonusActive(BonusControl.BONUS_TYPE_INSTANT_CHARGE) == true)
			{
				collider.gameObject.GetComponent<BallControl>().InstantChargeKick();
				GameplayManagerScript.mInstance.gameObject.GetComponent<BonusControl>().SetBonusActive(BonusControl.BONUS_TYPE_INSTANT_CHARGE, false);
				GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayBonusReleasedChargeSound();
			}
			else
			if(GameplayManagerScript.mInstance.gameObject.GetComponent<BonusControl>().GetBonusActive(BonusControl.BONUS_TYPE_STICKY_PAD) == true)
			{
				// Sticky pad is used only when no instant charge was active; with neither bonus,
				// the normal bounce sound plays.
				collider.gameObject.GetComponent<BallControl>().StickyPadCatchedBall();
				GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayStickyPadCatchedBallSound(collider.gameObject.transform.position);
			}
			else
			{
				GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayPadBounceSound(this.transform.position, collider.gameObject);
			}
		}
		else
		if(collider.gameObject.tag.Contains("bonusPickable"))
		{
			if(collider.gameObject.GetComponent<BonusPickableControl>().GetBonusType() == BonusControl.BONUS_TYPE_EXTRA_LIVE)
			{
				// The effect is not restarted while it is already showing, so its timer runs from
				// the first catch.
				if(m_extraLifeCatchedFX.activeInHierarchy == false)
				{
					m_extraLifeCatchedFX.SetActive(true);
					m_extraLifeCatchedFXStartTime = Time.time;
				}
				
				// The extra-life sound plays on every catch, even when the effect is already
				// showing.
				GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayExtraLifeSound(collider.gameObject.transform.position);
			}
			else
			{
				if(m_bonusCatchedFX.activeInHierarchy == false)
				{
					m_bonusCatchedFX.SetActive(true);
					m_bonusCatchedFXStartTime = Time.time;
				}
			}
		}
	}
}
