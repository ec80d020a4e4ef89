/*
 * Drives each ball: it holds the ball on the pad until launch and keeps every ball at a shared
 * target speed that grows each physics step. It also pushes shallow bounces away from flat or
 * straight paths and applies bonus effects such as magnetic pull, electric arcs and short speed
 * boosts. Static fields hold what all balls share: spawn point, scale, mass, target and launch
 * speeds, and the pool of balls. The first ball to run Start fills them, and Reset and level loads
 * clear them. Collision callbacks only raise bounce-correction flags, which the next FixedUpdate
 * turns into one impulse each and then clears. Update hides timed effects and reports a lost life
 * once no ball is left in play.
 */
using UnityEngine;

public class BallControl : MonoBehaviour
{
	public GameObject m_speedDisplayObject;
	private Vector3 m_afterCollisionVelocity;
	
	/// <summary>
	/// Impulse per correction, scaled by the streak counter, so the push grows with each shallow
	/// bounce in a row; the third in a row gives 0.175 * 3 = 0.525.
	/// </summary>
	private float m_bounceAngleCorrectionBaseVal = 0.175f;
	/// <summary>
	/// Half-width in degrees of the band around 90° from Vector3.back that counts as a too-sideways
	/// path; 10 gives 80° to 100°.
	/// </summary>
	private float m_bounceAngleCorrectionStartRadiusX = 10.0f;
	/// <summary>
	/// Half-width in degrees around 0° and 180° that counts as a too-straight path along z; 4 gives
	/// under 4° or over 176°.
	/// </summary>
	private float m_bounceAngleCorrectionStartRadiusZ = 4.0f;
	/// <summary>
	/// Extra z offset added to the spawn z whenever the ball is placed on the pad.
	/// </summary>
	public static float s_restartBallZTranslate = 0.0f;
	/// <summary>
	/// Zero means not captured yet; Start stores the first ball's position, and its y and z place
	/// the ball on the pad.
	/// </summary>
	public static Vector3 s_initialBallPosition = new Vector3();
	/// <summary>
	/// Number of shallow bounces of one kind in a row; a bounce of the other kind or a normal one
	/// sets it back to zero.
	/// </summary>
	private int m_bounceAngleCorrectionModifierX;
	private int m_bounceAngleCorrectionModifierZ;
	
	public GameObject m_pad;
	
	public GameObject m_gameplayManager;
	
	public GameObject m_lineRenderer;
	
	/// <summary>
	/// During the bouncy wall action, velocity is scaled by up to this factor, tapering linearly
	/// back to 1 over the duration in seconds.
	/// </summary>
	private float m_bouncyWallActionSpeedModifier = 2.2f;
	private float m_bouncyWallActionDuration = 0.55f;
	private bool m_bouncyWallActionActive;
	private float m_bouncyWallActionStartTime;
	private bool m_decreaseBouncingAngleX;
	private bool m_increaseBouncingAngleX;
	private bool m_decreaseBouncingAngleZ;
	private bool m_increaseBouncingAngleZ;
	
	public bool m_isSmallBall;
	private float m_bouncyWallBallMass = 350;
	/// <summary>
	/// Shared by all balls; while true, each ball is pulled toward its nearest block in
	/// FixedUpdate.
	/// </summary>
	public static bool s_isMagnetic;
	/// <summary>
	/// Radius of the sphere searched for blocks while the electric ball bonus is active.
	/// </summary>
	private float m_electricBallRadius = 4.5f;
	private float m_magneticForce = 5000.0f;
	/// <summary>
	/// Blocks at or beyond this distance exert no pull; nearer ones pull harder the closer they
	/// are.
	/// </summary>
	private float m_magneticForceRadius = 100.0f;
	
	private Vector3 m_tempVector3;
	/// <summary>
	/// Number of ramp triggers the ball is inside, counted rather than flagged so overlapping ramps
	/// keep it above zero until the last one is left.
	/// </summary>
	private int m_collidingWithRampCounter;
	
	/// <summary>
	/// While true, FixedUpdate carries the ball along with the pad and holds it still.
	/// </summary>
	public bool m_stickyPadCatchedBall = false;
	private Vector3 m_padDeltaPosition;
	private Vector3 m_previousPadPosition;
	/// <summary>
	/// Velocity saved on capture and given back when the sticky pad releases the ball.
	/// </summary>
	private Vector3 m_velocityBeforeStickedToPad;
	private Vector3 m_angularVelocityBeforeStickedToPad;
	
	private bool m_instantChargeKick;
	private float m_instantChargeActionSpeedModifier = 2.2f;
	private float m_instantChargeActionDuration = 1.5f;
	private float m_instantChargeActionStartTime;
	
	int m_floorLayerMask = 1 << 8;
	RaycastHit hitInfo;
	
	public GameObject m_normalTrailFX;
	public GameObject m_bigTrailFX;
	public GameObject m_smallTrailFX;
	
	public GameObject m_exploding_normalTrailFX;
	public GameObject m_exploding_bigTrailFX;
	public GameObject m_exploding_smallTrailFX;
	
	public GameObject m_normalTrailFX_optimized;
	public GameObject m_bigTrailFX_optimized;
	public GameObject m_smallTrailFX_optimized;
	
	public GameObject m_exploding_normalTrailFX_optimized;
	public GameObject m_exploding_bigTrailFX_optimized;
	public GameObject m_exploding_smallTrailFX_optimized;
	
	public GameObject m_ballBounceFX;
	private float m_bounceFXInitTime;
	
	public GameObject m_ballInstantChargeFX;
	
	public GameObject m_sealGapDisableFX;
	private float m_sealGapDisableFXInitTime;
	private float m_sealGapDisableFXDuration = 0.25f;
	
	public GameObject[] m_wallBounceFxsArray;
	/// <summary>
	/// Activation times indexed like m_wallBounceFxsArray; static, so it is created once, sized by
	/// the first ball to start.
	/// </summary>
	private static float[] s_wallBounceFXsArrayInitTimes;
	private float m_wallBounceFXDuration = 0.25f;
	
	public GameObject m_wallsFlashIgniter;
	
	/// <summary>
	/// Shared target speed; zero until the first launched ball moves forward faster than 4 on z.
	/// </summary>
	static float s_desiredBallVelocityMagnitude = 0.0f;
	/// <summary>
	/// Launch speed, used as the 100% reference on the speed display and as the unit for growth and
	/// halving.
	/// </summary>
	static float s_initialBallVelocityMagnitude = 0.0f;
	
