using UnityEngine;
using System.Collections;

/// <summary>
/// The player's pad. It moves along x only, by a finger dragged on the screen (not one that went down on
/// a button) or while a HUD arrow is held, inside its movement zone. Its children are the pad's normal,
/// wide and small forms; one is shown at a time.
/// </summary>
public class PadControl : MonoBehaviour
{
	public static int PAD_TYPE_NORMAL = 0;
	public static int PAD_TYPE_NORMAL_WIDE = 1;
	public static int PAD_TYPE_NORMAL_SMALL = 2;
	
	/// <summary>
	/// The pad's forms, by PAD_TYPE_*.
	/// </summary>
	public GameObject[] m_padObjects;
	
	/// <summary>
	/// The pad's centre stays within this zone's collider; obstacles move the zone during a level.
	/// </summary>
	public GameObject m_padMovementZone;
	
	public GameObject m_padChargedFX;
	
	/// <summary>
	/// World units for each screen pixel of a drag at the middle sensitivity.
	/// </summary>
	public float m_dragSpeed = 0.02f;
	
	/// <summary>
	/// World units a second while a HUD arrow is held.
	/// </summary>
	public float m_buttonSpeed = 10.0f;
	
	public float m_colorChangeTime = 0.3f;
	
	/// <summary>
	/// The normal form's width scale when the shop's big paddle is on (m_bigPaddleActive saved).
	/// </summary>
	public float m_bigPaddleScale = 1.3f;
	
	private Vector3 m_startPosition;
	private Color m_baseColor;
	private bool m_leftButtonPressed = false;
	private bool m_rightButtonPressed = false;
	private bool m_isClone = false;
	
	void Awake()
	{
		m_startPosition = transform.position;
		m_baseColor = m_padObjects[PAD_TYPE_NORMAL].renderer.material.color;
		if(PlayerPrefs.GetInt("m_bigPaddleActive") != 0)
		{
			Vector3 scale = m_padObjects[PAD_TYPE_NORMAL].transform.localScale;
			scale.x = m_bigPaddleScale;
			m_padObjects[PAD_TYPE_NORMAL].transform.localScale = scale;
		}
	}
	
	void Update()
	{
		if(m_isClone
			|| GameplayManagerScript.mInstance.IsPaused()
			|| GameplaySubstatesManager.GetCurrentGameplaySubstate() != GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_MAIN_GAMEPLAY)
			return;
		
		float move = 0.0f;
		
		foreach(Touch touch in Input.touches)
		{
			if(touch.phase == TouchPhase.Moved && PadUIControl.mInstance.m_clickedUIButtonInThisMove == false)
			{
				move += touch.deltaPosition.x * m_dragSpeed * GetSensitivityFactor();
			}
		}
		
		if(m_leftButtonPressed)
		{
			move -= m_buttonSpeed * Time.deltaTime;
		}
		if(m_rightButtonPressed)
		{
			move += m_buttonSpeed * Time.deltaTime;
		}
		
		Bounds zone = m_padMovementZone.collider.bounds;
		Vector3 position = transform.position;
		position.x = Mathf.Clamp(position.x + move, zone.min.x, zone.max.x);
		transform.position = position;
	}
	
	/// <summary>
	/// The saved sensitivity, 1 to 4, against the middle one; none chosen yet counts as the middle.
	/// </summary>
	private float GetSensitivityFactor()
	{
		int sensitivity = PlayerPrefs.GetInt("s_sensitivitySettings");
		if(sensitivity == 0)
		{
			sensitivity = 2;
		}
		return sensitivity / 2.0f;
	}
	
	public void HUDLeftButtonPressed(bool p_pressed)
	{
		m_leftButtonPressed = p_pressed;
	}
	
	public void HUDRightButtonPressed(bool p_pressed)
	{
		m_rightButtonPressed = p_pressed;
	}
	
	public void SetCurrentPadObject(int p_padType)
	{
		for(int i = 0; i < m_padObjects.Length; i++)
		{
			m_padObjects[i].SetActive(i == p_padType);
		}
	}
	
	public void ColorTo(Color p_color)
	{
		foreach(GameObject pad in m_padObjects)
		{
			iTween.ColorTo(pad, p_color, m_colorChangeTime);
		}
	}
	
	public void ColorToBaseColor()
	{
		ColorTo(m_baseColor);
	}
	
	public void SetPadChargedFXActive(bool p_active)
	{
		m_padChargedFX.SetActive(p_active);
	}
	
	/// <summary>
	/// A clone is moved by the one that made it and takes no input.
	/// </summary>
	public void SetClone(bool p_isClone)
	{
		m_isClone = p_isClone;
	}
	
	public void Reset()
	{
		transform.position = m_startPosition;
		SetCurrentPadObject(PAD_TYPE_NORMAL);
		foreach(GameObject pad in m_padObjects)
		{
			iTween.Stop(pad);
			pad.renderer.material.color = m_baseColor;
		}
		SetPadChargedFXActive(false);
		m_leftButtonPressed = false;
		m_rightButtonPressed = false;
	}
}
