using UnityEngine;
using System.Collections;

/// <summary>
/// The in-game HUD: score, lives, the multiplier with its fill bar, the bonus icons with their timers and
/// the pause button.
/// </summary>
public class HUDConrolScript : MonoBehaviour
{
	public tk2dTextMesh m_scoreLabel;
	public tk2dTextMesh m_livesLabel;
	public tk2dTextMesh m_multiplerLabel;
	
	/// <summary>
	/// Scaled along x from empty (0) to full (its initial width).
	/// </summary>
	public GameObject m_multiplerFillBar;
	
	/// <summary>
	/// One icon for each bonus type (BonusControl.BONUS_TYPE_*), each with a timer bar scaled like the
	/// multiplier's.
	/// </summary>
	public GameObject[] m_bonusIcons;
	public GameObject[] m_bonusIconFillBars;
	
	/// <summary>
	/// Set when the magnetic ball destroys a block.
	/// </summary>
	public bool m_countMagneticBallTime = false;
	
	/// <summary>
	/// Seconds the player's magnet lasts once it has destroyed a block; the shop's longer magnet
	/// (m_longerMagnetActive saved) makes it m_longerMagnetTime.
	/// </summary>
	public float m_magnetTime = 5.0f;
	public float m_longerMagnetTime = 10.0f;
	private float m_magnetTimeCounted = 0.0f;
	
	private float m_fillBarWidth = 1.0f;
	private float[] m_bonusFillBarWidths;
	
	void Awake()
	{
		m_fillBarWidth = m_multiplerFillBar.transform.localScale.x;
		m_bonusFillBarWidths = new float[m_bonusIconFillBars.Length];
		for(int i = 0; i < m_bonusIconFillBars.Length; i++)
		{
			m_bonusFillBarWidths[i] = m_bonusIconFillBars[i].transform.localScale.x;
		}
	}
	
	private static void SetFill(GameObject p_bar, float p_width, float p_fill)
	{
		Vector3 scale = p_bar.transform.localScale;
		scale.x = p_width * Mathf.Clamp01(p_fill);
		p_bar.transform.localScale = scale;
	}
	
	public void UpdateScoreOnHUD(string p_score)
	{
		m_scoreLabel.text = p_score;
	}
	
	public void UpdateLivesOnHUD()
	{
		m_livesLabel.text = GameplayManagerScript.mInstance.m_lives.ToString();
	}
	
	/// <summary>
	/// A null text keeps the one shown.
	/// </summary>
	public void UpdateMultiplerOnHUD(string p_text, float p_fill)
	{
		if(p_text != null)
		{
			m_multiplerLabel.text = p_text;
		}
		SetFill(m_multiplerFillBar, m_fillBarWidth, p_fill);
	}
	
	public void SetBonusIconActive(int p_bonusType, bool p_active)
	{
		m_bonusIcons[p_bonusType].SetActive(p_active);
		SetFill(m_bonusIconFillBars[p_bonusType], m_bonusFillBarWidths[p_bonusType], 1.0f);
	}
	
	/// <summary>
	/// The icon's bar drains as the bonus's time runs out; p_elapsed is the part of it gone.
	/// </summary>
	public void SetBonusFillPrecentage(int p_bonusType, float p_elapsed)
	{
		SetFill(m_bonusIconFillBars[p_bonusType], m_bonusFillBarWidths[p_bonusType], 1.0f - p_elapsed);
	}
	
	/// <summary>
	/// The HUD's magnet button: the ball homes on the nearest block it can hit until the magnet's time
	/// ends. A press while the ball is magnetic already does nothing.
	/// </summary>
	public void MagnetButtonPressed()
	{
		if(BallControl.s_isMagnetic)
		{
			return;
		}
		BallControl.SetMagnetic(true);
		GameplayManagerScript.mInstance.MagnetActivated();
		m_magnetTimeCounted = 0.0f;
	}
	
	/// <summary>
	/// The magnet's time counts from the first block it destroys. A lost life or a new level resets the
	/// ball, which ends the magnet and its count.
	/// </summary>
	void Update()
	{
		if(BallControl.s_isMagnetic == false)
		{
			m_countMagneticBallTime = false;
			return;
		}
		if(m_countMagneticBallTime)
		{
			m_magnetTimeCounted += Time.deltaTime;
			float limit = PlayerPrefs.GetInt("m_longerMagnetActive") != 0 ? m_longerMagnetTime : m_magnetTime;
			if(m_magnetTimeCounted >= limit)
			{
				BallControl.SetMagnetic(false);
				m_countMagneticBallTime = false;
			}
		}
	}
	
	/// <summary>
	/// The HUD's pause button, the back key during play and the app going to the background.
	/// </summary>
	public void PauseButtonPressed()
	{
		if(GameplayManagerScript.mInstance.IsPaused())
			return;
		
		GameplayManagerScript.mInstance.PauseGame();
		ApplicationControlScript.mInstance.FadeInPauseHUD(0.25f, 0);
		PadUIControl.UpdateActiveButtonsList();
	}
	
	/// <summary>
	/// The pause HUD's resume button.
	/// </summary>
	public void ResumeButtonPressed()
	{
		GameplayManagerScript.mInstance.PauseGame();
		ApplicationControlScript.mInstance.FadeOutPauseHUD(0.25f, 0);
		PadUIControl.UpdateActiveButtonsList();
	}
	
	/// <summary>
	/// The pause HUD's menu button: back to the main menu, still paused.
	/// </summary>
	public void MainMenuButtonPressed()
	{
		GameplaySubstatesManager.mInstance.SwitchGameplaySubstate(GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_SWITCH_TO_MAIN_MENU);
	}
	
	public void Reset()
	{
		m_countMagneticBallTime = false;
		SetFill(m_multiplerFillBar, m_fillBarWidth, 0);
		for(int i = 0; i < m_bonusIcons.Length; i++)
		{
			m_bonusIcons[i].SetActive(false);
		}
	}
}
