using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Builds the level being played into "CurrentLevelLayout" from the scene's level layouts and keeps count
/// of the blocks left to destroy: the last one finishes the level.
/// </summary>
public class LevelControl : MonoBehaviour
{
	public static int s_levelsCount = 0;
	public static float s_initialBallForce = 0.0f;
	public static float s_ballForceIncreasingFactor = 0.0f;
	public static List<GameObject> s_blocksPool = new List<GameObject>();
	
	private static int s_initialBlocksCount = 0;
	
	public TextAsset m_levelOrderXMLFile;
	
	public GameObject m_currentLevelLayout;
	
	/// <summary>
	/// The layout of each level, by level number (0 is the debug level). Inactive in the scene; the one
	/// being played is copied into m_currentLevelLayout.
	/// </summary>
	public GameObject[] m_levelLayouts;
	
	/// <summary>
	/// The level's bounds; the bottom one, behind the pad, takes blocks but not balls.
	/// </summary>
	public GameObject[] m_levelBounds;
	public GameObject m_bottomBound;
	
	/// <summary>
	/// By level, the per-mille spawn probability of each bonus type (BonusControl.BONUS_TYPE_*); 0 is not
	/// offered. Only types that have a pickup object are listed.
	/// </summary>
	public int[][] m_bonusProbabilities;
	
	public float m_initialBallForce = 4500.0f;
	public float m_ballForceIncreasingFactor = 0.0001f;
	
	/// <summary>
	/// Destroyable blocks not yet destroyed.
	/// </summary>
	public int m_blocksLeft = 0;
	
	void Awake()
	{
		XMLNode xmlNode = new XMLParser().Parse(m_levelOrderXMLFile.ToString());
		s_levelsCount = int.Parse(xmlNode.GetValue("levels>0>numberOfLevels>0>_text"));
	}
	
	public static int GetNumberOfInitialBlocks()
	{
		return s_initialBlocksCount;
	}
	
	public void Reset()
	{
		foreach(Transform child in m_currentLevelLayout.transform)
		{
			child.gameObject.SetActive(false);
			Destroy(child.gameObject);
		}
		
		// A level past the last layout (a finished campaign played on) is built from the last one.
		int levelIndex = Mathf.Min(GameplayManagerScript.mInstance.GetCurrentLevel(), m_levelLayouts.Length - 1);
		GameObject layout = Instantiate(m_levelLayouts[levelIndex], m_currentLevelLayout.transform.position, m_currentLevelLayout.transform.rotation) as GameObject;
		layout.transform.parent = m_currentLevelLayout.transform;
		layout.SetActive(true);
		
		s_blocksPool.Clear();
		m_blocksLeft = 0;
		foreach(BlockControl block in layout.GetComponentsInChildren<BlockControl>())
		{
			s_blocksPool.Add(block.gameObject);
			if(block.m_blockType != BlockControl.blockTypesEnum.BLOCK_TYPE_CONCRETE)
			{
				m_blocksLeft++;
			}
		}
		s_initialBlocksCount = s_blocksPool.Count;
		
		// BonusControl.Reset has cleared the availability already (StopGameplay runs before this).
		int[] probabilities = m_bonusProbabilities[levelIndex];
		BonusControl bonusControl = GetComponent<BonusControl>();
		for(int i = 0; i < probabilities.Length; i++)
		{
			if(probabilities[i] > 0)
			{
				bonusControl.SetBonusAvailableOnLevel(i, probabilities[i]);
			}
		}
		
		s_initialBallForce = m_initialBallForce;
		s_ballForceIncreasingFactor = m_ballForceIncreasingFactor;
		
		GameplayManagerScript.mInstance.SetNewLevelLoaded(true);
	}
	
	public GameObject[] GetLevelBoundsColliders()
	{
		return m_levelBounds;
	}
	
	public GameObject[] GetLevelBoundsColliders_withoutBottomCollider()
	{
		return System.Array.FindAll(m_levelBounds, bound => bound != m_bottomBound);
	}
	
	/// <summary>
	/// One block left starts the last-block clock; none left finishes the level once the block's
	/// destruction has run.
	/// </summary>
	public void BlockDestroyed()
	{
		m_blocksLeft--;
		
		if(m_blocksLeft == 1)
		{
			GameplayManagerScript.mInstance.PlayingWithLastBlockOnBoard();
		}
		else if(m_blocksLeft == 0)
		{
			StartCoroutine(FinishLevelAfterFrame());
		}
	}
	
	IEnumerator FinishLevelAfterFrame()
	{
		yield return null;
		
		GameplaySubstatesManager.mInstance.SwitchGameplaySubstate(GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_LEVEL_FINISHED);
	}
}