	/// <summary>
	/// Zero means not captured yet; Start stores the first ball's scale and mass as the reference
	/// for Reset and the special actions.
	/// </summary>
	public static Vector3 s_initialBallScale = Vector3.zero;
	public static float s_initialBallMass = 0.0f;
	
	/// <summary>
	/// Set only by a fresh launch from the pad.
	/// </summary>
	static bool s_isAnyBallStarted = false;
	/// <summary>
	/// While true, FixedUpdate pins every ball to the pad's x at the spawn y and z; a fresh launch
	/// clears it.
	/// </summary>
	public static bool s_isInStickingToPadModeOnBallStart = true;
	
	/// <summary>
	/// All balls in the scene; each ball adds itself in Start, and Reset destroys every ball but
	/// the caller.
	/// </summary>
	public static System.Collections.Generic.List<GameObject> s_ballsPool = null;

	/// <summary>
	/// Static state outlives a scene, so the shared scale, mass, spawn position, offsets and speeds
	/// are cleared here for the new level before any ball reads them.
	/// </summary>
	void OnLevelWasLoaded(int p_level)
	{
		s_initialBallScale = Vector3.zero;
		s_initialBallMass = 0.0f;
		s_initialBallPosition = Vector3.zero;
		s_restartBallZTranslate = 0.0f;
		m_decreaseBouncingAngleX = false;
		m_increaseBouncingAngleX = false;
		m_decreaseBouncingAngleZ = false;
		m_increaseBouncingAngleZ = false;
		m_tempVector3 = Vector3.zero;
		
		m_stickyPadCatchedBall = false;
	
		// Clears the remaining shared speed and launch state, so the next launch captures a new
		// launch speed.
		LevelFinished();
		
		//seting trailfx to prevet exceptions later on
		
		m_exploding_normalTrailFX.SetActive(true);
		m_exploding_bigTrailFX.SetActive(true);
		m_exploding_smallTrailFX.SetActive(true);
		
		m_normalTrailFX.SetActive(true);
		m_bigTrailFX.SetActive(true);
		m_smallTrailFX.SetActive(true);
		
		m_exploding_normalTrailFX_optimized.SetActive(true);
		m_exploding_bigTrailFX_optimized.SetActive(true);
		m_exploding_smallTrailFX_optimized.SetActive(true);
		
		m_normalTrailFX_optimized.SetActive(true);
		m_bigTrailFX_optimized.SetActive(true);
		m_smallTrailFX_optimized.SetActive(true);
	}
	
	/// <summary>
	/// Static, so it can be called without a ball; zeroing the target speed makes FixedUpdate
	/// capture it again on the next launch.
	/// </summary>
	public static void LevelFinished()
	{
		s_desiredBallVelocityMagnitude = 0.0f;
		s_initialBallVelocityMagnitude = 0.0f;
		s_isAnyBallStarted = false;
		s_isInStickingToPadModeOnBallStart = true;
		s_isMagnetic = false;
		s_restartBallZTranslate = 0.0f;
	}

	void Start ()
	{
		gameObject.SetActive(true);
		
		// Zero marks "not captured", so only the first ball to start sets the reference; balls
		// spawned later with another scale or mass leave it as it is.
		if(s_initialBallScale == Vector3.zero)
		{
			s_initialBallScale = transform.localScale;
		}
		
		if(s_initialBallMass == 0.0f)
		{
			s_initialBallMass = rigidbody.mass;
		}
		
		m_bounceFXInitTime = 0.0f;
		
		if(s_ballsPool == null)
		{
			s_ballsPool = new System.Collections.Generic.List<GameObject>();
		}
		// Every ball registers itself, including extra balls spawned during play, so the pool
		// queries see them all.
		s_ballsPool.Add(gameObject);
		
		if(s_initialBallPosition == Vector3.zero)
		{
			s_initialBallPosition = gameObject.transform.position;
		}
		
		gameObject.rigidbody.velocity = Vector3.zero;
		gameObject.rigidbody.angularVelocity = Vector3.zero;
		m_bounceAngleCorrectionModifierX = 0;
		m_bounceAngleCorrectionModifierZ = 0;
		m_bouncyWallActionActive = false;
		m_decreaseBouncingAngleX = false;
		m_increaseBouncingAngleX = false;
		m_decreaseBouncingAngleZ = false;
		m_increaseBouncingAngleZ = false;
		m_isSmallBall = false;
		
		m_instantChargeKick = false;
		
		m_collidingWithRampCounter = 0;
		
		// Sized from this ball's effect array, shared afterwards by all balls.
		if(s_wallBounceFXsArrayInitTimes == null || s_wallBounceFXsArrayInitTimes.Length == 0)
		{
			s_wallBounceFXsArrayInitTimes = new float[m_wallBounceFxsArray.Length];
			for (int i = 0; i < s_wallBounceFXsArrayInitTimes.Length; i++) 
			{
				s_wallBounceFXsArrayInitTimes[i] = 0.0f;
			}
		}
		
		StopTweens();
		
		// A new ball starts at normal size, so the trail and collider are set for that before
		// play.
		UpdateTrailBasedOnBallType();
		UpdateCollidersBasedOnBallType(false);
		
		m_ballInstantChargeFX.SetActive(false);
		
		m_sealGapDisableFX.SetActive(false);
	}
	
