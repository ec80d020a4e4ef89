/*
 * Plays this AudioSource on the first Awake of the run, and only if sounds are enabled; later
 * Awakes do nothing.
 */
using UnityEngine;

public class PlaySoundOnAwake : MonoBehaviour {
	
	private static bool s_firstInit = true;
	
	void Awake () {
		if(s_firstInit)
		{
			if(ApplicationInitialSetup.s_soundsEnabled)
			{
				gameObject.GetComponent<AudioSource>().Play();
			}
			s_firstInit = false;
		}
	}
}
