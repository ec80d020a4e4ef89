using UnityEngine;

/// <summary>
/// A bonus pickup: it falls toward the player's side, is caught by a pad or leaves the level. The
/// unknown-look pickup carries a real type that it does not show.
/// </summary>
public class BonusPickableControl : MonoBehaviour
{
	/// <summary>
	/// Set once the pickup is past the pad or out of the level; BonusControl then removes it.
	/// </summary>
	public bool m_outOfRange = false;
	
	public float m_fallSpeed = 4.0f;
	public float m_missDistance = 2.0f;
	
	private int m_bonusType;
	
	public void SetBonusType(int p_bonusType)
	{
		m_bonusType = p_bonusType;
	}
	
	public int GetBonusType()
	{
		return m_bonusType;
	}
	
	void Update()
	{
		if(GameplayManagerScript.mInstance.IsPaused() || m_outOfRange)
			return;
		
		transform.Translate(0.0f, 0.0f, -m_fallSpeed * Time.deltaTime, Space.World);
		
		// Past the pad it can no longer be caught; the level's bottom lies further back.
		if(transform.position.z < GameplayManagerScript.mInstance.m_padObject.transform.position.z - m_missDistance)
		{
			m_outOfRange = true;
		}
	}
	
	void OnTriggerEnter(Collider p_collider)
	{
		if(p_collider.gameObject.tag.Contains("pad_") && m_outOfRange == false)
		{
			GameplayManagerScript.mInstance.GetComponent<BonusControl>().BonusCatched(m_bonusType, gameObject);
			Destroy(gameObject);
		}
	}
}
