using UnityEngine;
using System.Collections;

/// <summary>
/// The gameplay scene's screen fade and its HUD groups: the in-game HUD, the results screen ("outgame"),
/// the pause HUD and the "Level N" label. Each group is faded in and out over the time and after the
/// delay given; a faded-out group is switched off.
/// </summary>
public class ApplicationControlScript : MonoBehaviour
{
	public static ApplicationControlScript mInstance = null;
	
	public GameObject m_camerasIngameGroup;
	public GameObject m_releaseBallLabel;
	
	public GameObject m_ingameHUD;
	public GameObject m_outgameHUD;
	public GameObject m_pauseHUD;
	
	/// <summary>
	/// Its text holds "xxx" where the level number goes.
	/// </summary>
	public GameObject m_levelNumberLabel;
	
	private string m_levelNumberText;
	private Hashtable m_fadingOut = new Hashtable();
	
	void Awake()
	{
		mInstance = this;
		m_levelNumberText = m_levelNumberLabel.GetComponent<tk2dTextMesh>().text;
		iTween.CameraFadeAdd();
	}
	
	void Update()
	{
		// The launch hint shows while the ball waits on the pad.
		m_releaseBallLabel.SetActive(GameplaySubstatesManager.GetCurrentGameplaySubstate() == GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_MAIN_GAMEPLAY
			&& BallControl.IsAnyBallStarter() == false);
	}
	
	/// <summary>
	/// Darkens the screen to p_darkness (1 is black).
	/// </summary>
	public void FadeOutScreen(float p_time, float p_delay, float p_darkness)
	{
		Hashtable args = new Hashtable();
		args.Add("amount", p_darkness);
		args.Add("time", p_time);
		args.Add("delay", p_delay);
		iTween.CameraFadeTo(args);
	}
	
	public void FadeInScreen(float p_time, float p_delay)
	{
		FadeOutScreen(p_time, p_delay, 0.0f);
	}
	
	private static Hashtable FadeArgs(float p_alpha, float p_time, float p_delay)
	{
		Hashtable args = new Hashtable();
		args.Add("alpha", p_alpha);
		args.Add("time", p_time);
		args.Add("delay", p_delay);
		args.Add("ignoretimescale", true);
		return args;
	}
	
	private void FadeIn(GameObject p_group, float p_time, float p_delay)
	{
		m_fadingOut.Remove(p_group);
		p_group.SetActive(true);
		iTween.FadeTo(p_group, FadeArgs(1.0f, p_time, p_delay));
	}
	
	private void FadeOut(GameObject p_group, float p_time, float p_delay)
	{
		if(p_group.activeSelf == false)
			return;
		
		if(p_time + p_delay <= 0.0f)
		{
			p_group.SetActive(false);
			return;
		}
		
		iTween.FadeTo(p_group, FadeArgs(0.0f, p_time, p_delay));
		float until = Time.realtimeSinceStartup + p_time + p_delay;
		m_fadingOut[p_group] = until;
		StartCoroutine(DisableAfterFade(p_group, until));
	}
	
	/// <summary>
	/// Real time, so a group faded out while paused goes too; a fade-in meanwhile keeps it.
	/// </summary>
	IEnumerator DisableAfterFade(GameObject p_group, float p_until)
	{
		while(Time.realtimeSinceStartup < p_until)
		{
			yield return null;
		}
		
		if(m_fadingOut.ContainsKey(p_group) && (float)m_fadingOut[p_group] == p_until)
		{
			m_fadingOut.Remove(p_group);
			p_group.SetActive(false);
		}
	}
	
	public void FadeInIngameHUD(float p_time, float p_delay) { FadeIn(m_ingameHUD, p_time, p_delay); }
	public void FadeOutIngameHUD(float p_time, float p_delay) { FadeOut(m_ingameHUD, p_time, p_delay); }
	public void FadeOutOutgameHUD(float p_time, float p_delay) { FadeOut(m_outgameHUD, p_time, p_delay); }
	public void FadeInPauseHUD(float p_time, float p_delay) { FadeIn(m_pauseHUD, p_time, p_delay); }
	public void FadeOutPauseHUD(float p_time, float p_delay) { FadeOut(m_pauseHUD, p_time, p_delay); }
	
	/// <summary>
	/// The results screen shows at once; its items fade themselves in.
	/// </summary>
	public void EnableOutgameHUD(float p_delay)
	{
		m_fadingOut.Remove(m_outgameHUD);
		m_outgameHUD.SetActive(true);
	}
	
	/// <summary>
	/// Shows the level about to be played; a restart keeps the number of the level just finished, which
	/// is one below the one the game has already moved on to.
	/// </summary>
	public void FadeInLevelNumber(float p_time, float p_delay, bool p_keepLevelNumber)
	{
		int level = GameplayManagerScript.mInstance.GetCurrentLevel();
		if(p_keepLevelNumber)
		{
			level--;
		}
		
		m_levelNumberLabel.GetComponent<tk2dTextMesh>().text = m_levelNumberText.Replace("xxx", level.ToString());
		FadeIn(m_levelNumberLabel, p_time, p_delay);
	}
	
	public void FadeOutLevelNumber(float p_time, float p_delay) { FadeOut(m_levelNumberLabel, p_time, p_delay); }
}
