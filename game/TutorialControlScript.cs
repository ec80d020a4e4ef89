using UnityEngine;
using System.Collections;

/// <summary>
/// The tutorial's hints. Step 1 asks the player to move the pad and ends when the lower part of the screen
/// is first touched; it leads on to step 2, which asks for the launch and ends when a ball starts. Steps 3
/// and 4 are shown and hidden by the level's scripted actions.
/// </summary>
public class TutorialControlScript : MonoBehaviour
{
	/// <summary>
	/// The hint of each step, 1 to 4.
	/// </summary>
	public GameObject[] m_tutorialSteps;
	
	/// <summary>
	/// Finishing a step up to this one starts the next; later steps are started by the level.
	/// </summary>
	private const int LAST_CHAINED_STEP = 1;
	
	private int m_currentStep = 0;
	private bool m_active = false;
	
	public void InitTutorialStep(int p_step, float p_delay)
	{
		StartCoroutine(InitTutorialStepAfterDelay(p_step, p_delay));
	}
	
	IEnumerator InitTutorialStepAfterDelay(int p_step, float p_delay)
	{
		if(p_delay > 0.0f)
		{
			yield return new WaitForSeconds(p_delay);
		}
		
		m_currentStep = p_step;
		m_active = true;
		m_tutorialSteps[p_step - 1].SetActive(true);
	}
	
	/// <summary>
	/// Hides the step's hint. The running step gives way to the next one, which shows when p_startNext
	/// and the next one is not the level's own; otherwise the tutorial rests.
	/// </summary>
	public void FinishTutorialStep(int p_step, bool p_startNext = true)
	{
		m_tutorialSteps[p_step - 1].SetActive(false);
		
		if(p_step != m_currentStep || m_active == false)
			return;
		
		if(p_startNext && p_step <= LAST_CHAINED_STEP)
		{
			InitTutorialStep(p_step + 1, 0);
		}
		else
		{
			m_currentStep = p_step + 1;
			m_active = false;
		}
	}
	
	public bool IsTutorialActive()
	{
		return m_active;
	}
	
	public int GetCurrentTutorialStep()
	{
		return m_currentStep;
	}
	
	void Update()
	{
		if(m_active == false || m_currentStep != 1)
			return;
		
		// Read after the touch began, once the dispatcher has told whether it landed on a button.
		foreach(Touch touch in Input.touches)
		{
			if(touch.phase != TouchPhase.Began && touch.position.y < Screen.height / 2.0f && PadUIControl.mInstance.m_clickedUIButtonInThisMove == false)
			{
				FinishTutorialStep(1);
				return;
			}
		}
	}
}
