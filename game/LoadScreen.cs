/*
 * Drives a loading screen: Start frees unused assets and then runs two coroutines side by side,
 * one moving a highlight across three dots and one starting an asynchronous scene load.
 * PlayerPrefs flags control both: the dots are hidden and never animated unless
 * "loadingGameplayScene" is 1, and the load picks the menu or gameplay scene from whichever flag
 * is set, deleting that flag. The dot animation runs until the static StopLoadingAnim clears
 * s_animate, which every instance shares.
 */
using UnityEngine;
using System.Collections;
using System;

public class LoadScreen : MonoBehaviour
{
	public GameObject m_dot1;
	public GameObject m_dot2;
	public GameObject m_dot3;
	
	private int m_loadingStep;
	private float lastDotChangeTime;
	
	/// <summary>
	/// Static so other scripts can end the animation through StopLoadingAnim without a reference to
	/// this component.
	/// </summary>
	private static bool s_animate;

	private void Start()
	{
		s_animate = false;
		
		// Read before StartLoadingAnim runs, because the load coroutine deletes this key.
		if (PlayerPrefs.GetInt("loadingGameplayScene") != 1)
		{
			m_dot1.SetActive(false);
			m_dot2.SetActive(false);
			m_dot3.SetActive(false);
		}
		
		StartLoadingAnim();
	}

	public void StartLoadingAnim()
	{
		//set every unused asset for deletion
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		s_animate = true;
		// Order matters: StartCoroutine runs _Animate up to its first yield, so it reads the
		// gameplay flag before _LoadLevelWithProgress deletes it; swapping these two calls would
		// leave the dots still during a gameplay load.
		StartCoroutine(_Animate());
		StartCoroutine(_LoadLevelWithProgress());
		m_loadingStep = 0;
		lastDotChangeTime = Time.time;
	}

	public static void StopLoadingAnim()
	{
		s_animate = false;
	}

	private IEnumerator _Animate()
	{
		if (PlayerPrefs.GetInt("loadingGameplayScene") == 1)
		{
			while (s_animate)
			{
				// The tweens are issued again every frame, returning the previous dot to the first
				// colour and giving the current dot the second.
				switch (m_loadingStep)
				{
				case 0:
					iTween.ColorTo(m_dot3, new Color (0.243137255f, 0.243137255f, 0.243137255f), 0.1f);
					iTween.ColorTo(m_dot1, new Color (0.250980392f, 0.407843137f, 0.494117647f), 0.1f);
					break;
				case 1:
					iTween.ColorTo(m_dot1, new Color (0.243137255f, 0.243137255f, 0.243137255f), 0.1f);
					iTween.ColorTo(m_dot2, new Color (0.250980392f, 0.407843137f, 0.494117647f), 0.1f);
					break;
				case 2:
					iTween.ColorTo(m_dot2, new Color (0.243137255f, 0.243137255f, 0.243137255f), 0.1f);
					iTween.ColorTo(m_dot3, new Color (0.250980392f, 0.407843137f, 0.494117647f), 0.1f);
					break;
				}

				if (Time.time - lastDotChangeTime >= 1.0f)
				{
					// Add 1 to the loading step
					m_loadingStep++;
					// The step advances once a second and wraps, e.g. 2 + 1 = 3 and 3 % 3 = 0,
					// back to the first dot.
					m_loadingStep = m_loadingStep % 3;
					lastDotChangeTime = Time.time;
				}

				yield return null;
			}
		}
		yield return null;
	}

	AsyncOperation async;
	
	/// <summary>
	/// loads the main menu or the gameplay scene, depending on the flag stored in PlayerPrefs
	/// </summary>
	private IEnumerator _LoadLevelWithProgress()
	{
		if (PlayerPrefs.GetInt("loadingMainMenuScene") == 1)
		{
			PlayerPrefs.DeleteKey("loadingMainMenuScene");
			async = Application.LoadLevelAsync("MenuSceneNew_v2");
		}
		else if (PlayerPrefs.GetInt("loadingGameplayScene") == 1) 
		{
			PlayerPrefs.DeleteKey("loadingGameplayScene");
			async = Application.LoadLevelAsync("GameplayScene_v2");
		}
		// If neither flag is 1, async stays null and the coroutine ends after one frame without
		// loading anything.
		yield return async;
	}
}
