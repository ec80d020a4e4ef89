using UnityEngine;
using System.Collections;

/// <summary>
/// A pool of ready-made effects, its children: each request shows the next one in turn at the given
/// place and hides it again after the given time.
/// </summary>
public class SimplePoolScript : MonoBehaviour
{
	private int m_nextIndex = 0;
	
	public void ActivateObject(Vector3 p_position, float p_seconds)
	{
		Transform item = transform.GetChild(m_nextIndex);
		m_nextIndex = (m_nextIndex + 1) % transform.childCount;
		
		item.position = p_position;
		item.gameObject.SetActive(false);
		item.gameObject.SetActive(true);
		StartCoroutine(DeactivateAfterDelay(item.gameObject, p_seconds));
	}
	
	IEnumerator DeactivateAfterDelay(GameObject p_item, float p_seconds)
	{
		yield return new WaitForSeconds(p_seconds);
		
		p_item.SetActive(false);
	}
}
