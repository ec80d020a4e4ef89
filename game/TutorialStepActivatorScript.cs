using UnityEngine;

/// <summary>
/// Ties this action's start and finish to one tutorial step on the gameplay manager's object.
/// </summary>
public class TutorialStepActivatorScript : DefaultAction {
	
	public int m_tutorialStep;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	override public void InitAction() {
		GameplayManagerScript.mInstance.GetComponent<TutorialControlScript>().InitTutorialStep(m_tutorialStep, 0.0f);
	}
	
	override public void FinishAction() {
		GameplayManagerScript.mInstance.GetComponent<TutorialControlScript>().FinishTutorialStep(m_tutorialStep, false);
	}
}
