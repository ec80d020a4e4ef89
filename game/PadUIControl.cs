using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Touch-to-button dispatcher, one in each scene. Only the buttons taken in by the last
/// UpdateActiveButtonsList answer; a touch that begins on one of them sends its message to its target
/// when it ends on the same button. A held button is sent its pushing message every frame and its
/// released message when the finger lifts.
/// </summary>
public class PadUIControl : MonoBehaviour
{
	/// <summary>
	/// Scene data for one touchable button: the object hit by the touch, the object whose scripts answer
	/// and the names of the messages sent to them (empty when unused).
	/// </summary>
	public class UIButton
	{
		public GameObject m_button;
		public GameObject m_target;
		public string m_message;
		public string m_pushingMessage;
		public string m_releasedMessage;
	}
	
	public List<UIButton> m_buttons = new List<UIButton>();
	
	public static PadUIControl mInstance;
	public static bool s_isInGame;
	
	static List<UIButton> s_activeButtons = new List<UIButton>();
	
	/// <summary>
	/// True while the current touch started on a button, so gameplay leaves that touch alone.
	/// </summary>
	public bool m_clickedUIButtonInThisMove;
	
	UIButton m_pushedButton;
	
	void Awake()
	{
		mInstance = this;
		// The list is static, so the previous scene's buttons are dropped here.
		s_activeButtons.Clear();
	}
	
	/// <summary>
	/// No button answers until the next UpdateActiveButtonsList.
	/// </summary>
	public static void CleanActiveButtonsList()
	{
		s_activeButtons.Clear();
	}
	
	/// <summary>
	/// Takes in the buttons that are active now.
	/// </summary>
	public static void UpdateActiveButtonsList()
	{
		s_activeButtons.Clear();
		if (mInstance == null)
			return;
		
		foreach (UIButton button in mInstance.m_buttons)
		{
			if (button.m_button != null && button.m_button.activeInHierarchy)
				s_activeButtons.Add(button);
		}
	}
	
	public static List<UIButton> ActiveButtons { get { return new List<UIButton>(s_activeButtons); } }
	
	void Update()
	{
		if (Input.touchCount == 0)
		{
			if (m_pushedButton != null)
				Release(m_pushedButton, false);
			return;
		}
		
		Touch touch = Input.GetTouch(0);
		
		if (touch.phase == TouchPhase.Began)
		{
			m_pushedButton = ButtonUnder(touch.position);
			m_clickedUIButtonInThisMove = (m_pushedButton != null);
		}
		
		if (m_pushedButton == null)
			return;
		
		if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
		{
			Release(m_pushedButton, ButtonUnder(touch.position) == m_pushedButton);
		}
		else if (!string.IsNullOrEmpty(m_pushedButton.m_pushingMessage) && s_activeButtons.Contains(m_pushedButton))
		{
			m_pushedButton.m_target.SendMessage(m_pushedButton.m_pushingMessage);
		}
	}
	
	void Release(UIButton p_button, bool p_endedOnButton)
	{
		m_pushedButton = null;
		
		if (!string.IsNullOrEmpty(p_button.m_releasedMessage))
			p_button.m_target.SendMessage(p_button.m_releasedMessage);
		
		if (p_endedOnButton && !string.IsNullOrEmpty(p_button.m_message) && s_activeButtons.Contains(p_button))
			p_button.m_target.SendMessage(p_button.m_message);
	}
	
	/// <summary>
	/// The active button whose collider, or a child's, is the first one under the screen point.
	/// </summary>
	UIButton ButtonUnder(Vector2 p_position)
	{
		RaycastHit hit;
		if (Camera.main == null || !Physics.Raycast(Camera.main.ScreenPointToRay(p_position), out hit))
			return null;
		
		foreach (UIButton button in s_activeButtons)
		{
			for (Transform t = hit.collider.transform; t != null; t = t.parent)
			{
				if (t.gameObject == button.m_button)
					return button;
			}
		}
		return null;
	}
}
