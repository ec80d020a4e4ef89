using UnityEngine;
using System.Collections;

public class LoadSoundsFromOutside : MonoBehaviour {

	public AudioSource m_BlockDeath1AudioSource;
	public AudioSource m_BlockDeath2AudioSource;
	public AudioSource m_BlockDeath3AudioSource;
	public AudioSource m_BlockFloorHit1AudioSource;
	public AudioSource m_BlockFloorHit2AudioSource;
	public AudioSource m_BlockFloorHit3AudioSource;
	public AudioSource m_BlockFloorHit4AudioSource;
	public AudioSource m_BlockFloorHit5AudioSource;
	public AudioSource m_BlockHitAudioSource;
	public AudioSource m_BlockRedDeathAudioSource;
	public AudioSource m_LostBallAudioSource;
	public AudioSource m_PadBounceAudioSource;
	public AudioSource m_PowerUpAudioSource;
	public AudioSource m_WallHitAudioSource;
	
	public AudioSource m_MSXAudioSource;

	private string m_urlBlockDeath1SFX = "file://c:/_breakoutSounds/blockdeath1.wav";
	private string m_urlBlockDeath2SFX = "file://c:/_breakoutSounds/blockdeath2.wav";
	private string m_urlBlockDeath3SFX = "file://c:/_breakoutSounds/blockdeath3.wav";
	private string m_urlBlockFloorHit1SFX = "file://c:/_breakoutSounds/blockfloorhit1.wav";
	private string m_urlBlockFloorHit2SFX = "file://c:/_breakoutSounds/blockfloorhit2.wav";
	private string m_urlBlockFloorHit3SFX = "file://c:/_breakoutSounds/blockfloorhit3.wav";
	private string m_urlBlockFloorHit4SFX = "file://c:/_breakoutSounds/blockfloorhit4.wav";
	private string m_urlBlockFloorHit5SFX = "file://c:/_breakoutSounds/blockfloorhit5.wav";
	private string m_urlBlockHitSFX = "file://c:/_breakoutSounds/blockhit.wav";
	private string m_urlBlockRedDeathSFX = "file://c:/_breakoutSounds/blockreddeath.wav";
	private string m_urlLostBallSFX = "file://c:/_breakoutSounds/lostball.wav";
	private string m_urlPadBounceSFX = "file://c:/_breakoutSounds/padbounce.wav";
	private string m_urlPowerUpSFX = "file://c:/_breakoutSounds/powerup.wav";
	private string m_urlWallHitSFX = "file://c:/_breakoutSounds/wallhit.wav";
	
	private string m_urlMSX1 = "file://c:/_breakoutSounds/music.wav";

	private string m_urlXML = "file://c:/_breakoutSounds/settings.xml";
	
	/// <summary>
	/// Created and used only inside LoadSoundSettings.
	/// </summary>
	private XMLParser m_parser;

	// Use this for initialization
	void Start () {
		StartCoroutine(LoadBlockDeath1FX());
		StartCoroutine(LoadBlockDeath2FX());
		StartCoroutine(LoadBlockDeath3FX());
		StartCoroutine(LoadBlockFloorHit1FX());
		StartCoroutine(LoadBlockFloorHit2FX());
		StartCoroutine(LoadBlockFloorHit3FX());
		StartCoroutine(LoadBlockFloorHit4FX());
		StartCoroutine(LoadBlockFloorHit5FX());
		StartCoroutine(LoadBlockFloorHit1FX());
		StartCoroutine(LoadBlockHitFX());
		StartCoroutine(LoadBlockRedDeathFX());
		StartCoroutine(LoadLostBallFX());
		StartCoroutine(LoadPadBounceFX());
		StartCoroutine(LoadPowerUpFX());
		StartCoroutine(LoadWallHitFX());
		
		// The music clip is loaded the same way into its own source.
		StartCoroutine(LoadMSXFX());
		
		// Runs independently of the clip loaders; it changes only rolloff, pan, spread and
		// distance on the pad-bounce source, never its clip, so it does not matter which finishes
		// first.
		StartCoroutine(LoadSoundSettings());
	}
	
