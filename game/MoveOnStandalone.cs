/*
 * At start, shifts the object vertically by m_y for each enabled case that applies. It does this
 * either by moving its transform or by adding to a tk2dCameraAnchor's pixel offset.
 */
using UnityEngine;

public class MoveOnStandalone : MonoBehaviour {
	
	public bool m_moveOnMobileHorizontal = false;
	public bool m_moveOnMobileVertical = false;
	public bool m_moveOnAndroid = false;
	public bool m_moveOnStandalone = true;

	public float m_y = 0.0f;
	
	public bool m_updateCameraAnchorScriptPosition = true;
	
	void Start ()
	{
	
		// The horizontal flag applies in portrait (width less than height) and the vertical flag
		// in landscape. The checks are independent, so two cases that apply together add m_y
		// twice.
		if(m_moveOnMobileHorizontal && (Screen.width < Screen.height))
		{
			if(!m_updateCameraAnchorScriptPosition)
			{
				transform.Translate(0,m_y,0);
			}
			else
			{
				// When the anchor is used, the offset is in pixels and only its y changes; the
				// object must carry a tk2dCameraAnchor.
				this.gameObject.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2(this.gameObject.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.x, this.gameObject.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.y + m_y);
			}
		}
		if(m_moveOnMobileVertical && (Screen.width > Screen.height))
		{
			if(!m_updateCameraAnchorScriptPosition)
			{
				transform.Translate(0,m_y,0);
			}
			else
			{
				this.gameObject.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2(this.gameObject.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.x, this.gameObject.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.y + m_y);
			}
		}
		
		// This applies whenever the flag is set, whatever the screen shape.
		if(m_moveOnAndroid)
		{
			if(!m_updateCameraAnchorScriptPosition)
			{
				transform.Translate(0,m_y,0);
			}
			else
			{
				this.gameObject.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2(this.gameObject.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.x, this.gameObject.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.y + m_y);
			}
		}
	}
	
	void Update () {
	
	}
}
