/*
 * Manages the power-ups that act on the balls, the pad and the cameras. SpawnBonusEventually may
 * drop at most one pickup per call. BonusCatched turns a caught pickup into an active bonus
 * through SetBonusActive, which runs that bonus's effect and then updates the shared flag, timer
 * and HUD icon. Update ends timed bonuses and multiball bonuses once their condition lapses, and
 * FixedUpdate runs the thunder-strike sequence. All per-bonus state sits in parallel arrays
 * indexed by the BONUS_TYPE_ ids, and Reset rebuilds it, so SetBonusAvailableOnLevel must be
 * called after Reset for a level's bonuses to spawn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;

public class BonusControl : MonoBehaviour {

	/// <summary>
	/// Looked up by tag under m_currentLevelLayout in FixedUpdate and stays null until that lookup
	/// succeeds; ActivateSealGap depends on it having been found.
	/// </summary>
	private GameObject m_sealGapObject;
	public GameObject m_padObject;

	/// <summary>
	/// Each id is also the index into every per-bonus array below and is the value passed to the
	/// HUD and to pickups; these are static fields rather than constants.
	/// </summary>
	public static int BONUS_TYPE_MULTI_BALL2 = 0;
	public static int BONUS_TYPE_MULTI_BALL3 = 1;
	public static int BONUS_TYPE_BIG_BALL = 2;
	public static int BONUS_TYPE_SMALL_BALL = 3;
	public static int BONUS_TYPE_SEAL_GAP = 4;
	public static int BONUS_TYPE_SEAL_GAP_3SEC = 5;
	public static int BONUS_TYPE_WIDE_PAD = 6;
	public static int BONUS_TYPE_SMALL_PAD = 7;
	public static int BONUS_TYPE_FROG_VIEW = 8;
	public static int BONUS_TYPE_EXPLODING_BALL = 9;
	public static int BONUS_TYPE_SLOW_BALL_DONT_USE_ME = 10;
	public static int BONUS_TYPE_FAST_BALL = 11;
	public static int BONUS_TYPE_DRUNK_BALL = 12;
	public static int BONUS_TYPE_MULTI_BALL_MINI = 13;
	public static int BONUS_TYPE_MAGNETIC_BLOCKS = 14;
	public static int BONUS_TYPE_STICKY_PAD = 15;
	public static int BONUS_TYPE_INSTANT_CHARGE = 16;
	public static int BONUS_TYPE_ELECTRIC_BALL = 17;
	public static int BONUS_TYPE_THUNDER_STRIKE = 18;
	public static int BONUS_TYPE_EXTRA_LIVE = 19;
	/// <summary>
	/// Sizes every per-bonus array, so any bonus id must stay below this count or indexing with it
	/// throws.
	/// </summary>
	public static int s_numberOfBonuses = 20;

	public int m_numberOfBonusesAvailableOnCurrentLevel = 0;

	/// <summary>
	/// Seconds a timed bonus lasts; Reset gives every bonus 15 and then overrides a few.
	/// </summary>
	int[] m_bonusTimeLimit = new int[s_numberOfBonuses];
	/// <summary>
	/// Time.time at which the bonus was last switched on or off; during thunder strike it is also
	/// moved forward at each strike, so it then means the time of the last strike.
	/// </summary>
	float[] m_bonusStartTime = new float[s_numberOfBonuses];
	bool[] m_bonusActive = new bool[s_numberOfBonuses];
	/// <summary>
	/// Bonuses marked false are not ended by time: Update ends the multiball kinds by ball count,
	/// FixedUpdate ends thunder strike, and the rest stay on until something switches them off.
	/// </summary>
	bool[] m_timedBonus = new bool[s_numberOfBonuses];
	bool[] m_bonusAvailable = new bool[s_numberOfBonuses];
	int[] m_bonusSpawningProbability = new int[s_numberOfBonuses];
	/// <summary>
	/// Marks bonuses whose spawn chance is multiplied by
	/// s_helpfullOnHittingLonelyBlocksBonusProbabilityModificator.
	/// </summary>
	bool[] m_isBonusHelpfullOnHitingLonelyBlocks = new bool[s_numberOfBonuses];

	/// <summary>
	/// Reset sets this to 1 and FixedUpdate multiplies it by 1.003 on each step while
	/// BallControl.IsAnyBallStarter() is true; after 100 such steps it is about 1.349, so a base
	/// chance of 20 becomes (int)(20*1.349) = 26 out of 1000.
	/// </summary>
	public static float s_helpfullOnHittingLonelyBlocksBonusProbabilityModificator = 0.0f;

	public GameObject m_pickableBonusItem_multi2;
	public GameObject m_pickableBonusItem_multi3;
	public GameObject m_pickableBonusItem_multi5;
	public GameObject m_pickableBonusItem_bigBall;
	public GameObject m_pickableBonusItem_smallBall;
	public GameObject m_pickableBonusItem_sealGap;
	public GameObject m_pickableBonusItem_bigPad;
	public GameObject m_pickableBonusItem_smallPad;
	public GameObject m_pickableBonusItem_explodingBall;
	public GameObject m_pickableBonusItem_drunkBall;
	public GameObject m_pickableBonusItem_stickyPad;
	public GameObject m_pickableBonusItem_charge;
	public GameObject m_pickableBonusItem_electricBall;
	
	public GameObject m_pickableBonusItem_unknown;
	public GameObject m_pickableBonusItem_extraLive;
	public GameObject m_HUD;

	public GameObject m_mainCamera;
	public GameObject m_frogCamera;
	public GameObject m_currentLevelLayout;

	/// <summary>
	/// Toggled by BonusSpawningSwitched; while false, SpawnBonusEventually drops nothing.
	/// </summary>
	bool m_bonusSpawningActive = false;
	Vector3 m_initialCameraPosition;
	Quaternion m_initialFrogCameraRotation;
	Quaternion m_initialMainCameraRotation;

	/// <summary>
	/// Set by the five-ball multiball so the next FixedUpdate shrinks every active ball; Reset
	/// clears it.
	/// </summary>
	bool m_activateLightBallInNextFrame = false;

	/// <summary>
	/// Pickups currently on the field: Update destroys one that reports m_outOfRange, Reset
	/// destroys them all, and BonusCatched only takes the caught one off the list.
	/// </summary>
	List<GameObject> m_pickableBonusesPool;

	public GameObject m_thunderStrike;
	/// <summary>
	/// Strike attempts made in the running thunder sequence; the sequence ends after
	/// m_thunderStrikesNumber attempts, whether or not each found a place.
	/// </summary>
	int m_thunderStrikesCount;
	int m_thunderStrikesNumber = 7;
	/// <summary>
	/// Current wait between strikes; it is re-rolled after each strike that lands and restored to
	/// m_thunderStrikesInitialDelay when the sequence ends.
	/// </summary>
	float m_thunderStrikesDelay = 0.3f;
	float m_thunderStrikesInitialDelay = 0.3f;

	void Awake(){
		// The starting camera pose is captured before Reset runs, because Reset restores camera
		// rotations from these values.
		m_initialCameraPosition = m_mainCamera.transform.position;
		if(m_frogCamera!=null)
			m_initialFrogCameraRotation = m_frogCamera.transform.localRotation;
		m_initialMainCameraRotation = m_mainCamera.transform.localRotation;	

		m_bonusSpawningActive = true;

		Reset();
	}

	public void Reset()
	{
		// Returns to the main camera and puts back its starting rotation, so a frog view left on
		// from the last level does not carry over.
		m_mainCamera.SetActive(true);
		if(m_frogCamera!=null)
			m_frogCamera.SetActive(false);

		if(m_frogCamera!=null)
			m_frogCamera.transform.localRotation = m_initialMainCameraRotation;
		m_mainCamera.transform.localRotation = m_initialMainCameraRotation;	

		m_activateLightBallInNextFrame = false;

		if(m_sealGapObject != null)
			m_sealGapObject.SetActive(false);

		// Active bonuses are switched off through SetBonusActive so their effects (pad size, seal
		// gap, camera, ball size) are undone before the arrays are reinitialised.
		for(int i=0; i<s_numberOfBonuses; i++)
		{
			if(m_bonusActive[i])
				SetBonusActive(i, false);
			m_bonusAvailable[i] = false;
			m_bonusStartTime[i] = Time.time;
			m_bonusTimeLimit[i] = 15;
			m_timedBonus[i] = true;
			m_isBonusHelpfullOnHitingLonelyBlocks[i] = false;
		}

		// These five are not timed: the multiball kinds end in Update when the ball count drops,
		// and thunder strike ends in FixedUpdate after its strikes.
		m_timedBonus[BONUS_TYPE_MULTI_BALL2] = false;
		m_timedBonus[BONUS_TYPE_MULTI_BALL3] = false;
		m_timedBonus[BONUS_TYPE_MULTI_BALL_MINI] = false;
		m_timedBonus[BONUS_TYPE_INSTANT_CHARGE] = false;
		m_timedBonus[BONUS_TYPE_THUNDER_STRIKE] = false;

		// Limits are in seconds and compared with Time.time differences in Update; for example the
		// sticky pad at 30 s shows a fill of 0.5 after 15 s.
		m_bonusTimeLimit[BONUS_TYPE_SEAL_GAP_3SEC] = 3;
		m_bonusTimeLimit[BONUS_TYPE_SEAL_GAP] = 20;
		m_bonusTimeLimit[BONUS_TYPE_STICKY_PAD] = 30;
		m_bonusTimeLimit[BONUS_TYPE_FROG_VIEW] = 9999;
		m_bonusTimeLimit[BONUS_TYPE_EXPLODING_BALL] = 8;

		m_isBonusHelpfullOnHitingLonelyBlocks[BONUS_TYPE_MULTI_BALL2] = true;
		m_isBonusHelpfullOnHitingLonelyBlocks[BONUS_TYPE_MULTI_BALL3] = true;
		m_isBonusHelpfullOnHitingLonelyBlocks[BONUS_TYPE_BIG_BALL] = true;
		m_isBonusHelpfullOnHitingLonelyBlocks[BONUS_TYPE_MAGNETIC_BLOCKS] = true;
		m_isBonusHelpfullOnHitingLonelyBlocks[BONUS_TYPE_MULTI_BALL_MINI] = true;
		m_isBonusHelpfullOnHitingLonelyBlocks[BONUS_TYPE_STICKY_PAD] = true;
		m_isBonusHelpfullOnHitingLonelyBlocks[BONUS_TYPE_ELECTRIC_BALL] = true;
		m_isBonusHelpfullOnHitingLonelyBlocks[BONUS_TYPE_THUNDER_STRIKE] = true;

		// Only SetBonusAvailableOnLevel recounts this, so it stays 0 here even on level 0, where
		// every bonus is made available below.
		m_numberOfBonusesAvailableOnCurrentLevel = 0;

		// On level 0 every bonus becomes available at 10 out of 1000 per roll; on other levels
		// none is available until SetBonusAvailableOnLevel is called.
		if(GameplayManagerScript.mInstance.GetCurrentLevel()==0)
			for(int i=0; i<s_numberOfBonuses; i++)
			{
				m_bonusAvailable[i] = true;
				m_bonusSpawningProbability[i] = 10;
			}

		s_helpfullOnHittingLonelyBlocksBonusProbabilityModificator = 1f;

		// The first call creates the list; later calls destroy leftover pickups before clearing
		// it, so none stay in the scene without being tracked.
		if(m_pickableBonusesPool==null)
			m_pickableBonusesPool = new List<GameObject>();
		else
		{
			foreach(GameObject g in m_pickableBonusesPool)
			{
				if(g!=null)
					Destroy(g);
			}
			m_pickableBonusesPool.Clear();
		}

		m_thunderStrikesCount = 0;
		
	}

	/// <summary>
	/// The probability is out of 1000 per roll in SpawnBonusEventually. The PlayerPrefs flags below
	/// read 0 when their key is absent, which leaves the given probability unchanged.
	/// </summary>
	public void SetBonusAvailableOnLevel(int p_bonus, int p_probability)
	{
		m_bonusAvailable[p_bonus] = true;
		m_bonusSpawningProbability[p_bonus] = p_probability;

		// Doubles the chance of the multiball kind just registered, for example 20 becomes 40;
		// because the entry is first rewritten from p_probability above, calling again with the
		// same input does not compound the doubling.
		if(PlayerPrefs.GetInt("m_moreMultiballsFeatureActive")!=0)
		{
			if(p_bonus==BONUS_TYPE_MULTI_BALL2)
			{
				Debug.Log("m_moreMultiballsFeatureActive 2");
				m_bonusSpawningProbability[BONUS_TYPE_MULTI_BALL2] = m_bonusSpawningProbability[BONUS_TYPE_MULTI_BALL2]*2;
			}
			if(p_bonus==BONUS_TYPE_MULTI_BALL3)
			{
				m_bonusSpawningProbability[BONUS_TYPE_MULTI_BALL3] = m_bonusSpawningProbability[BONUS_TYPE_MULTI_BALL3]*2;
				Debug.Log("m_moreMultiballsFeatureActive 3");
			}
			if(p_bonus==BONUS_TYPE_MULTI_BALL_MINI)
			{
				m_bonusSpawningProbability[BONUS_TYPE_MULTI_BALL_MINI] = m_bonusSpawningProbability[BONUS_TYPE_MULTI_BALL_MINI]*2;
				Debug.Log("m_moreMultiballsFeatureActive 5");
			}
		}
		if(PlayerPrefs.GetInt("m_moreElectricballFeatureActive")!=0 && p_bonus==BONUS_TYPE_ELECTRIC_BALL)
		{
			Debug.Log("m_moreElectricballFeatureActive");
			m_bonusSpawningProbability[BONUS_TYPE_ELECTRIC_BALL] = m_bonusSpawningProbability[BONUS_TYPE_ELECTRIC_BALL]*2;
		}
		// With this flag the sticky pad is marked available but can never pass the spawn roll.
		if(PlayerPrefs.GetInt("m_noGlueActive")!=0 && p_bonus==BONUS_TYPE_STICKY_PAD)
		{
			Debug.Log("m_noGlueActive");
			m_bonusSpawningProbability[BONUS_TYPE_STICKY_PAD] = 0;
		}
		// Zeroes both small and fast ball whichever of the two is registered; since each call
		// first rewrites only its own entry, both end at 0 in either call order.
		if(PlayerPrefs.GetInt("m_noSmallBallsActive")!=0)
		{
			if(p_bonus==BONUS_TYPE_SMALL_BALL || p_bonus==BONUS_TYPE_FAST_BALL)
			{
				Debug.Log("m_noSmallBallsActive");
				m_bonusSpawningProbability[BONUS_TYPE_SMALL_BALL] = 0;
				m_bonusSpawningProbability[BONUS_TYPE_FAST_BALL] = 0;
			}
		}

		// Recounted from scratch so that registering the same bonus twice does not inflate the
		// count.
		m_numberOfBonusesAvailableOnCurrentLevel = 0;
		for(int i=0; i<s_numberOfBonuses; i++)
		{
			if(m_bonusAvailable[i])
				m_numberOfBonusesAvailableOnCurrentLevel++;
		}
	}

	public bool IsBonusAvailableOnLevel(int p_bonus)
	{
		return m_bonusAvailable[p_bonus];
	}

	/// <summary>
	/// Unlike Reset, this keeps availability, probabilities and pickups on the field, and only
	/// switches off what is active.
	/// </summary>
	public void ResetOnLiveLose()
	{
		for(int i=0; i<s_numberOfBonuses; i++)
			if(m_bonusActive[i])
				SetBonusActive(i, false);
	}
	
	// Update is called once per frame
	void Update () {
		for(int i=0; i<s_numberOfBonuses; i++)
		{
			if(m_bonusActive[i])
			{
				if(m_timedBonus[i])
				{
					// The fill is elapsed time over the limit, for example 4 s into the 8 s
					// exploding ball gives 0.5; the bonus ends once it reaches 1.
					m_HUD.GetComponent<HUDConrolScript>().SetBonusFillPrecentage(i, (Time.time - m_bonusStartTime[i]) / m_bonusTimeLimit[i]);
					if(Time.time - m_bonusStartTime[i] >= m_bonusTimeLimit[i])
						SetBonusActive(i, false);
				}
				else
				{
					// Multiball bonuses end as soon as at most one ball of the matching kind is
					// left.
					if(i==BONUS_TYPE_MULTI_BALL2 || i==BONUS_TYPE_MULTI_BALL3)
						if(BallControl.GetActiveBallsCount()<=1)
							SetBonusActive(i, false);
					if(i==BONUS_TYPE_MULTI_BALL_MINI)
						if(BallControl.GetActiveMiniBallsCount()<=1)
							SetBonusActive(i, false);
				}
			}
		}

		// At most one out-of-range pickup is removed per frame; the return right after Remove
		// leaves the foreach before it would continue over the changed list, which would throw.
		foreach(GameObject g in m_pickableBonusesPool)
		{
			if(g.GetComponent<BonusPickableControl>().m_outOfRange)
			{
				m_pickableBonusesPool.Remove(g);
				Destroy(g);
				return;
			}
		}
	}

	void FixedUpdate()
	{
		// Retried on every step until found, and hidden at once so that only ActivateSealGap shows
		// it.
		if(m_sealGapObject==null)
		{
			m_sealGapObject = FindObjectInChildrensByTag("SealGapObject", m_currentLevelLayout);
			if(m_sealGapObject!=null)
				m_sealGapObject.SetActive(false);
		}

		if(BallControl.IsAnyBallStarter())
			s_helpfullOnHittingLonelyBlocksBonusProbabilityModificator = s_helpfullOnHittingLonelyBlocksBonusProbabilityModificator*1.003f;

		// Calls ActivateSmallBall directly rather than SetBonusActive, so the small-ball flag,
		// timer and HUD icon stay unset, though an active big ball is still switched off.
		if(m_activateLightBallInNextFrame)
		{
			ActivateSmallBall(true);
			m_activateLightBallInNextFrame = false;
		}


		// Fires a strike each time m_thunderStrikesDelay has passed since the last strike or since
		// activation.
		if(GetBonusActive(BONUS_TYPE_THUNDER_STRIKE))
			if(Time.time - m_bonusStartTime[BONUS_TYPE_THUNDER_STRIKE] >= m_thunderStrikesDelay)
			{
				// Counting before the search means a search that finds no place still uses up one
				// of the strike attempts.
				m_thunderStrikesCount++;
				Vector3 p_position = BallControl.GetFirstActiveBall().transform.position;

				bool p_foundPlaceForStrike = false;
				int counter = 0;
				// The counter breaks on reaching 100, so at most 99 points are tried. Each point
				// is offset from the first active ball by -50 to 49 units in x and z and lies 20
				// units below it. A ray cast upward from there is accepted if the first collider
				// it hits has a tag containing "floor" or "Block".
				while(true)
				{
					counter++;
					if(counter>=100)
						break;

					p_position = BallControl.GetFirstActiveBall().transform.position;
					p_position.y = p_position.y - 20;
					p_position.x += UnityEngine.Random.Range(-50, 50);
					p_position.z += UnityEngine.Random.Range(-50, 50);

					RaycastHit hit;
					if (Physics.Raycast (p_position, Vector3.up, out hit)){
						if(hit.collider.gameObject.tag.Contains("floor") || hit.collider.gameObject.tag.Contains("Block"))
						{
							p_foundPlaceForStrike = true;
							break;
						}
					}
				}

				// When no place is found, the start time is not moved, so the next FixedUpdate
				// attempts another strike straight away.
				if(p_foundPlaceForStrike)
				{
					// Lifts the point back to the ball's height, keeping the x and z that hit a
					// floor or block.
					p_position.y = p_position.y + 20;

					GameObject l_instance = Instantiate(m_thunderStrike, p_position, m_thunderStrike.transform.rotation) as GameObject;
					l_instance.SetActive(true);
					m_bonusStartTime[BONUS_TYPE_THUNDER_STRIKE] = Time.time;

					// Random.Range with ints returns 50 to 149, so with an initial delay of 0.3 s
					// the next wait falls between 0.15 s and 0.447 s.
					m_thunderStrikesDelay = m_thunderStrikesInitialDelay*UnityEngine.Random.Range(50,150)/100;
				}
				
				// With m_thunderStrikesNumber at 7, the seventh attempt ends the sequence and
				// restores the delay for the next one.
				if(m_thunderStrikesCount>=m_thunderStrikesNumber)
				{
					m_thunderStrikesCount = 0;
					SetBonusActive(BONUS_TYPE_THUNDER_STRIKE, false);
					m_thunderStrikesDelay = m_thunderStrikesInitialDelay;
				}
			}
		
	}

	/// <summary>
	/// Bonuses are tried in id order, each with its own roll from 0 to 999, and the method returns
	/// on the first success, so lower ids get the first chance. For example, a chance of 30 on a
	/// helpful bonus with a multiplier of 1.5 gives 45; if that bonus is already active this
	/// becomes 4; with 3 pickups on the field, 4/6 truncates to 0 and it cannot spawn.
	/// </summary>
	public void SpawnBonusEventually(Vector3 p_position)
	{
		int l_probability = 0;
		if(m_bonusSpawningActive)
		{
			for(int i=0; i<s_numberOfBonuses; i++)
			{
				if(m_bonusAvailable[i])
				{
					// Instant charge is skipped while the first active ball's x scale is below 1,
					// as after ActivateSmallBall's 0.5 scale.
					if(i==BONUS_TYPE_INSTANT_CHARGE)
						if(BallControl.GetFirstActiveBall().transform.localScale.x < 1.0f)
							continue;

					l_probability = m_bonusSpawningProbability[i];

					if(m_isBonusHelpfullOnHitingLonelyBlocks[i])
						l_probability = (int)(l_probability*s_helpfullOnHittingLonelyBlocksBonusProbabilityModificator);

					if(m_bonusActive[i])
						l_probability /= 10;
					int l_bonusCount = m_pickableBonusesPool.Count;
					// Only applies with two or more pickups on the field; for example, with 2
					// pickups the chance is divided by 4.
					if(l_bonusCount>1)
						l_probability/=l_bonusCount*2;

					int l_randomInt = UnityEngine.Random.Range(0,1000);
					if(l_randomInt < l_probability)
					{
						// The pickup always appears at height 1.11, whatever y the caller passed.
						p_position.y = 1.11f;
						GameObject l_instance = null;
						// A type without a pickup of its own (frog view, magnetic blocks, thunder
						// strike and the like) falls as the unknown pickup.
						GameObject l_prefab = m_pickableBonusItem_unknown;
						if(i==BONUS_TYPE_MULTI_BALL2)
							l_prefab = m_pickableBonusItem_multi2;
						else if(i==BONUS_TYPE_MULTI_BALL3)
							l_prefab = m_pickableBonusItem_multi3;
						else if(i==BONUS_TYPE_BIG_BALL)
							l_prefab = m_pickableBonusItem_bigBall;
						else if(i==BONUS_TYPE_SMALL_BALL || i==BONUS_TYPE_FAST_BALL)
							l_prefab = m_pickableBonusItem_smallBall;
						else if(i==BONUS_TYPE_SEAL_GAP)
							l_prefab = m_pickableBonusItem_sealGap;
						else if(i==BONUS_TYPE_WIDE_PAD)
							l_prefab = m_pickableBonusItem_bigPad;
						else if(i==BONUS_TYPE_SMALL_PAD)
							l_prefab = m_pickableBonusItem_smallPad;
						else if(i==BONUS_TYPE_EXPLODING_BALL)
							l_prefab = m_pickableBonusItem_explodingBall;
						else if(i==BONUS_TYPE_DRUNK_BALL)
							l_prefab = m_pickableBonusItem_drunkBall;
						else if(i==BONUS_TYPE_MULTI_BALL_MINI)
							l_prefab = m_pickableBonusItem_multi5;
						else if(i==BONUS_TYPE_STICKY_PAD)
							l_prefab = m_pickableBonusItem_stickyPad;
						else if(i==BONUS_TYPE_INSTANT_CHARGE)
							l_prefab = m_pickableBonusItem_charge;
						else if(i==BONUS_TYPE_ELECTRIC_BALL)
							l_prefab = m_pickableBonusItem_electricBall;

						// 15% of drops use the unknown pickup but still carry the real bonus type.
						// Otherwise a fresh roll gives an extra-life pickup 4% of the time while
						// lives are below the starting count, which is about 3.4% of all drops.
						// Any remaining drop uses the bonus's own prefab.
						if(UnityEngine.Random.Range(0,100) < 15)
						{
							l_instance = Instantiate(m_pickableBonusItem_unknown, p_position, m_pickableBonusItem_unknown.transform.rotation) as GameObject;
							l_instance.GetComponent<BonusPickableControl>().SetBonusType(i);
						}
						else if(UnityEngine.Random.Range(0,100) < 4 && GameplayManagerScript.mInstance.m_lives<GameplayManagerScript.mInstance.m_initialLives)
						{
							l_instance = Instantiate(m_pickableBonusItem_extraLive, p_position, m_pickableBonusItem_extraLive.transform.rotation) as GameObject;
							l_instance.GetComponent<BonusPickableControl>().SetBonusType(BONUS_TYPE_EXTRA_LIVE);
						}
						else
						{
							l_instance = Instantiate(l_prefab, p_position, l_prefab.transform.rotation) as GameObject;
							l_instance.GetComponent<BonusPickableControl>().SetBonusType(i);
						}

						// Parented under this object; the list entry is what Update and Reset use
						// to remove it later.
						l_instance.transform.parent = this.transform;
						l_instance.SetActive(true);

						m_pickableBonusesPool.Add(l_instance);

						return;
					}
				}
			}
		}
	}

	/// <summary>
	/// An extra life goes straight to GameplayManagerScript and never sets an active flag. Any
	/// other type is activated, and the pickup is only taken off the list, not destroyed here.
	/// </summary>
	public void BonusCatched(int p_bonusType, GameObject p_pickableBonusObject)
	{
		if(p_bonusType==BONUS_TYPE_EXTRA_LIVE)
			GameplayManagerScript.mInstance.AddExtraLive();
		else
		{
			GameplayManagerScript.mInstance.BonusActivated();
			SetBonusActive(p_bonusType, true);
		}

		m_pickableBonusesPool.Remove(p_pickableBonusObject);
	}

	/// <summary>
	/// Both seal-gap variants share the one m_sealGapObject, so both flags are cleared together
	/// when it is hit.
	/// </summary>
	public void SealGapHitted()
	{
		SetBonusActive(BONUS_TYPE_SEAL_GAP, false);
		SetBonusActive(BONUS_TYPE_SEAL_GAP_3SEC, false);
	}

	/// <summary>
	/// The 2-ball bonus replaces the first active ball with two clones, the 3-ball bonus keeps it
	/// and adds two, and the 5-ball bonus keeps it and adds four, with all five marked small.
	/// Deactivating does nothing unless exactly one mini ball is left, in which case the small
	/// balls get their normal mass, scale and colliders back.
	/// </summary>
	void ActivateMultiball(int numberOfBalls, bool p_activate)
	{
		if(!p_activate)
		{
			if(BallControl.GetActiveMiniBallsCount()==1)
				foreach(GameObject g in BallControl.s_ballsPool)
				{
					if(g!=null)
					if(g.GetComponent<BallControl>().IsBallActive())
						if(g.GetComponent<BallControl>().m_isSmallBall)
						{
							g.GetComponent<Rigidbody>().mass = BallControl.s_initialBallMass;
							iTween.ScaleTo(g, BallControl.s_initialBallScale, 0.1f);
							g.GetComponent<BallControl>().UpdateCollidersBasedOnBallType(false);
							g.GetComponent<BallControl>().m_isSmallBall = false;
						}
				}
			
			return;
		}

		GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayBonusActivatedMultiball3Sound();



		// With no active ball there is nothing to clone; the multiball sound has already been
		// played.
		if(BallControl.GetActiveBallsCount()<=0)
			return;

		GameObject l_ball = BallControl.GetFirstActiveBall();

		// A ball held by the sticky pad is kicked out before cloning, so the clones are made from
		// the released ball.
		if(l_ball.GetComponent<BallControl>().m_stickyPadCatchedBall)
			l_ball.GetComponent<BallControl>().AddKickOutForce();

		l_ball.GetComponent<BallControl>().StopTweens();

		GameObject l_additionalBall = Instantiate(l_ball, l_ball.transform.position, Quaternion.identity) as GameObject;

		// The clones are offset sideways from the original along the direction of travel.
		float l_direction = Vector3.Angle(Vector3.left, l_ball.rigidbody.velocity);

		

		// l_direction is the angle between the velocity and the left axis, from 0 to 180 degrees.
		// The offset (sin, 0, cos) is perpendicular to the velocity when it points to +z, and the
		// x sign flip in the else branch keeps it perpendicular otherwise. For a ball heading
		// straight along +z the angle is 90, so the first clone moves 0.55 ball widths along +x
		// and the second along -x.
		if(numberOfBalls==2)
		{
			if(l_ball.rigidbody.velocity.z>0)
				l_additionalBall.transform.Translate(Mathf.Sin(Mathf.Deg2Rad*l_direction)*l_ball.collider.bounds.size.x*0.55f, 0.0f, Mathf.Cos(Mathf.Deg2Rad*l_direction)*l_ball.collider.bounds.size.z*0.50f);
			else
				l_additionalBall.transform.Translate(Mathf.Sin(-Mathf.Deg2Rad*l_direction)*l_ball.collider.bounds.size.x*0.55f, 0.0f, Mathf.Cos(Mathf.Deg2Rad*l_direction)*l_ball.collider.bounds.size.z*0.50f);
			
			
			// The force follows the original velocity turned 7.5 degrees about the vertical axis,
			// and the second clone uses -7.5, so the two spread out symmetrically.
			l_additionalBall.rigidbody.AddForce(Quaternion.Euler(0,7.5f,0)*l_ball.rigidbody.velocity);
			l_additionalBall.rigidbody.angularVelocity = l_ball.rigidbody.angularVelocity;

			l_additionalBall.SetActive(true);
			l_additionalBall.transform.parent = l_ball.transform.parent;

			GameObject l_additionalBall2 = null;
			l_additionalBall2 = Instantiate(l_ball, l_ball.transform.position, Quaternion.identity) as GameObject;

			l_direction = Vector3.Angle(Vector3.left, l_ball.rigidbody.velocity);

			if(l_ball.rigidbody.velocity.z>0)
				l_additionalBall2.transform.Translate(Mathf.Sin(-Mathf.Deg2Rad*l_direction)*l_ball.collider.bounds.size.x*0.55f, 0.0f, -Mathf.Cos(Mathf.Deg2Rad*l_direction)*l_ball.collider.bounds.size.z*0.5f);
			else
				l_additionalBall2.transform.Translate(Mathf.Sin(Mathf.Deg2Rad*l_direction)*l_ball.collider.bounds.size.x*0.55f, 0.0f, -Mathf.Cos(Mathf.Deg2Rad*l_direction)*l_ball.collider.bounds.size.z*0.5f);
			
			
			l_additionalBall2.rigidbody.AddForce(Quaternion.Euler(0,-7.5f,0)*l_ball.rigidbody.velocity);
			l_additionalBall2.rigidbody.angularVelocity = l_ball.rigidbody.angularVelocity;

			l_additionalBall2.SetActive(true);
			l_additionalBall2.transform.parent = l_ball.transform.parent;

			l_additionalBall.GetComponent<BallControl>().UpdateTrailBasedOnBallType(false);
			l_additionalBall2.GetComponent<BallControl>().UpdateTrailBasedOnBallType(false);

			// Hiding the original leaves exactly two balls for the 2-ball bonus.
			l_ball.SetActive(false);
		}

		// The 3-ball bonus uses wider offsets of 1.1 widths and 15-degree turns, and keeps the
		// original in play as the middle ball.
		if(numberOfBalls==3)
		{
			if(l_ball.rigidbody.velocity.z>0)
				l_additionalBall.transform.Translate(Mathf.Sin(Mathf.Deg2Rad*l_direction)*l_ball.collider.bounds.size.x*1.1f, 0.0f, Mathf.Cos(Mathf.Deg2Rad*l_direction)*l_ball.collider.bounds.size.z*1.1f);
			else
				l_additionalBall.transform.Translate(Mathf.Sin(-Mathf.Deg2Rad*l_direction)*l_ball.collider.bounds.size.x*1.1f, 0.0f, Mathf.Cos(Mathf.Deg2Rad*l_direction)*l_ball.collider.bounds.size.z*1.1f);
			
			l_additionalBall.rigidbody.AddForce(Quaternion.Euler(0,15f,0)*l_ball.rigidbody.velocity);
			l_additionalBall.rigidbody.angularVelocity = l_ball.rigidbody.angularVelocity;
			
			l_additionalBall.SetActive(true);
			l_additionalBall.transform.parent = l_ball.transform.parent;
			
			GameObject l_additionalBall2 = null;
			l_additionalBall2 = Instantiate(l_ball, l_ball.transform.position, Quaternion.identity) as GameObject;
			
			l_direction = Vector3.Angle(Vector3.left, l_ball.rigidbody.velocity);
			
			if(l_ball.rigidbody.velocity.z>0)
				l_additionalBall2.transform.Translate(Mathf.Sin(-Mathf.Deg2Rad*l_direction)*l_ball.collider.bounds.size.x*1.1f, 0.0f, -Mathf.Cos(Mathf.Deg2Rad*l_direction)*l_ball.collider.bounds.size.z*1.1f);
			else
				l_additionalBall2.transform.Translate(Mathf.Sin(Mathf.Deg2Rad*l_direction)*l_ball.collider.bounds.size.x*1.1f, 0.0f, -Mathf.Cos(Mathf.Deg2Rad*l_direction)*l_ball.collider.bounds.size.z*1.1f);
			
			
			l_additionalBall2.rigidbody.AddForce(Quaternion.Euler(0,-15f,0)*l_ball.rigidbody.velocity);
			l_additionalBall2.rigidbody.angularVelocity = l_ball.rigidbody.angularVelocity;
			
			l_additionalBall2.SetActive(true);
			l_additionalBall2.transform.parent = l_ball.transform.parent;


			l_ball.GetComponent<BallControl>().UpdateTrailBasedOnBallType(false);
			l_additionalBall.GetComponent<BallControl>().UpdateTrailBasedOnBallType(false);
			l_additionalBall2.GetComponent<BallControl>().UpdateTrailBasedOnBallType(false);
		}
		else if(numberOfBalls==5)
		{
			// The inner pair matches the 3-ball layout; the outer pair below sits 2.2 widths out
			// and turns 30 degrees.
			if(l_ball.rigidbody.velocity.z>0)
				l_additionalBall.transform.Translate(Mathf.Sin(Mathf.Deg2Rad*l_direction)*l_ball.collider.bounds.size.x*1.1f, 0.0f, Mathf.Cos(Mathf.Deg2Rad*l_direction)*l_ball.collider.bounds.size.z*1.1f);
			else
				l_additionalBall.transform.Translate(Mathf.Sin(-Mathf.Deg2Rad*l_direction)*l_ball.collider.bounds.size.x*1.1f, 0.0f, Mathf.Cos(Mathf.Deg2Rad*l_direction)*l_ball.collider.bounds.size.z*1.1f);
			
			l_additionalBall.rigidbody.AddForce(Quaternion.Euler(0,15f,0)*l_ball.rigidbody.velocity);
			l_additionalBall.rigidbody.angularVelocity = l_ball.rigidbody.angularVelocity;
			
			l_additionalBall.SetActive(true);
			l_additionalBall.transform.parent = l_ball.transform.parent;
			
			GameObject l_additionalBall2 = null;
			l_additionalBall2 = Instantiate(l_ball, l_ball.transform.position, Quaternion.identity) as GameObject;
			
			l_direction = Vector3.Angle(Vector3.left, l_ball.rigidbody.velocity);
			
			if(l_ball.rigidbody.velocity.z>0)
				l_additionalBall2.transform.Translate(Mathf.Sin(-Mathf.Deg2Rad*l_direction)*l_ball.collider.bounds.size.x*1.1f, 0.0f, -Mathf.Cos(Mathf.Deg2Rad*l_direction)*l_ball.collider.bounds.size.z*1.1f);
			else
				l_additionalBall2.transform.Translate(Mathf.Sin(Mathf.Deg2Rad*l_direction)*l_ball.collider.bounds.size.x*1.1f, 0.0f, -Mathf.Cos(Mathf.Deg2Rad*l_direction)*l_ball.collider.bounds.size.z*1.1f);
			
			
			l_additionalBall2.rigidbody.AddForce(Quaternion.Euler(0,-15f,0)*l_ball.rigidbody.velocity);
			l_additionalBall2.rigidbody.angularVelocity = l_ball.rigidbody.angularVelocity;
			
			l_additionalBall2.SetActive(true);
			l_additionalBall2.transform.parent = l_ball.transform.parent;
			

			GameObject l_additionalBall3 = null;
			l_additionalBall3 = Instantiate(l_ball, l_ball.transform.position, Quaternion.identity) as GameObject;
			
			l_direction = Vector3.Angle(Vector3.left, l_ball.rigidbody.velocity);
			
			if(l_ball.rigidbody.velocity.z>0)
				l_additionalBall3.transform.Translate(Mathf.Sin(Mathf.Deg2Rad*l_direction)*l_ball.collider.bounds.size.x*2.2f, 0.0f, Mathf.Cos(Mathf.Deg2Rad*l_direction)*l_ball.collider.bounds.size.z*2.2f);
			else
				l_additionalBall3.transform.Translate(Mathf.Sin(-Mathf.Deg2Rad*l_direction)*l_ball.collider.bounds.size.x*2.2f, 0.0f, Mathf.Cos(Mathf.Deg2Rad*l_direction)*l_ball.collider.bounds.size.z*2.2f);
			
			l_additionalBall3.rigidbody.AddForce(Quaternion.Euler(0,30f,0)*l_ball.rigidbody.velocity);
			l_additionalBall3.rigidbody.angularVelocity = l_ball.rigidbody.angularVelocity;
			
			l_additionalBall3.SetActive(true);
			l_additionalBall3.transform.parent = l_ball.transform.parent;
			
			GameObject l_additionalBall4 = null;
			l_additionalBall4 = Instantiate(l_ball, l_ball.transform.position, Quaternion.identity) as GameObject;
			
			l_direction = Vector3.Angle(Vector3.left, l_ball.rigidbody.velocity);
			
			if(l_ball.rigidbody.velocity.z>0)
				l_additionalBall4.transform.Translate(Mathf.Sin(-Mathf.Deg2Rad*l_direction)*l_ball.collider.bounds.size.x*2.2f, 0.0f, -Mathf.Cos(Mathf.Deg2Rad*l_direction)*l_ball.collider.bounds.size.z*2.2f);
			else
				l_additionalBall4.transform.Translate(Mathf.Sin(Mathf.Deg2Rad*l_direction)*l_ball.collider.bounds.size.x*2.2f, 0.0f, -Mathf.Cos(Mathf.Deg2Rad*l_direction)*l_ball.collider.bounds.size.z*2.2f);
			
			
			l_additionalBall4.rigidbody.AddForce(Quaternion.Euler(0,-30f,0)*l_ball.rigidbody.velocity);
			l_additionalBall4.rigidbody.angularVelocity = l_ball.rigidbody.angularVelocity;
			
			l_additionalBall4.SetActive(true);
			l_additionalBall4.transform.parent = l_ball.transform.parent;

			// The balls are only flagged small here; they are shrunk on the next FixedUpdate
			// through m_activateLightBallInNextFrame.
			l_ball.GetComponent<BallControl>().m_isSmallBall = true;
			l_additionalBall.GetComponent<BallControl>().m_isSmallBall = true;
			l_additionalBall2.GetComponent<BallControl>().m_isSmallBall = true;
			l_additionalBall3.GetComponent<BallControl>().m_isSmallBall = true;
			l_additionalBall4.GetComponent<BallControl>().m_isSmallBall = true;

			l_ball.GetComponent<BallControl>().UpdateTrailBasedOnBallType(false);
			l_additionalBall.GetComponent<BallControl>().UpdateTrailBasedOnBallType(false);
			l_additionalBall2.GetComponent<BallControl>().UpdateTrailBasedOnBallType(false);
			l_additionalBall3.GetComponent<BallControl>().UpdateTrailBasedOnBallType(false);
			l_additionalBall4.GetComponent<BallControl>().UpdateTrailBasedOnBallType(false);

			m_activateLightBallInNextFrame = true;
		}

		// Checked after every multiball activation, so any multiball that leaves ten or more
		// active balls reports the achievement.
		if(BallControl.GetActiveBallsCount()>=10)
		{
			GameCenterScript.Instance.ReportAchievement("YOUR_ACHIEVEMENT_ID", -1);
		}
	}

	/// <summary>
	/// Switches off the small ball first so the two size bonuses never apply together. Each active
	/// ball gets mass 250 and grows to 1.5 over 0.1 s. Switching off restores the initial mass and
	/// scale and refreshes the trail at forced normal size after 0.2 s, which is after the 0.1 s
	/// tween has finished.
	/// </summary>
	void ActivateBigBall(bool p_activate)
	{
		if(p_activate)
		{
			if(GetBonusActive(BONUS_TYPE_SMALL_BALL))
				SetBonusActive(BONUS_TYPE_SMALL_BALL, false);

			foreach(GameObject g in BallControl.s_ballsPool)
			{
				if(g!=null)
				if(g.GetComponent<BallControl>().IsBallActive())
				{
					g.GetComponent<Rigidbody>().mass = 250;
					iTween.ScaleTo(g, new Vector3(1.5f, 1.5f, 1.5f), 0.1f);
					g.GetComponent<BallControl>().UpdateCollidersBasedOnBallType(false);
				}
			}

			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayBonusActivatedBigBallSound();
		}
		else
		{
			foreach(GameObject g in BallControl.s_ballsPool)
			{
				if(g!=null)
				if(g.GetComponent<BallControl>().IsBallActive())
				{
					g.GetComponent<Rigidbody>().mass = BallControl.s_initialBallMass;
					iTween.ScaleTo(g, BallControl.s_initialBallScale, 0.1f);
					g.GetComponent<BallControl>().UpdateCollidersBasedOnBallType(false);

					StartCoroutine(UpdateBallTrailsAfterDelay(g, 0.2f, true));
				}
			}
		}
	}

	/// <summary>
	/// Switches off the big ball first. Each active ball gets mass 1, shrinks to 0.5, gets
	/// colliders updated with true and is flagged small; switching off reverses all of these.
	/// </summary>
	void ActivateSmallBall(bool p_activate)
	{
		if(p_activate)
		{
			if(GetBonusActive(BONUS_TYPE_BIG_BALL))
				SetBonusActive(BONUS_TYPE_BIG_BALL, false);

			foreach(GameObject g in BallControl.s_ballsPool)
			{
				if(g!=null)
				if(g.GetComponent<BallControl>().IsBallActive())
				{
					g.GetComponent<Rigidbody>().mass = 1;
					iTween.ScaleTo(g, new Vector3(0.5f, 0.5f, 0.5f), 0.1f);
					g.GetComponent<BallControl>().UpdateCollidersBasedOnBallType(true);

					g.GetComponent<BallControl>().m_isSmallBall = true;
				}
			}
			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayBonusActivatedSmallBallSound();
		}
		else
		{
			foreach(GameObject g in BallControl.s_ballsPool)
			{
				if(g!=null)
				if(g.GetComponent<BallControl>().IsBallActive())
				{
					g.GetComponent<Rigidbody>().mass = BallControl.s_initialBallMass;
					iTween.ScaleTo(g, BallControl.s_initialBallScale, 0.1f);
					g.GetComponent<BallControl>().UpdateCollidersBasedOnBallType(false);

					StartCoroutine(UpdateBallTrailsAfterDelay(g, 0.2f, true));

					g.GetComponent<BallControl>().m_isSmallBall = false;
				}
			}
		}
	}

	/// <summary>
	/// The same object serves both seal-gap variants; switching off also stops its looping sound.
	/// </summary>
	void ActivateSealGap(bool p_activate)
	{
		if(p_activate)
		{
			m_sealGapObject.SetActive(true);
			
			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayBonusActivatedSealGapSound();
		}
		else
		{
			m_sealGapObject.SetActive(false);
			
			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().StopSealGapActiveSound();
		}
	}

	void ActivateStickyPad(bool p_activate)
	{
		if(p_activate)
		{	
			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayBonusActivatedStickyPadSound();

			// Tints the pad with red 251/255, green 1 and blue 50/255, and switching off returns
			// it to its base colour.
			m_padObject.GetComponent<PadControl>().ColorTo(new Color(251f/255f, 1.0f, 50f/255f));
		}
		else
		{
			m_padObject.GetComponent<PadControl>().ColorToBaseColor();
		}
	}

	void ActivateShootingPad(bool p_activate)
	{
	}

	void ActivateInstantCharge(bool p_activate)
	{
		if(p_activate)
		{
			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayBonusActivatedChargeSound();

			m_padObject.GetComponent<PadControl>().SetPadChargedFXActive(true);
		}
		else
		{
			m_padObject.GetComponent<PadControl>().SetPadChargedFXActive(false);
		}
	}

	void ActivateElectricBall(bool p_activate)
	{
		if(p_activate)
		{
			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayBonusActivatedElectricBallSound();
		}

		if(!p_activate)
		{
			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().StopElectricBallSound();
		}

	}

	/// <summary>
	/// Activation does nothing here: FixedUpdate drives the strikes from the active flag and start
	/// time that SetBonusActive sets after this returns, so the first strike fires once the initial
	/// delay has passed.
	/// </summary>
	public void ActivateThunderStrike(bool p_activate)
	{ 
		if(!p_activate)
		{
			m_thunderStrikesCount = 0;
			m_thunderStrikesDelay = m_thunderStrikesInitialDelay;
		}
	}

	/// <summary>
	/// Wide and small pad cancel each other, and ending either one returns the pad to the normal
	/// type.
	/// </summary>
	void ActivateWidePad(bool p_activate)
	{
		if(p_activate)
		{
			if(GetBonusActive(BONUS_TYPE_SMALL_PAD))
				SetBonusActive(BONUS_TYPE_SMALL_PAD, false);

			m_padObject.GetComponent<PadControl>().SetCurrentPadObject(PadControl.PAD_TYPE_NORMAL_WIDE);

			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayBonusActivatedBigPadSound();
		}
		else
		{
			m_padObject.GetComponent<PadControl>().SetCurrentPadObject(PadControl.PAD_TYPE_NORMAL);
		}
	}

	void ActivateSmallPad(bool p_activate)
	{
		if(p_activate)
		{
			if(GetBonusActive(BONUS_TYPE_WIDE_PAD))
				SetBonusActive(BONUS_TYPE_WIDE_PAD, false);

			m_padObject.GetComponent<PadControl>().SetCurrentPadObject(PadControl.PAD_TYPE_NORMAL_SMALL);

			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayBonusActivatedSmallPadSound();
		}
		else
		{
			m_padObject.GetComponent<PadControl>().SetCurrentPadObject(PadControl.PAD_TYPE_NORMAL);
		}
	}

	/// <summary>
	/// The camera being enabled first takes the current pose of Camera.main and then rotates
	/// smoothly to its own stored rotation, so the view does not jump. Without a frog camera
	/// nothing changes, though SetBonusActive still records the bonus as active.
	/// </summary>
	void ActivateFrogView(bool p_activate)
	{
		if(m_frogCamera!=null)
		{
			if(p_activate)
			{
				m_frogCamera.transform.position = Camera.main.transform.position;
				m_frogCamera.transform.rotation = Camera.main.transform.rotation;
				m_frogCamera.GetComponent<SmoothRorationChange>().StartRotation(m_initialFrogCameraRotation);
				m_frogCamera.SetActive(true);
				m_mainCamera.SetActive(false);
			}
			else
			{
				m_mainCamera.transform.position = Camera.main.transform.position;
				m_mainCamera.transform.rotation = Camera.main.transform.rotation;
				m_mainCamera.GetComponent<SmoothRorationChange>().StartRotation(m_initialMainCameraRotation);
				m_mainCamera.SetActive(true);
				m_frogCamera.SetActive(false);
			}
		}
	}

	void ActivateExplodingBall(bool p_activate)
	{
		if(p_activate)
		{
			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayBonusActivatedExplodingBallSound();
		}
	}

	/// <summary>
	/// Slow and fast ball cancel each other on activation and do nothing when switched off.
	/// </summary>
	void ActivateSlowBall(bool p_activate)
	{
		if(p_activate)
		{
			if(GetBonusActive(BONUS_TYPE_FAST_BALL))
				SetBonusActive(BONUS_TYPE_FAST_BALL, false);
		}
	}

	void ActivateFastBall(bool p_activate)
	{
		if(p_activate)
		{
			if(GetBonusActive(BONUS_TYPE_SLOW_BALL_DONT_USE_ME))
				SetBonusActive(BONUS_TYPE_SLOW_BALL_DONT_USE_ME, false);

			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayBonusActivatedSmallBallSound();
		}
	}

	void ActivateDrunkBall(bool p_activate)
	{
		if(p_activate)
		{
			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayBonusActivatedDrunkBallSound();
		}
	}

	void ActivateMagneticBall(bool p_activate)
	{
	}

	/// <summary>
	/// The small ball is refused while balls stick to the pad at start or the sticky pad is active;
	/// the return skips the bookkeeping, so the bonus stays inactive. The start time is rewritten
	/// on every call, so catching a timed bonus that is already active restarts its full duration.
	/// </summary>
	public void SetBonusActive(int p_bonus, bool p_activate)
	{
		if(p_bonus == BONUS_TYPE_MULTI_BALL2)
			ActivateMultiball(2, p_activate);
		else if(p_bonus == BONUS_TYPE_MULTI_BALL3)
			ActivateMultiball(3, p_activate);
		else if(p_bonus == BONUS_TYPE_BIG_BALL)
			ActivateBigBall(p_activate);
		else if(p_bonus == BONUS_TYPE_SMALL_BALL)
		{
			if(p_activate && BallControl.s_isInStickingToPadModeOnBallStart)
				return;
			else if(p_activate && GetBonusActive(BONUS_TYPE_STICKY_PAD))
				return;
			else
				ActivateSmallBall(p_activate);
		}
		else if(p_bonus == BONUS_TYPE_SEAL_GAP || p_bonus == BONUS_TYPE_SEAL_GAP_3SEC)
			ActivateSealGap(p_activate);
		else if(p_bonus == BONUS_TYPE_WIDE_PAD)
			ActivateWidePad(p_activate);
		else if(p_bonus == BONUS_TYPE_SMALL_PAD)
			ActivateSmallPad(p_activate);
		else if(p_bonus == BONUS_TYPE_FROG_VIEW)
			ActivateFrogView(p_activate);
		else if(p_bonus == BONUS_TYPE_EXPLODING_BALL)
			ActivateExplodingBall(p_activate);
		else if(p_bonus == BONUS_TYPE_SLOW_BALL_DONT_USE_ME)
			ActivateSlowBall(p_activate);
		else if(p_bonus == BONUS_TYPE_FAST_BALL)
			ActivateFastBall(p_activate);
		else if(p_bonus == BONUS_TYPE_DRUNK_BALL)
			ActivateDrunkBall(p_activate);
		else if(p_bonus == BONUS_TYPE_MULTI_BALL_MINI)
			ActivateMultiball(5, p_activate);
		else if(p_bonus == BONUS_TYPE_MAGNETIC_BLOCKS)
			ActivateMagneticBall(p_activate);
		else if(p_bonus == BONUS_TYPE_STICKY_PAD)
			ActivateStickyPad(p_activate);
		else if(p_bonus == BONUS_TYPE_INSTANT_CHARGE)
			ActivateInstantCharge(p_activate);
		else if(p_bonus == BONUS_TYPE_ELECTRIC_BALL)
			ActivateElectricBall(p_activate);
		else if(p_bonus == BONUS_TYPE_THUNDER_STRIKE)
			ActivateThunderStrike(p_activate);

		m_HUD.GetComponent<HUDConrolScript>().SetBonusIconActive(p_bonus, p_activate);
		m_bonusActive[p_bonus] = p_activate;
		m_bonusStartTime[p_bonus] = Time.time;

		// Each active ball's trail is refreshed 0.2 s later, after any size tween started above
		// has finished.
		foreach(GameObject g in BallControl.s_ballsPool)
		{
			if(g!=null)
			if(g.GetComponent<BallControl>().IsBallActive())
			{
				StartCoroutine(UpdateBallTrailsAfterDelay(g, 0.2f, false));
			}
		}
	}

	public bool GetBonusActive(int p_bonus)
	{
		return m_bonusActive[p_bonus];
	}

	/// <summary>
	/// Flips spawning on or off and relabels HUD children tagged hudButton_bonusOnOff, green with "
	/// ON" or red with " OFF".
	/// </summary>
	public void BonusSpawningSwitched()
	{
		if(m_bonusSpawningActive)
			m_bonusSpawningActive = false;
		else
			m_bonusSpawningActive = true;

		foreach (Transform child in m_HUD.transform)
		{
			if(child.gameObject.CompareTag("hudButton_bonusOnOff"))
			{
				if(m_bonusSpawningActive)
				{
					child.gameObject.GetComponent<GUIText>().color = new Color32(0,255,0,255);
					child.gameObject.GetComponent<GUIText>().text = child.gameObject.GetComponent<GUIText>().text.Replace(" OFF", " ON");
				}
				else
				{
					child.gameObject.GetComponent<GUIText>().color = new Color32(255,0,0,255);
					child.gameObject.GetComponent<GUIText>().text = child.gameObject.GetComponent<GUIText>().text.Replace(" ON", " OFF");
				}
			}
		}
	}

	/// <summary>
	/// Checks children, grandchildren and great-grandchildren, visiting each child before going
	/// into its own children, and returns the first tag match or null; deeper objects are never
	/// found.
	/// </summary>
	GameObject FindObjectInChildrensByTag(string tag, GameObject parentObject)
	{
		foreach (Transform child in parentObject.transform) {
			if(child.CompareTag(tag))
				return child.gameObject;	

			foreach (Transform child2 in child) 
			{
				if(child2.CompareTag(tag))
					return child2.gameObject;
				
				foreach (Transform child3 in child2) {
					if(child3.CompareTag(tag))
						return child3.gameObject;	
				}
			}
		}
		return null;
	}

	private IEnumerator UpdateBallTrailsAfterDelay(GameObject p_ball, float p_delay, bool p_forceToNormalSize = false)
	{
		yield return new WaitForSeconds(p_delay);
		// The ball may have been destroyed during the wait, for example by Reset or when it was
		// lost, so it is checked for null before use.
		if(p_ball!=null)
		{
			p_ball.GetComponent<BallControl>().UpdateTrailBasedOnBallType(p_forceToNormalSize);
		}
	}
}
