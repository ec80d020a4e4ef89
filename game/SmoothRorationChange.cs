using UnityEngine;
using System.Collections;

/// <summary>
/// Turns its camera smoothly to a local rotation (the frog view and back).
/// </summary>
public class SmoothRorationChange : MonoBehaviour
{
	public float m_rotationTime = 1.0f;
	
	public void StartRotation(Quaternion p_localRotation)
	{
		iTween.Stop(gameObject);
		Hashtable args = new Hashtable();
		args.Add("rotation", p_localRotation.eulerAngles);
		args.Add("time", m_rotationTime);
		args.Add("islocal", true);
		args.Add("easetype", iTween.EaseType.easeInOutQuad);
		iTween.RotateTo(gameObject, args);
	}
}
