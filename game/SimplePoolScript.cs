using UnityEngine;
using System.Collections;

/// <summary>
/// A pool of ready-made effects, its children: each request shows the next one in turn at the given
/// place and hides it again after the given time; a newer request for the same effect takes over its hiding.
/// </summary>
public class SimplePoolScript : MonoBehaviour
{
	private int m_nextIndex = 0;
	
	/// <summary>
	/// By child, the number of the latest request that showed it.
	/// </summary>
	private int[] m_latestRequests;
	
	void Awake()
	{
		m_latestRequests = new int[transform.childCount];
	}
	
	public void ActivateObject(Vector3 p_position, float p_seconds)
	{
		int index = m_nextIndex;
		Transform item = transform.GetChild(index);
		m_nextIndex = (m_nextIndex + 1) % transform.childCount;
		
		item.position = p_position;
		item.gameObject.SetActive(false);
		item.gameObject.SetActive(true);
		m_latestRequests[index]++;
		StartCoroutine(DeactivateAfterDelay(item.gameObject, index, m_latestRequests[index], p_seconds));
	}
	
	IEnumerator DeactivateAfterDelay(GameObject p_item, int p_index, int p_request, float p_seconds)
	{
		yield return new WaitForSeconds(p_seconds);
		
		if(m_latestRequests[p_index] == p_request)
		{
			p_item.SetActive(false);
		}
	}
}
