/*
 * Covers the screen with a full fade, clears it over one second, then after two seconds fades back
 * out and loads the menu scene.
 */
using UnityEngine;
using System.Collections;

public class IntroController : MonoBehaviour {

	public GameObject m_initialFade;
	
	private int m_disableInitialFadeCounter;
	
	private float m_initTime;
	
	void Awake(){
		m_disableInitialFadeCounter = 0;
		m_initialFade.SetActive(true);
		
		iTween.CameraFadeAdd();
		iTween.CameraFadeTo(1.0f, 0);
	}
	
	void Start(){
		m_initTime = Time.time;
	}
	
	void  Update (){
		// The counter gates one-off steps: the second Update starts the one-second fade in, the
		// third hides m_initialFade.
		if(m_disableInitialFadeCounter == 1){
			Hashtable args = new Hashtable();
			
			args.Add("amount", 0.00f);
			args.Add("time",1.0f);
			args.Add("delay",0f);
			
			args.Add("easetype", iTween.EaseType.linear);
			
			iTween.CameraFadeTo(args);
		}
			
		if(m_disableInitialFadeCounter == 2)
			m_initialFade.SetActive(false);
		
		m_disableInitialFadeCounter++;
		
		// After two seconds the fade and the scene-switch coroutine start once; Update then stops,
		// while the coroutine runs on.
		if (Time.time - m_initTime > 2)
		{
			iTween.CameraFadeTo(1, 1);
			
			StartCoroutine(SwitchSceneAfterDelay());
			enabled = false;
		}
	}
	
	IEnumerator SwitchSceneAfterDelay (){
     	// 1.1 s outlasts the one-second fade out started in Update.
     	yield return new WaitForSeconds(1.1f);
		Application.LoadLevel("MenuSceneNew_v2");
 	}
}
