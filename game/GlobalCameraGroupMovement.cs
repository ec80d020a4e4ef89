/*
 * Moves and rotates this camera-group GameObject to a pose taken from CameraSetup's static values,
 * using iTween with exponential ease in and out. Landscape (width greater than height) picks the
 * horizontal values; square and portrait screens pick the vertical ones. InitLevelStartMove
 * animates to the pose over a given time, while RepositionCamera applies the same target with zero
 * time.
 */
using UnityEngine;
using System.Collections;

public class GlobalCameraGroupMovement : MonoBehaviour
{
	
	bool m_levelStartMove = false;
	bool m_levelFinishedMove = false;
	
	int m_counter = 0;
	
	Vector3 m_levelCameraPositionModif = new Vector3(0,0,0);
	Vector3 m_levelCameraRotationModif = new Vector3(0,0,0);
	
	public GameObject m_gameplayManager;
	
	Vector3 m_topCameraPosition;
	Vector3 m_topCameraRotation;
	
	float m_alternateCameraSettingsZPosMod = 11;
	float m_alternateCameraSettingsXRotMod = 11;
	
	public bool m_alternateCameraSettings = false;
	
	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
		UpdateInput();
	}
	
	void FixedUpdate()
	{
		
	}
	
	void UpdateInput()
	{
	}
	
	/// <summary>
	/// After a scaled delay, turns off the first Blur component found on this object or its
	/// children. If there is none, the property access fails on null.
	/// </summary>
	IEnumerator DisableBlurAfterDelay( float seconds)
	{
		yield return new WaitForSeconds(seconds);
		
		GetComponentInChildren<Blur>().enabled = false;
	} 
	
	public void InitLevelStartMove( float p_time )
    {
        if (Screen.width > Screen.height)
	    {
	        m_levelCameraPositionModif = CameraSetup.s_globalCameraGroupPosition_rotationHorizontal;
	        m_levelCameraRotationModif = CameraSetup.s_globalCameraGroupRotation_rotationHorizontal;
	    }
	    else
	    {
	        m_levelCameraPositionModif = CameraSetup.s_globalCameraGroupPosition_rotationVertical;
	        m_levelCameraRotationModif = CameraSetup.s_globalCameraGroupRotation_rotationVertical;
	    }
        
		// Position and rotation are separate tweens with the same time and ease, so they start and
		// finish together. The rotation vector is read as Euler angles.
		Hashtable args = new Hashtable();
		args.Add("position", m_levelCameraPositionModif);
		args.Add("time", p_time);
		args.Add("easetype",iTween.EaseType.easeInOutExpo);
		iTween.MoveTo(gameObject, args);
        
		Hashtable args2 = new Hashtable();
		args2.Add("rotation", m_levelCameraRotationModif);
		args2.Add("time", p_time);
		args2.Add("easetype",iTween.EaseType.easeInOutExpo);
		iTween.RotateTo(gameObject, args2);
		
	}
	
	public void RepositionCamera()
	{
	    // A time of zero makes the tweens jump to the orientation's pose rather than animate to
	    // it.
	    float targetTime = 0;
	    
	    if (Screen.width > Screen.height)
	    {
	        m_levelCameraPositionModif = CameraSetup.s_globalCameraGroupPosition_rotationHorizontal;
	        m_levelCameraRotationModif = CameraSetup.s_globalCameraGroupRotation_rotationHorizontal;
	    }
	    else
	    {
	        m_levelCameraPositionModif = CameraSetup.s_globalCameraGroupPosition_rotationVertical;
	        m_levelCameraRotationModif = CameraSetup.s_globalCameraGroupRotation_rotationVertical;
	    }
        
		Hashtable args = new Hashtable();
		args.Add("position", m_levelCameraPositionModif);
		args.Add("time", targetTime);
		args.Add("easetype",iTween.EaseType.easeInOutExpo);
		iTween.MoveTo(gameObject, args);
        
		Hashtable args2 = new Hashtable();
		args2.Add("rotation", m_levelCameraRotationModif);
		args2.Add("time", targetTime);
		args2.Add("easetype",iTween.EaseType.easeInOutExpo);
		iTween.RotateTo(gameObject, args2);
        
	}
}