	private IEnumerator LoadSoundSettings()
	{
		WWW www = new WWW(m_urlXML);
		// Suspends the coroutine until the file has been read.
		yield return www;
		m_parser = new XMLParser();
		XMLNode soundsSettings = m_parser.Parse(www.text);
		
		// The loop bound comes from a numberOfSoundFiles value rather than from counting entries;
		// if that text is not an integer, int.Parse throws and the coroutine stops with every
		// source left unchanged.
		int numberOfSoundSettingsInConfigurationFile = int.Parse(soundsSettings.GetValue("soundSettings>0>numberOfSoundFiles>0>_text"));
		
		// Each path pairs an element name with an index, so with a count of 3 the entries
		// soundFile>0, soundFile>1 and soundFile>2 are examined.
		for (int i = 0; i < numberOfSoundSettingsInConfigurationFile; i++)
		{
			// The entry's name text must equal the whole pad-bounce URL string exactly, since
			// CompareTo returns 0 only on a match; any other entry is ignored.
			if (m_urlPadBounceSFX.CompareTo(soundsSettings.GetValue("soundSettings>0>soundFile>" + i + ">name>0>_text")) == 0)
			{
				// Only the exact words "logarithmic" or "linear" change the mode; any other value
				// leaves the rolloff mode as set in the inspector.
				if (soundsSettings.GetValue("soundSettings>0>soundFile>" + i + ">volumeRolloff>0>_text") == "logarithmic")
				{
					m_PadBounceAudioSource.rolloffMode = AudioRolloffMode.Logarithmic;
				}
				else if (soundsSettings.GetValue("soundSettings>0>soundFile>" + i + ">volumeRolloff>0>_text") == "linear")
				{
					m_PadBounceAudioSource.rolloffMode = AudioRolloffMode.Linear;
				}
				
				// float.Parse uses the current culture, so the decimal separator expected in the
				// file follows the system locale.
				m_PadBounceAudioSource.panLevel = float.Parse(soundsSettings.GetValue("soundSettings>0>soundFile>" + i + ">panLevel>0>_text"));
				m_PadBounceAudioSource.spread = float.Parse(soundsSettings.GetValue("soundSettings>0>soundFile>" + i + ">spreadLevel>0>_text"));
				
				// These two distances bound the volume rolloff chosen above.
				m_PadBounceAudioSource.minDistance = float.Parse(soundsSettings.GetValue("soundSettings>0>soundFile>" + i + ">volumeRolloffMinDistance>0>_text"));
				m_PadBounceAudioSource.maxDistance = float.Parse(soundsSettings.GetValue("soundSettings>0>soundFile>" + i + ">volumeRolloffMaxDistance>0>_text"));
			}
		}
	}

	/// <summary>
	/// Every loader below follows this pattern and differs only in its URL field and target source.
	/// </summary>
	private IEnumerator LoadBlockDeath1FX()
	{
		WWW www = new WWW(m_urlBlockDeath1SFX);
		yield return www;

		// Replaces any clip set in the inspector without playing it; playback is left to whatever
		// uses the source.
		m_BlockDeath1AudioSource.clip = www.audioClip;
	}
	
	private IEnumerator LoadBlockDeath2FX()
	{
		WWW www = new WWW(m_urlBlockDeath2SFX);
		yield return www;

		m_BlockDeath2AudioSource.clip = www.audioClip;
	}
	
	private IEnumerator LoadBlockDeath3FX()
	{
		WWW www = new WWW(m_urlBlockDeath3SFX);
		yield return www;

		m_BlockDeath3AudioSource.clip = www.audioClip;
	}
	
	private IEnumerator LoadBlockFloorHit1FX()
	{
		WWW www = new WWW(m_urlBlockFloorHit1SFX);
		yield return www;

		m_BlockFloorHit1AudioSource.clip = www.audioClip;
	}
	
	private IEnumerator LoadBlockFloorHit2FX()
	{
		WWW www = new WWW(m_urlBlockFloorHit2SFX);
		yield return www;

		m_BlockFloorHit2AudioSource.clip = www.audioClip;
	}
	
	private IEnumerator LoadBlockFloorHit3FX()
	{
		WWW www = new WWW(m_urlBlockFloorHit3SFX);
		yield return www;

		m_BlockFloorHit3AudioSource.clip = www.audioClip;
	}
	
	private IEnumerator LoadBlockFloorHit4FX()
	{
		WWW www = new WWW(m_urlBlockFloorHit4SFX);
		yield return www;

		m_BlockFloorHit4AudioSource.clip = www.audioClip;
	}
	
	private IEnumerator LoadBlockFloorHit5FX()
	{
		WWW www = new WWW(m_urlBlockFloorHit5SFX);
		yield return www;

		m_BlockFloorHit5AudioSource.clip = www.audioClip;
	}
	
	private IEnumerator LoadBlockHitFX()
	{
		WWW www = new WWW(m_urlBlockHitSFX);
		yield return www;

		m_BlockHitAudioSource.clip = www.audioClip;
	}
	
	private IEnumerator LoadBlockRedDeathFX()
	{
		WWW www = new WWW(m_urlBlockRedDeathSFX);
		yield return www;

		m_BlockRedDeathAudioSource.clip = www.audioClip;
	}
	
	private IEnumerator LoadLostBallFX()
	{
		WWW www = new WWW(m_urlLostBallSFX);
		yield return www;

		m_LostBallAudioSource.clip = www.audioClip;
	}
	
	private IEnumerator LoadPadBounceFX()
	{
		WWW www = new WWW(m_urlPadBounceSFX);
		yield return www;

		m_PadBounceAudioSource.clip = www.audioClip;
	}
	
	private IEnumerator LoadPowerUpFX()
	{
		WWW www = new WWW(m_urlPowerUpSFX);
		yield return www;

		m_PowerUpAudioSource.clip = www.audioClip;
	}
	
	private IEnumerator LoadWallHitFX()
	{
		WWW www = new WWW(m_urlWallHitSFX);
		yield return www;

		m_WallHitAudioSource.clip = www.audioClip;
	}
	
	private IEnumerator LoadMSXFX()
	{
		WWW www = new WWW(m_urlMSX1);
		yield return www;

		m_MSXAudioSource.clip = www.audioClip;
	}
}