	/// <summary>
	/// Returns the level to a single ball waiting on the pad; p_resetOnNewLevel picks how the
	/// target speed is reset.
	/// </summary>
	public void Reset(bool p_resetOnNewLevel)
	{
		rigidbody.mass = s_initialBallMass;
		transform.localScale = s_initialBallScale;
		gameObject.SetActive(true);
		
		// Every other ball is destroyed and the pool rebuilt, so the pool queries see only this
		// ball afterwards.
		foreach (GameObject ball in s_ballsPool) 
		{
			if(ball != gameObject)
			{
				Destroy(ball);
			}
		}
		s_ballsPool.Clear();
		s_ballsPool.Add(gameObject);

		rigidbody.mass = s_initialBallMass;
		transform.localScale = s_initialBallScale;
		gameObject.rigidbody.velocity = Vector3.zero;
		gameObject.rigidbody.angularVelocity = Vector3.zero;
		m_bounceAngleCorrectionModifierX = 0;
		m_bounceAngleCorrectionModifierZ = 0;
		s_isAnyBallStarted = false;
		s_isInStickingToPadModeOnBallStart = true;
		ResetBallSpeed(p_resetOnNewLevel);
		m_bouncyWallActionActive = false;
		m_decreaseBouncingAngleX = false;
		m_increaseBouncingAngleX = false;
		m_decreaseBouncingAngleZ = false;
		m_increaseBouncingAngleZ = false;
		m_isSmallBall = false;
		// Placed at the pad's x, like the pinning in FixedUpdate, so the ball does not jump on the
		// first physics step.
		transform.position = new Vector3(m_pad.transform.position.x, s_initialBallPosition.y, s_initialBallPosition.z + s_restartBallZTranslate);
		s_isMagnetic = false;
		
		m_stickyPadCatchedBall = false;
		
		m_instantChargeKick = false;
		
		m_collidingWithRampCounter = 0;
		
		UpdateTrailBasedOnBallType();
		UpdateCollidersBasedOnBallType(false);
		
		m_ballInstantChargeFX.SetActive(false);
	}
	
	/// <summary>
	/// Releases a ball held by the sticky pad with the velocity it had when caught; otherwise
	/// launches it fresh from the pad.
	/// </summary>
	public void AddKickOutForce()
	{
		if(m_stickyPadCatchedBall)
		{
			m_stickyPadCatchedBall = false;
			
			gameObject.rigidbody.velocity = m_velocityBeforeStickedToPad;
			gameObject.rigidbody.angularVelocity = m_angularVelocityBeforeStickedToPad;
		}
		else
		{
			gameObject.rigidbody.velocity = Vector3.zero;
			gameObject.rigidbody.angularVelocity = Vector3.zero;
			// Impulse straight along +z of (s_initialBallForce + 500) / 1000; a force of 1000
			// gives 1.5.
			gameObject.rigidbody.AddForce(0.0f, 0.0f, (LevelControl.s_initialBallForce + 500.0f) / 1000.0f, ForceMode.Impulse);
			s_isAnyBallStarted = true;
			s_isInStickingToPadModeOnBallStart = false;
		}
		
		m_gameplayManager.GetComponent<SoundsManager>().PlayBallReleaseSound();
	}
	
	/// <summary>
	/// On a new level the target goes back to the launch speed, unless no speed has been captured
	/// yet. Otherwise half the speed gained is taken away: launch 10, target 16 gives 10 + 6 / 2 =
	/// 13.
	/// </summary>
	public void ResetBallSpeed(bool p_resetOnNewLevel)
	{
		if(p_resetOnNewLevel)
		{
			if(s_desiredBallVelocityMagnitude != 0.0f)
			{
				s_desiredBallVelocityMagnitude = s_initialBallVelocityMagnitude;
			}
		}
		else
		{
			float diff = s_desiredBallVelocityMagnitude - s_initialBallVelocityMagnitude;
			s_desiredBallVelocityMagnitude = s_initialBallVelocityMagnitude + (diff / 2.0f);
		}
	}

