/*
 * Runs one block in a physics brick-breaking level. Start finds the effect pools under the
 * GameplayManager once and keeps them in static fields that every block shares; it then gives the
 * block an index and applies its type's material and constraints. A ball collision calls
 * BlockHitted, which takes energy off according to the ball and active bonuses and feeds the
 * multiplier bar. At zero or less energy it calls InitBlockDestruction, and exploding blocks push
 * their neighbours and schedule delayed hits on nearby exploding blocks. Update shows the hit
 * material for 0.1 s, then switches to the damaged material or hides the block and deactivates it
 * 2 s later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Start and Update also run in the editor, so SetBlockType shows the inspector-chosen type's
/// material in the scene view; the pool lookup and the timing logic are guarded by
/// Application.isPlaying.
/// </summary>
[ExecuteInEditMode]

public class BlockControl : MonoBehaviour 
{
	/// <summary>
	/// UNDEFINED matches no branch in SetBlockType, so material and constraints stay as set on the
	/// object.
	/// </summary>
	public enum blockTypesEnum 
	{
		BLOCK_TYPE_UNDEFINED	= 0,
		BLOCK_TYPE_DESTROYABLE	= 1,
		BLOCK_TYPE_DESTROYABLE_EXPLODING = 2,
		BLOCK_TYPE_CONCRETE = 3,
		BLOCK_TYPE_INVISIBLE = 4,
		BLOCK_TYPE_DESTROYABLE_NOT_MOVABLE = 5
	}
	
	/// <summary>
	/// CONCRETE blocks are ignored by FixedUpdate and BlockHitted, so they never take damage.
	/// </summary>
	public blockTypesEnum m_blockType;
		
	/// <summary>
	/// Hit points: each hit subtracts 0.5, 1, 10 or a special power, and the value at Start is kept
	/// for scoring.
	/// </summary>
	public float m_blockEnergy;
	/// <summary>
	/// Points in InitBlockDestruction come from this: initial 3 gives 3 points, 0.5 is raised to 1,
	/// and an exploding block with 3 gives 30.
	/// </summary>
	private float m_initialBlockEnergy;
	
	/// <summary>
	/// CreateExplosion pushes blocks within 1.1 times this radius (6.6 by default) and chains only
	/// to blocks within 0.7 times it (4.2).
	/// </summary>
	public float m_explosionRadius = 6.0f;
	public float m_explosionForce = 40000.0f;
	/// <summary>
	/// Used by CreateMiniExplosion for the exploding-ball bonus; the mini explosion pushes blocks
	/// but never chains.
	/// </summary>
	private float m_miniExplosionRadius = 4.0f;
	private float m_miniExplosionForce = 40000.0f;
	
	/// <summary>
	/// Filled once by child name in Start and shared by all blocks; a pool whose child is not found
	/// stays null.
	/// </summary>
	private static GameObject s_explosionParticlesPool;
    private static GameObject s_smallExplosionParticlesPool;
    private static GameObject s_destroyParticlesPool = null;
    
    private static GameObject s_destroyParticlesPool_optimized;
    private static GameObject s_explosionParticlesPool_optimized;
    private static GameObject s_smallExplosionParticlesPool_optimized;
    
    /// <summary>
    /// Makes BlockHittedAfterDelay schedule at most one delayed hit per block; it is set back to
    /// false only in Start.
    /// </summary>
    private bool m_waitingForExplosion = false;

	/// <summary>
	/// While false, IsOutsideGameplayArea only checks the fall limit and skips the level bounds;
	/// the first floor contact sets it to true.
	/// </summary>
	public bool m_isInGameplay = true;
	
	/// <summary>
	/// Unity's == treats a destroyed object as null, so after a scene reload the next block to
	/// start looks the manager up again.
	/// </summary>
	private static GameObject s_gameplayManager;
		
	public Material m_destroyableBlockMaterial;
	public Material m_destroyableBlockMaterial_optimized;
	public Material m_destroyableHittedBlockMaterial;
	public Material m_destroyableHittedBlockMaterial_optimized;
	public Material m_destroyableExplodingBlockMaterial;
	public Material m_frozenBlockMaterial;
	public Material m_hitBlockMaterial;
	private Material m_materialBeforeFreezing;
		
	/// <summary>
	/// When false, SetBlockType keeps whatever rigidbody constraints the object already has.
	/// </summary>
	public bool m_resetRigidbodyConstraints = true;
	
	public AudioSource m_hitSfx;
	
	public bool m_isEnabled;
	
	private static int s_blockIndexCounter = 0;
	/// <summary>
	/// Compared with m_frameCounter in Update so that each block runs the costly bounds check on
	/// its own frame.
	/// </summary>
	private int m_blockIndex;
		
	private int m_frameCounter;
		
	/// <summary>
	/// Update polls these three fields: ordinary hits set the first, destruction sets the second,
	/// and both wait 0.1 s past the stored time.
	/// </summary>
	private bool m_changeMaterialToDamaged;
	private bool m_disableBlockAfterFlash;
	private float m_hitMaterialActivationTime;
	
	private float m_lastColorSwitchTime = 0.0f;
	
	private Color m_newOutlineColor;
	private Color m_middleOutlineColor;
	
	// --------------------------------------------------------------------------------------------
	
	private void Start () 
	{
		if(Application.isPlaying)
		{
			// Only the first block to start in play mode does this lookup; the rest reuse the
			// static references.
			if(s_gameplayManager == null)
			{
				s_gameplayManager = GameObject.Find("GameplayManager");
				
				// Pools are matched by exact child names, so a renamed child leaves its static
				// field unset.
				foreach (Transform child in s_gameplayManager.transform) 
				{
					if(child.name.CompareTo("BlockBigExplosionFXsPool") == 0)
						s_explosionParticlesPool = child.gameObject;
					else if(child.name.CompareTo("BlockSmallExplosionFXsPool") == 0)
						s_smallExplosionParticlesPool = child.gameObject;
					else if(child.name.CompareTo("BlockDestructionFXsPool") == 0)
						s_destroyParticlesPool = child.gameObject;
					else if(child.name.CompareTo("BlockBigExplosionFXsPool_optimized") == 0)
						s_explosionParticlesPool_optimized = child.gameObject;
					else if(child.name.CompareTo("BlockSmallExplosionFXsPool_optimized") == 0)
						s_smallExplosionParticlesPool_optimized = child.gameObject;
					else if(child.name.CompareTo("BlockDestructionFXsPool_optimized") == 0)
						s_destroyParticlesPool_optimized = child.gameObject;
				}
				
			}
		}	
		
		// Turns back on the renderer, collider and gravity that DisableBlock switches off.
		gameObject.renderer.enabled = true;
		gameObject.collider.enabled = true;
		gameObject.rigidbody.useGravity = true;   
		
		m_waitingForExplosion = false;
		
		m_isEnabled = true;
		
		// Indexes follow the order in which blocks start; ResetLevel puts the counter back to 0.
		m_blockIndex = s_blockIndexCounter;
		s_blockIndexCounter++;
		m_frameCounter = 0;
		
		m_changeMaterialToDamaged = false;
		m_disableBlockAfterFlash = false;
		m_hitMaterialActivationTime = 0.0f;
		
		SetBlockType(m_blockType);
		// Saved for InitBlockDestruction, which scores by the starting energy rather than what is
		// left.
		m_initialBlockEnergy = m_blockEnergy;
	}
	
	/// <summary>
	/// Call when a level begins so the new blocks' indexes start at 0 and line up with the frame
	/// counter cycle.
	/// </summary>
	public static void ResetLevel()
	{
		s_blockIndexCounter = 0;
	}
	
	void FixedUpdate()
	{
		if(!m_isEnabled)
			return;
		
		if(m_blockType == blockTypesEnum.BLOCK_TYPE_CONCRETE)
			return;
		
		// Queried every physics step by every non-concrete enabled block.
		if(s_gameplayManager.GetComponent<BonusControl>().GetBonusActive(BonusControl.BONUS_TYPE_MAGNETIC_BLOCKS))
		{
			foreach(GameObject ball in BallControl.s_ballsPool)
			{
				if(ball != null && ball.GetComponent<BallControl>().IsBallActive())
				{
					float dist = Vector3.Distance(ball.transform.position, gameObject.transform.position);
					
					float bonusForce = 5000.0f;
					float bonusRadius = 10.0f;
					
					// Attract all blocks only when magnetic blocks bonus active
					if(dist < bonusRadius)
					{
						// The negative force pulls the block toward the ball and weakens linearly
						// with distance: at 4 units it is 5000 * 6 / 10 / 1.5 = 2000, and at 10
						// units it is zero.
						rigidbody.AddExplosionForce(bonusForce * -1.0f * (bonusRadius - dist) / bonusRadius / 1.5f, ball.transform.position, bonusRadius);
					}
				}
			}
		}
	}
		
	private void Update()
	{
		if(!m_isEnabled)
			return;
			
		m_frameCounter++;
		if(m_frameCounter == m_blockIndex && Application.isPlaying)	// check every Nth frame only (where N = number of rigid body blocks)
		{
			if(IsOutsideGameplayArea())
			{
				// block missed by player or is outside gameplay area
				InitBlockDestruction();
			}
		}
		
		// Resetting to -1 makes the next increment land on 0, so index 0 also gets a turn; with N
		// = 3 the counter runs 1, 2, 3, 0, 1, 2, 3..., so each block checks once every 4 frames.
		if(m_frameCounter >= LevelControl.GetNumberOfInitialBlocks())
			m_frameCounter = -1;
		
		// Because of ExecuteInEditMode, Update also runs in the editor; the area check above and the
		// material timing below run only in play mode.
		if(Application.isPlaying == false)
			return;
			
		// inactive -> active change of material after hitting
		if(m_disableBlockAfterFlash == true)
		{
			// The destruction flash of m_hitBlockMaterial lasts 0.1 s before the block is hidden.
			if(Time.time - m_hitMaterialActivationTime >= 0.1f)
			{
				// Quality settings 1 and 2 both pick optimized materials, while the particle pools
				// switch to their optimized versions only for setting 1.
				if(ApplicationInitialSetup.s_qualitySettings == 1
					|| ApplicationInitialSetup.s_qualitySettings == 2)
				{
					renderer.material = m_destroyableHittedBlockMaterial_optimized;
				}
				else
				{
					renderer.material = m_destroyableHittedBlockMaterial;
				}
				
				m_disableBlockAfterFlash = false;
				
				// The block stops rendering and colliding at once and is deactivated by the
				// coroutine 2 s later.
				DisableBlock();
				
				StartCoroutine(DestroyBlockAfterDelay());
			}
		}
		// hitted block normal material change
		else if(m_changeMaterialToDamaged == true)
		{
			// An ordinary hit flashes for 0.1 s, then the block keeps the damaged material.
			if(Time.time - m_hitMaterialActivationTime >= 0.1f)
			{	
				if(ApplicationInitialSetup.s_qualitySettings == 1
					|| ApplicationInitialSetup.s_qualitySettings == 2)
				{
					renderer.material = m_destroyableHittedBlockMaterial_optimized;
				}
				else
				{
					renderer.material = m_destroyableHittedBlockMaterial;
				}
				m_changeMaterialToDamaged = false;
			}
		}
	}
	
	// --------------------------------------------------------------------------------------------
	
	public void SetBlockType(blockTypesEnum type)
	{
		m_blockType = type;
		// Enabled first because INVISIBLE turns the renderer off, so switching to any other type
		// shows the block again.
		renderer.enabled = true;
		
		if(type == blockTypesEnum.BLOCK_TYPE_DESTROYABLE)
		{
			if(ApplicationInitialSetup.s_qualitySettings == 1
				|| ApplicationInitialSetup.s_qualitySettings == 2)
			{
				renderer.material = m_destroyableBlockMaterial_optimized;
			}
			else
			{
				renderer.material = m_destroyableBlockMaterial;
			}
			
			if(m_resetRigidbodyConstraints)
				rigidbody.constraints = RigidbodyConstraints.None;	
		}
		else if(type == blockTypesEnum.BLOCK_TYPE_DESTROYABLE_EXPLODING)
		{
			// Exploding blocks use one material whatever the quality setting.
			renderer.material = m_destroyableExplodingBlockMaterial;
			
			if(m_resetRigidbodyConstraints)
				rigidbody.constraints = RigidbodyConstraints.None;
		}
		else if(type == blockTypesEnum.BLOCK_TYPE_CONCRETE)
		{
			renderer.material = m_frozenBlockMaterial;
			
			if(m_resetRigidbodyConstraints)
				rigidbody.constraints = RigidbodyConstraints.FreezeAll;	
		}
		else if(type == blockTypesEnum.BLOCK_TYPE_INVISIBLE)
		{
			if(ApplicationInitialSetup.s_qualitySettings == 1
				|| ApplicationInitialSetup.s_qualitySettings == 2)
			{
				renderer.material = m_destroyableBlockMaterial_optimized;
			}
			else
			{
				renderer.material = m_destroyableBlockMaterial;
			}
			
			if(m_resetRigidbodyConstraints)
				rigidbody.constraints = RigidbodyConstraints.None;
						
			// The block keeps the destroyable material but stays hidden until BlockHitted turns
			// the renderer back on.
			renderer.enabled = false;
			
		}
		else if(type == blockTypesEnum.BLOCK_TYPE_DESTROYABLE_NOT_MOVABLE)
		{	
			if(ApplicationInitialSetup.s_qualitySettings == 1
				|| ApplicationInitialSetup.s_qualitySettings == 2)
			{
				renderer.material = m_destroyableBlockMaterial_optimized;
			}
			else
			{
				renderer.material = m_destroyableBlockMaterial;
			}
			
			if(m_resetRigidbodyConstraints)
				rigidbody.constraints = RigidbodyConstraints.FreezePosition;
		}
	}
	
	public blockTypesEnum GetBlockType()
	{
		return m_blockType;
	}
	
	private bool IsOutsideGameplayArea()
	{
		Vector3 blockPosition = gameObject.transform.position;
	    
	    // Falling below -15 counts as outside even before the block has touched the floor.
	    if(blockPosition.y < -15.0f)
	    {
	    	return true;
	    }
	    
	    if (m_isInGameplay == false || m_isEnabled == false) 
		{
			return false;
		}
		
		// Touching any level bounds collider counts as leaving the area.
		GameObject[] bounds = s_gameplayManager.GetComponent<LevelControl>().GetLevelBoundsColliders();
		
		foreach(GameObject bound in bounds)
		{
			Bounds b = bound.collider.bounds;
			if (b.Intersects(gameObject.collider.bounds))
			{
				return true;
			}
		}
		
		return false;
	}
	
	private void DisableBlock()
	{
		// Clearing this stops Update, FixedUpdate, BlockHitted and collisions from acting on the
		// block; gravity is turned off so the hidden block does not fall.
		m_isEnabled = false;
		gameObject.renderer.enabled = false;
		gameObject.collider.enabled = false;
		gameObject.rigidbody.useGravity = false;
	}
	
	private void DestroyBlock()
	{
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// A zero hittingPosition means no contact point, and the explosion and debris code then use
	/// the block's own position.
	/// </summary>
	public void BlockHitted(bool afterBallHit, GameObject hittingBall, float specialHittingPower = 1.0f, Vector3 hittingPosition = new Vector3())
	{	
		if(!m_isEnabled)
			return;
			
		if(m_blockType == blockTypesEnum.BLOCK_TYPE_CONCRETE)
			return;
			
		if(m_blockType == blockTypesEnum.BLOCK_TYPE_INVISIBLE)
			gameObject.renderer.enabled = true;
			
		// Every hit on an enabled, non-concrete block resets this shared bonus modifier, even if
		// the block is already out of energy.
		BonusControl.s_helpfullOnHittingLonelyBlocksBonusProbabilityModificator = 1.0f;
			
		if(m_blockEnergy <= 0.0f)
			return;
			
		if(afterBallHit == true)
		{	
			// power of a ball with bouncy wall action auto-increases multiplier setting
			if(hittingBall.GetComponent<BallControl>().IsBouncyWallActionActive() == true)
			{	
				// A bouncy-wall ball takes off 1 energy here, on top of the regular deduction
				// further down.
				float boost = 1.0f;
				
				GameplayManagerScript.mInstance.AddMultiplerFillBarValue(boost);
				
				m_blockEnergy -= 1.0f;
			}
				
			// fireball
			if(s_gameplayManager.GetComponent<BonusControl>().GetBonusActive(BonusControl.BONUS_TYPE_EXPLODING_BALL))
			{	
				// A zero vector means no contact point, so the explosion is centred on the block.
				if(hittingPosition == Vector3.zero)
					CreateMiniExplosion(transform.position);
				else
					CreateMiniExplosion(hittingPosition);

				// The multiplier gets the smaller of the remaining energy and 10, but at least 1:
				// energy 4 adds 4, energy 0.5 adds 1. Energy then drops by the full 10, and the
				// regular deduction below still runs.
				float boost = 10.0f;
				
				if(m_blockEnergy < boost)
					boost = m_blockEnergy;
				
				if(boost < 1.0f)
					boost = 1.0f;
				
				GameplayManagerScript.mInstance.AddMultiplerFillBarValue(boost);
				
				m_blockEnergy -= 10.0f;
			}			
		}
		
		if(afterBallHit == true)
		{
			// Skipped during the exploding-ball bonus, when CreateMiniExplosion has already played
			// its own sound.
			if(ApplicationInitialSetup.s_soundsEnabled
				&& m_hitSfx != null
				&& !s_gameplayManager.GetComponent<BonusControl>().GetBonusActive(BonusControl.BONUS_TYPE_EXPLODING_BALL))
			{
				m_hitSfx.Play();	
			}
				
			if(BallControl.s_isMagnetic)
				s_gameplayManager.GetComponent<SoundsManager>().PlayMagneticBallHitSound(transform.position);
		}
		
		// Any power other than 1.0 counts as a special hit; the bar gets the smaller of energy and
		// power, but energy drops by the full power, so power 5 on energy 2 adds 2 and leaves -3.
		if(specialHittingPower != 1.0f)
		{
			// special powerups (explosive ball, megamegaball)
			
			float power = specialHittingPower;
			
			if(m_blockEnergy < power)
				power = m_blockEnergy;
			
			GameplayManagerScript.mInstance.AddMultiplerFillBarValue(power);
			
			m_blockEnergy -= specialHittingPower;
		}
		else if(afterBallHit == true)
		{
			// regular ball
			
			if(hittingBall.GetComponent<BallControl>().m_isSmallBall)
			{
				// The two clamps always leave the boost at exactly 0.5; likewise a normal ball
				// always adds 1.
				float boost = 0.5f;
				
				if(m_blockEnergy < boost)
					boost = m_blockEnergy;
				
				if(boost < 0.5f)
					boost = 0.5f;
				
				GameplayManagerScript.mInstance.AddMultiplerFillBarValue(boost);
				
				m_blockEnergy -= 0.5f;
			}
			else
			{
				float boost = 1.0f;
				
				if(m_blockEnergy < boost)
					boost = m_blockEnergy;
				
				if(boost < 1.0f)
					boost = 1.0f;
				
				GameplayManagerScript.mInstance.AddMultiplerFillBarValue(boost);
				
				m_blockEnergy -= 1.0f;
			}
		}
		// chain explosions
		else 
		{
			// Reached from BlockHittedAfterDelay, which passes no ball, so hittingBall is never
			// used on this path.
			float boost = 1.0f;
				
			if(m_blockEnergy < boost)
				boost = m_blockEnergy;
			
			if(boost < 1.0f)
				boost = 1.0f;
			
			GameplayManagerScript.mInstance.AddMultiplerFillBarValue(boost);
			
			m_blockEnergy -= 1.0f;
		}
		
		// Bonuses can only spawn from ball hits, not chain explosions.
		if(afterBallHit == true)
			s_gameplayManager.GetComponent<BonusControl>().SpawnBonusEventually(transform.position);
	
		if(m_blockType == blockTypesEnum.BLOCK_TYPE_DESTROYABLE_EXPLODING)
		{
			// An exploding block explodes only once its energy is used up, and the flag chooses
			// the chain delay.
			if(m_blockEnergy <= 0.0f)
			{
				CreateExplosion(transform.position, afterBallHit);
			}
		}
		else if(m_blockType == blockTypesEnum.BLOCK_TYPE_DESTROYABLE
			   	|| m_blockType == blockTypesEnum.BLOCK_TYPE_INVISIBLE)
		{
			// Update replaces this flash with the damaged material after 0.1 s.
			renderer.material = m_hitBlockMaterial;
			
			m_changeMaterialToDamaged = true;

			m_hitMaterialActivationTime = Time.time;
		}	
		
		if(m_blockEnergy <= 0.0f)
		{
			// The contact point places the debris particles where the ball struck.
			InitBlockDestruction(hittingPosition);
			if(BallControl.s_isMagnetic)
				GameplayManagerScript.mInstance.mHUDControl.GetComponent<HUDConrolScript>().m_countMagneticBallTime = true;
		}
	}
	
	public void InitBlockDestruction(Vector3 hittingPosition = new Vector3())
	{		
		// Both guards stop a block from being destroyed and scored twice: the flash flag stays
		// true until Update disables the block.
		if(!m_isEnabled)
			return;
		
		if(m_disableBlockAfterFlash)
			return;
		
		// Exploding blocks get no debris here, since CreateExplosion spawns its own particles.
		if(m_blockType != blockTypesEnum.BLOCK_TYPE_DESTROYABLE_EXPLODING)
		{	
			if(hittingPosition == Vector3.zero)
			{
				if(ApplicationInitialSetup.s_qualitySettings == 1)
				{
					s_destroyParticlesPool_optimized.GetComponent<SimplePoolScript>().ActivateObject(transform.position, 1.0f);
				}
				else
				{
					s_destroyParticlesPool.GetComponent<SimplePoolScript>().ActivateObject(transform.position, 1.0f);
				}
			}
			else
			{
				if(ApplicationInitialSetup.s_qualitySettings == 1)
				{
					s_destroyParticlesPool_optimized.GetComponent<SimplePoolScript>().ActivateObject(hittingPosition, 1.0f);
				}
				else
				{
					s_destroyParticlesPool.GetComponent<SimplePoolScript>().ActivateObject(hittingPosition, 1.0f);
				}
			}
		}
		
		renderer.material = m_hitBlockMaterial;
				
		m_disableBlockAfterFlash = true;
		
		m_hitMaterialActivationTime = Time.time;
			
		// Notifies the manager at the start of the flash, before the block is hidden.
		s_gameplayManager.GetComponent<GameplayManagerScript>().BlockDestroyed(gameObject);
		
		if(m_blockType != blockTypesEnum.BLOCK_TYPE_DESTROYABLE_EXPLODING)
			s_gameplayManager.GetComponent<SoundsManager>().PlayBlockDestroyedSound(transform.position);

		float points = m_initialBlockEnergy;
		
		if(points < 1.0f)
			points = 1.0f;

		if(m_blockType == blockTypesEnum.BLOCK_TYPE_DESTROYABLE_EXPLODING)
			points *= 10;
	
		GameplayManagerScript.mInstance.AddPoints(points);
	}
	
	// --------------------------------------------------------------------------------------------
	
	void OnCollisionEnter(Collision collision)
	{	    
		if(!m_isEnabled)
			return;
		
		// The first floor contact switches on the level bounds checks in IsOutsideGameplayArea.
		if(!m_isInGameplay && collision.gameObject.CompareTag("floor"))
		{
			m_isInGameplay = true;	
		}
		
		if(collision.gameObject.CompareTag("ball"))
		{
			// A block already out of energy is waiting to be removed, so further ball contacts do
			// nothing.
			if(m_blockEnergy <= 0.0f)
			{
		        return;
			}
		
			// Always a regular hit (power 1.0) at the first contact point.
			BlockHitted(true, collision.gameObject, 1.0f, collision.contacts[0].point);
		
			// The camera bounce uses the ball's flat direction with x mirrored, scaled down: a
			// direction of (0.6, 0, 0.8) becomes (-0.036, 0, 0.048).
			Vector3 dir = collision.gameObject.rigidbody.velocity.normalized;
			dir.y = 0;
			dir.x *= -1;
			dir *= 0.06f;
			Camera.main.GetComponent<ObjectShake>().Bounce(dir);
		}
		else if(collision.gameObject.CompareTag("floor") || collision.gameObject.CompareTag("border"))
		{
			s_gameplayManager.GetComponent<SoundsManager>().PlayBlockFallSound(transform.position);
		}
	}
	
	// --------------------------------------------------------------------------------------------
	
	private void CreateExplosion(Vector3 explosionCenter, bool afterBallHit)
	{
		GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayExplosionSound(transform.position);
		Camera.main.GetComponent<ObjectShake>().Shake(0.1f);
		
		if(ApplicationInitialSetup.s_qualitySettings == 1)
		{
			s_explosionParticlesPool_optimized.GetComponent<SimplePoolScript>().ActivateObject(transform.position, 1.0f);
		}
		else
		{
			s_explosionParticlesPool.GetComponent<SimplePoolScript>().ActivateObject(transform.position, 1.0f);
		}
		
		// Neighbours are picked around the exact centre before the jitter is added.
		Collider[] hitColliders = Physics.OverlapSphere(explosionCenter, m_explosionRadius*1.1f);		
		
		// The integer Random.Range excludes its maximum, so each axis moves by -0.10 to 0.09.
		explosionCenter.x += (UnityEngine.Random.Range(-10, 10)) / 100.0f;
		explosionCenter.y += (UnityEngine.Random.Range(-10, 10)) / 100.0f;
		explosionCenter.z += (UnityEngine.Random.Range(-10, 10)) / 100.0f;

		foreach(Collider c in hitColliders)
		{
			if(c.gameObject != gameObject && c.gameObject.tag.Contains("Block") && c.rigidbody != null)
			{				
				// The push comes from 2 units below the centre, so blocks are thrown upward as
				// well as outward.
				c.rigidbody.AddExplosionForce(m_explosionForce*1.2f, explosionCenter + Vector3.down*2.0f, m_explosionRadius*1.1f);
			}
		}
		
		// The chain candidates are gathered around the jittered centre, in a smaller sphere.
		hitColliders = Physics.OverlapSphere(explosionCenter, m_explosionRadius*0.7f);		
		
		foreach(Collider c in hitColliders)
		{
			if(c.gameObject != gameObject && c.gameObject.tag.Contains("Block") && c.rigidbody != null)
			{
				// Assumes every object with "Block" in its tag has a BlockControl.
				if(c.gameObject.GetComponent<BlockControl>().GetBlockType() == blockTypesEnum.BLOCK_TYPE_DESTROYABLE_EXPLODING)
				{
					// "chain reaction explosions"
					
					if(afterBallHit == true)
					{
						// The integer range gives 3 or 4, so the delay is 0.3 or 0.4 s; the other
						// branch always gives 0.2 s. The coroutine runs on this block but hits the
						// neighbour.
						StartCoroutine(c.gameObject.GetComponent<BlockControl>().BlockHittedAfterDelay(UnityEngine.Random.Range(3, 5)/10.0f));
					}
					else
					{
						StartCoroutine(c.gameObject.GetComponent<BlockControl>().BlockHittedAfterDelay(UnityEngine.Random.Range(2, 3)/10.0f));
					}
				}
			}		
		}
	}
	
	// --------------------------------------------------------------------------------------------
		
	private void CreateMiniExplosion(Vector3 explosionCenter)
	{
		GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayExplosiveBallExplosionSound(explosionCenter);
		Camera.main.GetComponent<ObjectShake>().Shake(0.1f);

		if(ApplicationInitialSetup.s_qualitySettings == 1)
		{
			s_smallExplosionParticlesPool_optimized.GetComponent<SimplePoolScript>().ActivateObject(explosionCenter, 1.0f);
		}
		else
		{
			s_smallExplosionParticlesPool.GetComponent<SimplePoolScript>().ActivateObject(explosionCenter, 1.0f);
		}
		
		// Only pushes nearby blocks; unlike CreateExplosion, it never triggers other blocks.
		Collider[] hitColliders = Physics.OverlapSphere(explosionCenter, m_miniExplosionRadius);		
		
		explosionCenter.x += (UnityEngine.Random.Range(-10, 10)) / 100.0f;
		explosionCenter.y += (UnityEngine.Random.Range(-10, 10)) / 100.0f;
		explosionCenter.z += (UnityEngine.Random.Range(-10, 10)) / 100.0f;

		foreach(Collider c in hitColliders)
		{
			if(c.gameObject != gameObject && c.gameObject.tag.Contains("Block") && c.rigidbody != null)
			{				
				c.rigidbody.AddExplosionForce(m_miniExplosionForce, explosionCenter + Vector3.down*2.0f, m_miniExplosionRadius);
			}
		}		
	}
	
	// --------------------------------------------------------------------------------------------	
	
	IEnumerator BlockHittedAfterDelay(float delay)
	{
		// A block that already has a hit scheduled just waits one frame and ends, so overlapping
		// explosions hit it only once.
		if(m_waitingForExplosion)
			yield return null;
		else
		{
			m_waitingForExplosion = true;
			
			yield return new WaitForSeconds(delay);
		
			// Called with no ball, so BlockHitted takes the chain path and subtracts 1 energy.
			BlockHitted(false, null);
		}
	}
		
	IEnumerator DestroyBlockAfterDelay()
	{	
		// Gives the debris particles time to play before the block is deactivated.
		yield return new WaitForSeconds(2.0f);
			
		DestroyBlock();
	}
	
	// --------------------------------------------------------------------------------------------
		
	IEnumerator DisableObjectAfterDelay(GameObject p_object, float p_delay)
	{	
		yield return new WaitForSeconds(p_delay);
			
		p_object.SetActive(false);
	}	
	
}