	void Update () 
	{
		if(m_speedDisplayObject.activeInHierarchy)
		{
			// Shows the target speed as a percentage of the launch speed next to the actual speed.
			m_speedDisplayObject.GetComponent<GUIText>().text = "Ball speed: " + (int)((s_desiredBallVelocityMagnitude / s_initialBallVelocityMagnitude) * 100.0f) + " %, " + gameObject.rigidbody.velocity.magnitude + " m/s";
		}
		
		if(m_sealGapDisableFX.activeInHierarchy)
		{
			// The seal gap effect is hidden 0.25 s after it was shown.
			if(Time.time - m_sealGapDisableFXInitTime >= m_sealGapDisableFXDuration)
			{
				m_sealGapDisableFX.SetActive(false);
			}
		}
		
		if(IsOutsideGameplayArea())
		{
			m_gameplayManager.GetComponent<SoundsManager>().PlayBallLoseSound();
			
			// Deactivated before counting, so this ball is already left out of the count and the
			// life is lost only when it was the last ball.
			gameObject.SetActive(false);
			if(GetActiveBallsCount() <= 0)
			{
				GameplayManagerScript.mInstance.LiveLost();
			}
		}
		
		// Each wall spark is hidden 0.25 s after its own start time.
		for (int i = 0; i < m_wallBounceFxsArray.Length; i++) 
		{
			if(m_wallBounceFxsArray[i].activeInHierarchy)
			{
				if(Time.time - s_wallBounceFXsArrayInitTimes[i] >= m_wallBounceFXDuration)
				{
					m_wallBounceFxsArray[i].SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Runs the ball's motion in a fixed order: pad pinning or sticky carry, then speed correction
	/// and bonus multipliers. After that come target growth, queued bounce corrections, magnetic
	/// pull and electric arcs.
	/// </summary>
	void FixedUpdate()
	{
		if(s_isInStickingToPadModeOnBallStart)
		{
			transform.position = new Vector3(m_pad.transform.position.x, s_initialBallPosition.y, s_initialBallPosition.z + s_restartBallZTranslate);
		}
		else
		{
			if(m_stickyPadCatchedBall)
			{
				// Moves the ball by how far the pad moved since the last step and keeps it still;
				// once the sticky pad bonus ends, it releases the ball.
				m_padDeltaPosition = m_pad.transform.position - m_previousPadPosition;
				m_previousPadPosition = m_pad.transform.position;
				
				transform.position += m_padDeltaPosition;
				
				gameObject.rigidbody.velocity = Vector3.zero;
				gameObject.rigidbody.angularVelocity = Vector3.zero;
				
				if(!GameplayManagerScript.mInstance.gameObject.GetComponent<BonusControl>().GetBonusActive(BonusControl.BONUS_TYPE_STICKY_PAD))
				{
					AddKickOutForce();
				}
			}
			else
			{
				// A ball moving only vertically is lifted 0.3 and given velocity (1, 1, 1) so it
				// has horizontal motion again.
				if(gameObject.rigidbody.velocity.y != 0.0f && gameObject.rigidbody.velocity.x == 0.0f && gameObject.rigidbody.velocity.z == 0.0f)
				{
					Debug.Log("brown fixing");
					transform.Translate(0.0f, 0.3f, 0.0f, Space.World);
					
					rigidbody.velocity = Vector3.one;
				}
				
				// Upward motion is removed so the ball stays on the plane, except on a ramp.
				if(gameObject.rigidbody.velocity.y > 0.0f && m_collidingWithRampCounter == 0)
				{
					m_tempVector3 = gameObject.rigidbody.velocity;
					m_tempVector3.y = 0.0f;
					gameObject.rigidbody.velocity = m_tempVector3;
				}
				else if(m_collidingWithRampCounter > 0 && Physics.Raycast(transform.position, -Vector3.up, out hitInfo))
				{
					m_tempVector3.x = transform.position.x;
					m_tempVector3.y = hitInfo.point.y + transform.collider.bounds.size.y / 2.0f;
					m_tempVector3.z = transform.position.z;
					transform.position = m_tempVector3;
					
					m_tempVector3 = gameObject.rigidbody.velocity;
					m_tempVector3.y = 0.0f;
					gameObject.rigidbody.velocity = m_tempVector3;
				}
				
				// The first step with forward speed over 4 after a launch captures both the launch
				// speed and the target.
				if(gameObject.rigidbody.velocity.z > 4.0f && s_desiredBallVelocityMagnitude == 0.0f)
				{
					s_desiredBallVelocityMagnitude = gameObject.rigidbody.velocity.magnitude;
					s_initialBallVelocityMagnitude = gameObject.rigidbody.velocity.magnitude;
				}
				else if(rigidbody.velocity.magnitude != s_desiredBallVelocityMagnitude)
				{
					if(s_desiredBallVelocityMagnitude != 0.0f && rigidbody.velocity.magnitude != 0.0f)
					{
						rigidbody.velocity = rigidbody.velocity.normalized * s_desiredBallVelocityMagnitude;
					}
					
					// Example with duration 0.55: after 0.11 s factor = 0.8, so velocity * (2.2 *
					// 0.8 + 0.2) = 1.96 times; at 0.55 s the factor is 0 and the action stops.
					if(m_bouncyWallActionActive)
					{
						float diff = Time.time - m_bouncyWallActionStartTime;
						float factor = (m_bouncyWallActionDuration - diff) / m_bouncyWallActionDuration;
						if(factor < 0)
						{
							factor = 0.0f;
						}
						
						rigidbody.velocity = rigidbody.velocity * (m_bouncyWallActionSpeedModifier * factor) + rigidbody.velocity * (1.0f - factor);
						
						if(diff >= m_bouncyWallActionDuration)
						{
							StopBouncyWallAction();
						}
					}
					
					// Same taper as the bouncy wall, with a 1.5 s duration.
					if(m_instantChargeKick)
					{
						float diff = Time.time - m_instantChargeActionStartTime;
						float factor = (m_instantChargeActionDuration - diff) / m_instantChargeActionDuration;
						if(factor < 0)
						{
							factor = 0.0f;
						}
						
						rigidbody.velocity = rigidbody.velocity * (m_instantChargeActionSpeedModifier * factor) + rigidbody.velocity * (1.0f - factor);
						
						if(diff >= m_instantChargeActionDuration)
						{
							StopInstantChargeAction();
						}
					}
					
					// Bonus multipliers stack; small ball with fast ball gives 1.3 * 1.3 = 1.69
					// times the target speed.
					if(m_gameplayManager.GetComponent<BonusControl>().GetBonusActive(BonusControl.BONUS_TYPE_SMALL_BALL))
					{
						rigidbody.velocity = rigidbody.velocity * 1.3f;
					}
					
					if(m_gameplayManager.GetComponent<BonusControl>().GetBonusActive(BonusControl.BONUS_TYPE_SLOW_BALL_DONT_USE_ME))
					{
						rigidbody.velocity = rigidbody.velocity * 0.75f;
					}
					
					if(m_gameplayManager.GetComponent<BonusControl>().GetBonusActive(BonusControl.BONUS_TYPE_FAST_BALL))
					{
						rigidbody.velocity = rigidbody.velocity * 1.3f;
					}
					
					if(m_gameplayManager.GetComponent<BonusControl>().GetBonusActive(BonusControl.BONUS_TYPE_DRUNK_BALL))
					{
						// Random.Range with integers excludes the upper bound, so each component
						// of the impulse is between -2 and 1.8.
						rigidbody.AddForce(new Vector3(Random.Range(-10, 10) / 5.0f, 0.0f, Random.Range(-10, 10) / 5.0f), ForceMode.Impulse);
					}
					
					if(m_gameplayManager.GetComponent<BonusControl>().GetBonusActive(BonusControl.BONUS_TYPE_MULTI_BALL_MINI))
					{
						rigidbody.velocity = rigidbody.velocity * 1.25f;
					}
				}
			}
		}
		
		// The desired speed grows every physics step while the ball has any forward or backward
		// motion. Each step adds a fixed share of the launch speed, so the ball speeds up steadily
		// during play. The speed is shared, so only the first active ball grows it.
		if(rigidbody.velocity.z != 0.0f && GetFirstActiveBall() == gameObject)
		{
			s_desiredBallVelocityMagnitude = s_desiredBallVelocityMagnitude + s_initialBallVelocityMagnitude * LevelControl.s_ballForceIncreasingFactor;
		}
		
		// Each queued correction is applied once and its flag cleared. An angle below 90° means
		// the ball moves toward -z, so both x-band pushes add z in the direction the ball already
		// has.
		if(m_decreaseBouncingAngleX)
		{
			rigidbody.AddForce(0.0f, 0.0f, -(m_bounceAngleCorrectionBaseVal * m_bounceAngleCorrectionModifierX), ForceMode.Impulse);
			m_decreaseBouncingAngleX = false;
		}
		
		if(m_increaseBouncingAngleX)
		{
			rigidbody.AddForce(0.0f, 0.0f, (m_bounceAngleCorrectionBaseVal * m_bounceAngleCorrectionModifierX), ForceMode.Impulse);
			m_increaseBouncingAngleX = false;
		}
		
		// These push along x in the direction of the ball's current x velocity, widening a path
		// that runs too straight along z.
		if(m_decreaseBouncingAngleZ)
		{
			rigidbody.AddForce((m_bounceAngleCorrectionBaseVal * m_bounceAngleCorrectionModifierZ), 0.0f, 0.0f, ForceMode.Impulse);
			m_decreaseBouncingAngleZ = false;
		}
		
		if(m_increaseBouncingAngleZ)
		{
			rigidbody.AddForce(-(m_bounceAngleCorrectionBaseVal * m_bounceAngleCorrectionModifierZ), 0.0f, 0.0f, ForceMode.Impulse);
			m_increaseBouncingAngleZ = false;
		}
		
		// The instant charge kick also uses this pull, so a charged ball steers toward blocks.
		if(s_isMagnetic || m_instantChargeKick)
		{
			GameObject closestBlock = null;
			float blockDistance;
			// Start value larger than any expected distance, so the first block that qualifies
			// becomes the closest.
			float closestBlockDistance = 99999.0f;
			foreach (GameObject block in LevelControl.s_blocksPool)
			{
				if(block.activeInHierarchy)
				{
					if(block.GetComponent<BlockControl>().m_blockEnergy > 0 && block.GetComponent<BlockControl>().m_isEnabled)
					{
						if(block.GetComponent<BlockControl>().GetBlockType() != BlockControl.blockTypesEnum.BLOCK_TYPE_CONCRETE)
						{
							// Only blocks near the ball's height count, or tall blocks of at least
							// 4.
							if(Mathf.Abs(transform.position.y - block.transform.position.y) <= 2.0f || block.collider.bounds.size.y >= 4.0f)
							{
								blockDistance = Vector3.Distance(transform.position, block.transform.position);
								if(blockDistance < closestBlockDistance)
								{
									closestBlockDistance = blockDistance;
									closestBlock = block;
								}
							}
						}
					}
				}
			}
			
			if(closestBlock != null && closestBlockDistance < m_magneticForceRadius)
			{
				// A negative explosion force pulls instead of pushes. At distance 40 with radius
				// 100: 5000 * -1 * 60 / 100 / 1.5 = -2000, then times mass / 20.
				rigidbody.AddExplosionForce((m_magneticForce * (-1.0f) * (m_magneticForceRadius - closestBlockDistance) / m_magneticForceRadius / 1.5f) * rigidbody.mass / 20.0f, closestBlock.transform.position, m_magneticForceRadius);
			}
		}
		
		if(GameplayManagerScript.mInstance.gameObject.GetComponent<BonusControl>().GetBonusActive(BonusControl.BONUS_TYPE_ELECTRIC_BALL))
		{
			Collider[] containedColliders = Physics.OverlapSphere(transform.position, m_electricBallRadius);
			
			// All 20 line points start at the ball, so points not moved below make zero-length
			// segments; widths are random from 0 to 1.99.
			for (int i = 0; i < 20; i++) 
			{
				m_lineRenderer.GetComponent<LineRenderer>().SetPosition(i, gameObject.transform.position);
				m_lineRenderer.GetComponent<LineRenderer>().SetWidth(Random.Range(0, 200)/100.0f, Random.Range(0, 200)/100.0f);
			}
			bool lineRendererActivationNeeded = false;
			int lineRendererIndex = 0;
			int counter = 0;
			foreach (Collider collider in containedColliders)
			{
				if(collider.gameObject.tag.Contains("Block"))
				{
					if(collider.gameObject.GetComponent<BlockControl>().GetBlockType() != BlockControl.blockTypesEnum.BLOCK_TYPE_CONCRETE)
					{
						lineRendererActivationNeeded = true;
						// Only even indices 2 to 18 move to blocks and the count wraps back to 2,
						// so the odd points stay at the ball and each arc goes out and back.
						lineRendererIndex += 2;
						counter++;
						if(lineRendererIndex >= 20)
						{
							lineRendererIndex = 2;
						}
						m_lineRenderer.GetComponent<LineRenderer>().SetPosition(lineRendererIndex, collider.gameObject.transform.position);
					
						// Each block in range is damaged 0.025 every physics step while the bonus
						// lasts.
						collider.gameObject.GetComponent<BlockControl>().BlockHitted(false, null, 0.025f, new Vector3());
					}
				}
			}
			
			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().UpdateElectricBallSound(counter);
			
			if(lineRendererActivationNeeded && !m_lineRenderer.activeInHierarchy)
			{
				m_lineRenderer.SetActive(true);
			}
		}
		else
		{
			if(m_lineRenderer.activeInHierarchy)
			{
				m_lineRenderer.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Saves the current velocity for release and sets the pad's current position as the baseline,
	/// so the first carry step moves the ball by zero.
	/// </summary>
	public void StickyPadCatchedBall()
	{
		m_velocityBeforeStickedToPad = gameObject.rigidbody.velocity;
		m_angularVelocityBeforeStickedToPad = gameObject.rigidbody.angularVelocity;
		
		m_stickyPadCatchedBall = true;
		
		m_padDeltaPosition = m_pad.transform.position;
		m_previousPadPosition = m_pad.transform.position;
	}
	
	/// <summary>
	/// Only raises the flag; unlike StartInstantChargeAction it sets no start time or mass, so
	/// FixedUpdate times the boost from the last stored start time.
	/// </summary>
	public void InstantChargeKick()
	{
		m_instantChargeKick = true;
	}
	
	public void StopTweens()
	{
		iTween.Stop(m_wallsFlashIgniter);
	}
	
	void OnCollisionEnter(Collision collision) 
	{
		if(collision.gameObject.tag.CompareTo("border") == 0 ||
		   collision.gameObject.tag.CompareTo("bouncyWall") == 0 ||
		   collision.gameObject.tag.CompareTo("SealGapObject") == 0 ||
		   collision.gameObject.tag.CompareTo("destroyableBlock") == 0)
		{
			m_bounceFXInitTime = Time.time;
			
			// Switching it off first lets the effect start again even if it is already showing.
			if(m_ballBounceFX != null)
			{
				//do some refresh for animation
				if(m_ballBounceFX.activeInHierarchy)
				{
					m_ballBounceFX.SetActive(false);
				}
				
				m_ballBounceFX.SetActive(true);
			}
		}
		
		// Wall sparks appear only above quality setting 1. The first idle one is used; if all are
		// busy, index 0 is reused.
		if(ApplicationInitialSetup.s_qualitySettings > 1)
		{
			if(collision.gameObject.tag.CompareTo("border") == 0 ||
			  (collision.gameObject.tag.Contains("Block") && collision.gameObject.GetComponent<BlockControl>().GetBlockType() == BlockControl.blockTypesEnum.BLOCK_TYPE_CONCRETE))
			{
				int index = 0;
				for (int i = 0; i < m_wallBounceFxsArray.Length; i++) 
				{
					if(!m_wallBounceFxsArray[i].activeInHierarchy)
					{
						index = i;
						break;
					}
				}
				
				s_wallBounceFXsArrayInitTimes[index] = Time.time;
				m_wallBounceFxsArray[index].SetActive(true);
				
				// The spark is placed 0.2 along the relative velocity from the contact point, then
				// raised 0.5.
				Vector3 particlesSpawnPosition = collision.contacts[0].point;
				particlesSpawnPosition = particlesSpawnPosition + collision.relativeVelocity.normalized * 0.2f;
				m_wallBounceFxsArray[index].transform.position = particlesSpawnPosition;
				m_wallBounceFxsArray[index].transform.Translate(0.0f,0.5f,0.0f);
				Vector3 distanceVector = collision.contacts[0].point - gameObject.transform.position;
				m_wallBounceFxsArray[index].transform.rotation = Quaternion.identity;
				
				// The spark faces along whichever of x or z dominates the offset from the ball to
				// the contact point.
				if(Mathf.Abs(distanceVector.x) > Mathf.Abs(distanceVector.z))
				{
					if(distanceVector.x < 0.0f)
					{
						m_wallBounceFxsArray[index].transform.Rotate(360.0f, 90.0f, 0.0f);
					}
					else
					{
						m_wallBounceFxsArray[index].transform.Rotate(360.0f, 270.0f, 0.0f);
					}
				}
				else
				{
					if(distanceVector.z > 0.0f)
					{
						m_wallBounceFxsArray[index].transform.Rotate(360.0f, 180.0f, 0.0f);
					}
					else
					{
						m_wallBounceFxsArray[index].transform.Rotate(360.0f, 0.0f, 0.0f);
					}
				}
			}
		}
		
		if(collision.gameObject.tag == "border")
		{
			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayBorderHitSound(transform.position);
		}
		
		if(collision.gameObject.tag.Contains("Block") && collision.gameObject.GetComponent<BlockControl>().GetBlockType() == BlockControl.blockTypesEnum.BLOCK_TYPE_CONCRETE)
		{
			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayFrozenBlockHitSound(transform.position);
		}
		
		if(collision.gameObject.tag == "bouncyWall")
		{
			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayBouncyWallInitSound(transform.position);
		}
		if(collision.gameObject.tag == "switch")
			GameplayManagerScript.mInstance.SwitchSwitched(collision.gameObject);
		if(collision.gameObject.tag == "concreteBlock")
		{
			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayConcreteBlockHitSound(transform.position);
		}
		
		if(collision.gameObject.tag == "SealGapObject")
		{
			m_sealGapDisableFX.SetActive(true);
			m_sealGapDisableFXInitTime = Time.time;
			
			// Hitting the seal gap object ends that bonus and plays its sound; that hit is not
			// checked for bounce correction.
			m_gameplayManager.GetComponent<BonusControl>().SealGapHitted();
			GameplayManagerScript.mInstance.SealGapDeactivated();
			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlaySealGapHitSound(transform.position);
		}
		else
		{
			if(collision.gameObject.tag == "border" || 
			   collision.gameObject.tag.Contains("bouncyWall") ||
			   collision.gameObject.tag == "switch" || 
			   (collision.gameObject.tag.Contains("Block") && collision.gameObject.GetComponent<BlockControl>().GetBlockType() == BlockControl.blockTypesEnum.BLOCK_TYPE_CONCRETE))
			{
				// Vector3.Angle gives 0 to 180. A velocity at 85° from back lies in the 80-100
				// band, so the x streak grows and a push toward -z is queued.
				float backVectorDegree = Vector3.Angle(Vector3.back, rigidbody.velocity);
				if(backVectorDegree > 90.0f - m_bounceAngleCorrectionStartRadiusX && backVectorDegree < 90.0f + m_bounceAngleCorrectionStartRadiusX)
				{
					m_bounceAngleCorrectionModifierX = m_bounceAngleCorrectionModifierX + 1;
					
					if(backVectorDegree < 90.0f)
					{
						m_decreaseBouncingAngleX = true;
					}
					else
					{
						m_increaseBouncingAngleX = true;
					}
					
					m_bounceAngleCorrectionModifierZ = 0;
				}
				else if(	(backVectorDegree > -m_bounceAngleCorrectionStartRadiusZ && backVectorDegree < m_bounceAngleCorrectionStartRadiusZ) ||
							(backVectorDegree > 180.0f - m_bounceAngleCorrectionStartRadiusZ && backVectorDegree < 180.0f + m_bounceAngleCorrectionStartRadiusZ))
				{
					m_bounceAngleCorrectionModifierZ = m_bounceAngleCorrectionModifierZ + 1;
					
					// The angle has no side, so the x velocity picks the push that widens it.
					if(rigidbody.velocity.x > 0.0f)
					{
						m_decreaseBouncingAngleZ = true;
					}
					else
					{
						m_increaseBouncingAngleZ = true;
					}
					
					m_bounceAngleCorrectionModifierX = 0;
				}
				else
				{
					m_bounceAngleCorrectionModifierX = 0;
					m_bounceAngleCorrectionModifierZ = 0;
				}
			}
			else if(collision.gameObject.tag != "floor")
			{
				m_bounceAngleCorrectionModifierX = 0;
				m_bounceAngleCorrectionModifierZ = 0;
			}
		}
	}
	
	void OnTriggerEnter(Collider collider)
	{
		// Every scripted action under the current level layout is told what the ball entered.
		foreach (ScriptedActionController scriptController in GameplayManagerScript.mInstance.m_currentLevelLayout.GetComponentsInChildren<ScriptedActionController>())
		{
			scriptController.TriggerEnter(collider.gameObject);
		}
		
		if(collider.gameObject.tag.Contains("Ramp"))
		{
			m_collidingWithRampCounter = m_collidingWithRampCounter + 1;
		}
		
		// Touching the pad restarts the same bounce effect used for wall hits.
		if(collider.gameObject.tag.Contains("pad_"))
		{
			m_bounceFXInitTime = Time.time;
			
			if(m_ballBounceFX != null)
			{
				//do some refresh for animation
				if(m_ballBounceFX.activeInHierarchy)
				{
					m_ballBounceFX.SetActive(false);
				}
				
				m_ballBounceFX.SetActive(true);
			}
		}
	}
	
	void OnTriggerExit(Collider collider)
	{		
		if(collider.gameObject.tag.Contains("Ramp"))
		{
			m_collidingWithRampCounter = m_collidingWithRampCounter - 1;
			// Clamped at zero, so an exit without a matching enter cannot leave the counter
			// negative.
			if(m_collidingWithRampCounter < 0)
			{
				m_collidingWithRampCounter = 0;
			}
		}
	}
	
	/// <summary>
	/// A ball is active while it is inside the play area.
	/// </summary>
	public bool IsBallActive()
	{
		bool isOutsideGameplayAreaVal = IsOutsideGameplayArea();
		
		if(isOutsideGameplayAreaVal)
		{
			return false;
		}
		else
		{
			return true;
		}
	}
	
	/// <summary>
	/// The heavier mass applies until FixedUpdate's taper ends and calls StopBouncyWallAction.
	/// </summary>
	public void StartBouncyWallAction()
	{
		m_bouncyWallActionActive = true;
		gameObject.GetComponent<Rigidbody>().mass = m_bouncyWallBallMass;
		
		m_bouncyWallActionStartTime = Time.time;
	}
	
	public void StopBouncyWallAction()
	{
		m_bouncyWallActionActive = false;
		gameObject.GetComponent<Rigidbody>().mass = s_initialBallMass;
	}
	
	public void StartInstantChargeAction()
	{
		m_instantChargeKick = true;
		// Ten times the reference mass for the boost; StopInstantChargeAction sets it back.
		gameObject.GetComponent<Rigidbody>().mass = s_initialBallMass * 10.0f;
		
		m_instantChargeActionStartTime = Time.time;
	}
	
	public void StopInstantChargeAction()
	{
		m_instantChargeKick = false;
		gameObject.GetComponent<Rigidbody>().mass = s_initialBallMass;
	}
	
	public bool IsBouncyWallActionActive()
	{
		return m_bouncyWallActionActive;
	}
	
	/// <summary>
	/// Returns the first ball in pool order that is enabled and inside the play area, or null if
	/// there is none; destroyed entries compare equal to null and are skipped.
	/// </summary>
	public static GameObject GetFirstActiveBall()
	{
		foreach (GameObject ball in s_ballsPool) 
		{
			if(ball != null && ball.activeInHierarchy)
			{
				if(ball.GetComponent<BallControl>().IsBallActive())
				{
					return ball;
				}
			}
		}
		return null;
	}
	
	public static int GetActiveBallsCount()
	{
		int counter = 0;
		
		foreach (GameObject ball in s_ballsPool) 
		{
			if(ball != null && ball.activeInHierarchy)
			{
				if(ball.GetComponent<BallControl>().IsBallActive())
				{
					counter = counter + 1;
				}
			}
		}
		
		return counter;
	}
	
	/// <summary>
	/// Counts active balls marked m_isSmallBall.
	/// </summary>
	public static int GetActiveMiniBallsCount()
	{
		int counter = 0;
		
		foreach (GameObject ball in s_ballsPool) 
		{
			if(ball != null && ball.activeInHierarchy)
			{
				if(ball.GetComponent<BallControl>().IsBallActive() && ball.GetComponent<BallControl>().m_isSmallBall)
				{
					counter = counter + 1;
				}
			}
		}
		
		return counter;
	}
	
	public static bool IsAnyBallStarter()
	{
		return s_isAnyBallStarted;
	}
	
	/// <summary>
	/// True when an active ball has any z velocity; a ball held on the pad has none.
	/// </summary>
	public static bool InAnyBallInRealMove()
	{
		foreach (GameObject ball in BallControl.s_ballsPool) 
		{
			if(ball != null && ball.activeInHierarchy)
			{
				if(ball.GetComponent<BallControl>().IsBallActive())
				{
					if(ball.rigidbody.velocity.z != 0.0f)
					{
						return true;
					}
				}
			}
		}
		return false;
	}
	
	public static void SetMagnetic(bool p_enabled)
	{
		s_isMagnetic = p_enabled;
	}
	
	/// <summary>
	/// Hides the child renderers of all twelve trail sets, then shows one set. Scale x picks the
	/// size: exactly 1 or forced means normal, over 1 big, under 1 small. The exploding bonus picks
	/// the exploding kind, and quality 1 or 2 the optimized kind.
	/// </summary>
	public void UpdateTrailBasedOnBallType(bool p_forceToNormalSize = false)
	{
		foreach (Transform particle in m_exploding_normalTrailFX.transform) 
		{
			particle.gameObject.GetComponent<ParticleSystem>().renderer.enabled = false;
		}
		foreach (Transform particle in m_exploding_bigTrailFX.transform) 
		{
			particle.gameObject.GetComponent<ParticleSystem>().renderer.enabled = false;
		}
		foreach (Transform particle in m_exploding_smallTrailFX.transform) 
		{
			particle.gameObject.GetComponent<ParticleSystem>().renderer.enabled = false;
		}

		foreach (Transform particle in m_normalTrailFX.transform) 
		{
			particle.gameObject.GetComponent<ParticleSystem>().renderer.enabled = false;
		}
		foreach (Transform particle in m_bigTrailFX.transform) 
		{
			particle.gameObject.GetComponent<ParticleSystem>().renderer.enabled = false;
		}
		foreach (Transform particle in m_smallTrailFX.transform) 
		{
			particle.gameObject.GetComponent<ParticleSystem>().renderer.enabled = false;
		}
		
		foreach (Transform particle in m_exploding_normalTrailFX_optimized.transform) 
		{
			particle.gameObject.GetComponent<ParticleSystem>().renderer.enabled = false;
		}
		foreach (Transform particle in m_exploding_bigTrailFX_optimized.transform) 
		{
			particle.gameObject.GetComponent<ParticleSystem>().renderer.enabled = false;
		}
		foreach (Transform particle in m_exploding_smallTrailFX_optimized.transform) 
		{
			particle.gameObject.GetComponent<ParticleSystem>().renderer.enabled = false;
		}
		
		foreach (Transform particle in m_normalTrailFX_optimized.transform) 
		{
			particle.gameObject.GetComponent<ParticleSystem>().renderer.enabled = false;
		}
		foreach (Transform particle in m_bigTrailFX_optimized.transform) 
		{
			particle.gameObject.GetComponent<ParticleSystem>().renderer.enabled = false;
		}
		foreach (Transform particle in m_smallTrailFX_optimized.transform) 
		{
			particle.gameObject.GetComponent<ParticleSystem>().renderer.enabled = false;
		}

		// A ball with scale x of exactly 1.0 gets the normal trail; p_forceToNormalSize picks it
		// whatever the scale.
		if(gameObject.transform.localScale.x == 1.0f || p_forceToNormalSize)
		{
			if(m_gameplayManager.GetComponent<BonusControl>().GetBonusActive(BonusControl.BONUS_TYPE_EXPLODING_BALL))
			{
				if(ApplicationInitialSetup.s_qualitySettings == 1 || ApplicationInitialSetup.s_qualitySettings == 2)
				{
					m_exploding_normalTrailFX_optimized.SetActive(true);
					foreach (Transform particle in m_exploding_normalTrailFX_optimized.transform) 
					{
						particle.gameObject.GetComponent<ParticleSystem>().renderer.enabled = true;
					}
				}
				else
				{
					m_exploding_normalTrailFX.SetActive(true);
					foreach (Transform particle in m_exploding_normalTrailFX.transform) 
					{
						particle.gameObject.GetComponent<ParticleSystem>().renderer.enabled = true;
					}
				}
			}
			else
			{
				if(ApplicationInitialSetup.s_qualitySettings == 1 || ApplicationInitialSetup.s_qualitySettings == 2)
				{
					m_normalTrailFX_optimized.SetActive(true);
					foreach (Transform particle in m_normalTrailFX_optimized.transform) 
					{
						particle.gameObject.GetComponent<ParticleSystem>().renderer.enabled = true;
					}
				}
				else
				{
					m_normalTrailFX.SetActive(true);
					foreach (Transform particle in m_normalTrailFX.transform) 
					{
						particle.gameObject.GetComponent<ParticleSystem>().renderer.enabled = true;
					}
				}
			}
		}
		else
		{
			if(gameObject.transform.localScale.x > 1.0f)
			{
				if(m_gameplayManager.GetComponent<BonusControl>().GetBonusActive(BonusControl.BONUS_TYPE_EXPLODING_BALL))
				{
					if(ApplicationInitialSetup.s_qualitySettings == 1 || ApplicationInitialSetup.s_qualitySettings == 2)
					{
						m_exploding_bigTrailFX_optimized.SetActive(true);
						foreach (Transform particle in m_exploding_bigTrailFX_optimized.transform) 
						{
							particle.gameObject.GetComponent<ParticleSystem>().renderer.enabled = true;
						}
					}
					else
					{
						m_exploding_bigTrailFX.SetActive(true);
						foreach (Transform particle in m_exploding_bigTrailFX.transform) 
						{
							particle.gameObject.GetComponent<ParticleSystem>().renderer.enabled = true;
						}
					}
				}
				else
				{
					if(ApplicationInitialSetup.s_qualitySettings == 1 || ApplicationInitialSetup.s_qualitySettings == 2)
					{
						m_bigTrailFX_optimized.SetActive(true);
						foreach (Transform particle in m_bigTrailFX_optimized.transform) 
						{
							particle.gameObject.GetComponent<ParticleSystem>().renderer.enabled = true;
						}
					}
					else
					{
						m_bigTrailFX.SetActive(true);
						foreach (Transform particle in m_bigTrailFX.transform) 
						{
							particle.gameObject.GetComponent<ParticleSystem>().renderer.enabled = true;
						}
					}
				}
			}
			else if(gameObject.transform.localScale.x < 1.0f)
			{
				if(m_gameplayManager.GetComponent<BonusControl>().GetBonusActive(BonusControl.BONUS_TYPE_EXPLODING_BALL))
				{
					if(ApplicationInitialSetup.s_qualitySettings == 1 || ApplicationInitialSetup.s_qualitySettings == 2)
					{
						m_exploding_smallTrailFX_optimized.SetActive(true);
						foreach (Transform particle in m_exploding_smallTrailFX_optimized.transform) 
						{
							particle.gameObject.GetComponent<ParticleSystem>().renderer.enabled = true;
						}
					}
					else
					{
						m_exploding_smallTrailFX.SetActive(true);
						foreach (Transform particle in m_exploding_smallTrailFX.transform) 
						{
							particle.gameObject.GetComponent<ParticleSystem>().renderer.enabled = true;
						}
					}
				}
				else
				{
					if(ApplicationInitialSetup.s_qualitySettings == 1 || ApplicationInitialSetup.s_qualitySettings == 2)
					{
						m_smallTrailFX_optimized.SetActive(true);
						foreach (Transform particle in m_smallTrailFX_optimized.transform) 
						{
							particle.gameObject.GetComponent<ParticleSystem>().renderer.enabled = true;
						}
					}
					else
					{
						m_smallTrailFX.SetActive(true);
						foreach (Transform particle in m_smallTrailFX.transform) 
						{
							particle.gameObject.GetComponent<ParticleSystem>().renderer.enabled = true;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Radius is in the ball's local units, so the transform's scale still applies to it.
	/// </summary>
	public void UpdateCollidersBasedOnBallType(bool p_setSmalLBallCollider)
	{
		if(p_setSmalLBallCollider)
		{
			gameObject.GetComponent<SphereCollider>().radius = 1;
		}
		else
		{
			gameObject.GetComponent<SphereCollider>().radius = 0.5f;
		}
	}
	
	/// <summary>
	/// A ball is out when its bounds touch any level bound other than the bottom one, or once it
	/// has fallen below y = -15.
	/// </summary>
	bool IsOutsideGameplayArea()
	{
		foreach (GameObject bound in m_gameplayManager.GetComponent<LevelControl>().GetLevelBoundsColliders_withoutBottomCollider())
		{
			Bounds boundBounds = bound.collider.bounds;
			if(boundBounds.Intersects(gameObject.collider.bounds))
			{
				return true;
			}
		}
		
		if(gameObject.transform.position.y < -15.0f)
		{
			return true;
		}
		
		return false;
	}
}
