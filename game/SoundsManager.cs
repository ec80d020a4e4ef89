/*
 * Plays the game's effects and music through audio sources set in the scene. Effects go through
 * Play, which checks the sounds setting and skips unassigned sources. PlayAt first moves the
 * source to the event's position. StartLoop sets a loop's volume and starts it only when it is not
 * already playing, so it can be called every frame to adjust the volume. Music keeps one current
 * track, and its volume is set both by a real-time fade-out coroutine and by the background flag.
 * The fading flag keeps the background calls from cutting into a fade. Reset stops only the four
 * loops, while ResetSoundsOnLevelChange stops every non-music source.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The gameplay scene's sound bank: one audio source for each sound the game asks for. Effects play only
/// while sounds are on and music only while music is on. Sounds given a position are played there. The
/// wall-move, electric-ball, seal-gap and charge sounds loop until they are stopped.
/// </summary>
public class SoundsManager : MonoBehaviour
{
	/// <summary>
	/// An effect field left unassigned is skipped, because Play, PlayAt, Stop, StartLoop and
	/// UpdateElectricBallSound each check for null.
	/// </summary>
	public AudioSource m_gravityChangeLeftSound;
	public AudioSource m_gravityChangeRightSound;
	public AudioSource m_wallMoveLoopSound;
	public AudioSource m_magneticBallHitSound;
	public AudioSource m_blockDestroyedSound;
	public AudioSource m_blockFallSound;
	public AudioSource m_explosionSound;
	public AudioSource m_explosiveBallExplosionSound;
	public AudioSource m_bonusActivatedMultiball3Sound;
	public AudioSource m_bonusActivatedBigBallSound;
	public AudioSource m_bonusActivatedSmallBallSound;
	public AudioSource m_bonusActivatedSealGapSound;
	public AudioSource m_sealGapActiveLoopSound;
	public AudioSource m_bonusActivatedStickyPadSound;
	public AudioSource m_bonusActivatedChargeSound;
	public AudioSource m_chargeLoopSound;
	public AudioSource m_bonusReleasedChargeSound;
	public AudioSource m_bonusActivatedElectricBallSound;
	public AudioSource m_electricBallLoopSound;
	public AudioSource m_bonusActivatedBigPadSound;
	public AudioSource m_bonusActivatedSmallPadSound;
	public AudioSource m_bonusActivatedExplodingBallSound;
	public AudioSource m_bonusActivatedDrunkBallSound;
	public AudioSource m_ballReleaseSound;
	public AudioSource m_ballLoseSound;
	public AudioSource m_borderHitSound;
	public AudioSource m_frozenBlockHitSound;
	public AudioSource m_bouncyWallInitSound;
	public AudioSource m_concreteBlockHitSound;
	public AudioSource m_sealGapHitSound;
	public AudioSource m_stickyPadCatchedBallSound;
	public AudioSource m_padBounceSound;
	public AudioSource m_extraLifeSound;
	public AudioSource m_pauseOnSound;
	public AudioSource m_pauseOffSound;
	public AudioSource m_teleportSound;
	public AudioSource m_blockChangeSound;
	public AudioSource m_levelFailedSound;
	public AudioSource m_levelChangeSound;
	public AudioSource m_levelFinishedSound;
	public AudioSource m_dropperDropSound;
	public AudioSource m_pistonMoveSound;
	
	/// <summary>
	/// Music tracks 1 to 6.
	/// </summary>
	public AudioSource[] m_musicTracks;
	
	/// <summary>
	/// The music plays at m_musicVolume, or at m_musicBackgroundVolume while it is in the
	/// background. The fade-out lasts m_musicFadeOutTime seconds of real time.
	/// </summary>
	public float m_musicVolume = 1.0f;
	public float m_musicBackgroundVolume = 0.3f;
	public float m_musicFadeOutTime = 2.0f;
	
	/// <summary>
	/// The electric-ball loop is at full volume from this many zapped blocks on.
	/// </summary>
	public int m_electricBallFullVolumeBlocks = 5;
	
	/// <summary>
	/// m_currentMusic stays set after its track stops, so IsMusicPlaying also checks isPlaying.
	/// m_musicInBackground outlives track changes, so a track started during a pause starts low.
	/// m_musicFadingOut is true only while a fade owns the current track.
	/// </summary>
	private AudioSource m_currentMusic = null;
	private bool m_musicInBackground = false;
	private bool m_musicFadingOut = false;
	
	private void Play(AudioSource p_sound)
	{
		// Only starting a sound depends on the setting; a source that is already playing is left
		// alone here.
		if(ApplicationInitialSetup.s_soundsEnabled && p_sound != null)
		{
			p_sound.Play();
		}
	}
	
	private void PlayAt(AudioSource p_sound, Vector3 p_position)
	{
		if(p_sound != null)
		{
			// Each sound has one shared source, so a second call moves a copy that is still
			// playing to the new position.
			p_sound.transform.position = p_position;
		}
		Play(p_sound);
	}
	
	private void Stop(AudioSource p_sound)
	{
		if(p_sound != null)
		{
			p_sound.Stop();
		}
	}
	
	private void StartLoop(AudioSource p_loop, float p_volume)
	{
		if(p_loop == null)
			return;
		
		p_loop.loop = true;
		p_loop.volume = p_volume;
		// A loop that is already playing is not restarted, only re-voiced. When sounds are off,
		// Play skips it, but its volume is still set.
		if(p_loop.isPlaying == false)
		{
			Play(p_loop);
		}
	}
	
	public void PlayGravityChangeLeft() { Play(m_gravityChangeLeftSound); }
	public void PlayGravityChangeRight() { Play(m_gravityChangeRightSound); }
	
	/// <summary>
	/// The last caller of the frame sets the loop's volume; at 0 the loop stops.
	/// </summary>
	public void UpdateWallMoveSound(float p_speed)
	{
		// For example, a speed of 0.4 gives volume 0.4, a speed of 2.5 is clamped to 1, and 0 or
		// less stops the loop.
		if(p_speed <= 0.0f)
		{
			Stop(m_wallMoveLoopSound);
		}
		else
		{
			StartLoop(m_wallMoveLoopSound, Mathf.Clamp01(p_speed));
		}
	}
	
	public void PlayMagneticBallHitSound(Vector3 p_position) { PlayAt(m_magneticBallHitSound, p_position); }
	public void PlayBlockDestroyedSound(Vector3 p_position) { PlayAt(m_blockDestroyedSound, p_position); }
	public void PlayBlockFallSound(Vector3 p_position) { PlayAt(m_blockFallSound, p_position); }
	public void PlayExplosionSound(Vector3 p_position) { PlayAt(m_explosionSound, p_position); }
	public void PlayExplosiveBallExplosionSound(Vector3 p_position) { PlayAt(m_explosiveBallExplosionSound, p_position); }
	
	public void PlayBonusActivatedMultiball3Sound() { Play(m_bonusActivatedMultiball3Sound); }
	public void PlayBonusActivatedBigBallSound() { Play(m_bonusActivatedBigBallSound); }
	public void PlayBonusActivatedSmallBallSound() { Play(m_bonusActivatedSmallBallSound); }
	
	public void PlayBonusActivatedSealGapSound()
	{
		Play(m_bonusActivatedSealGapSound);
		StartLoop(m_sealGapActiveLoopSound, 1.0f);
	}
	
	public void StopSealGapActiveSound() { Stop(m_sealGapActiveLoopSound); }
	
	public void PlayBonusActivatedStickyPadSound() { Play(m_bonusActivatedStickyPadSound); }
	
	public void PlayBonusActivatedChargeSound()
	{
		Play(m_bonusActivatedChargeSound);
		StartLoop(m_chargeLoopSound, 1.0f);
	}
	
	public void PlayBonusReleasedChargeSound()
	{
		Stop(m_chargeLoopSound);
		Play(m_bonusReleasedChargeSound);
	}
	
	public void StopChargeSound() { Stop(m_chargeLoopSound); }
	
	public void PlayBonusActivatedElectricBallSound()
	{
		Play(m_bonusActivatedElectricBallSound);
		// The loop starts silent; UpdateElectricBallSound raises its volume as blocks are zapped.
		StartLoop(m_electricBallLoopSound, 0.0f);
	}
	
	/// <summary>
	/// The electric loop grows louder with the number of blocks the ball zaps.
	/// </summary>
	public void UpdateElectricBallSound(int p_zappedBlocks)
	{
		if(m_electricBallLoopSound != null)
		{
			// The float cast avoids integer division. With the default of 5, two zapped blocks
			// give 0.4, and seven give 1 after clamping.
			m_electricBallLoopSound.volume = Mathf.Clamp01((float)p_zappedBlocks / m_electricBallFullVolumeBlocks);
		}
	}
	
	public void StopElectricBallSound() { Stop(m_electricBallLoopSound); }
	
	public void PlayBonusActivatedBigPadSound() { Play(m_bonusActivatedBigPadSound); }
	public void PlayBonusActivatedSmallPadSound() { Play(m_bonusActivatedSmallPadSound); }
	public void PlayBonusActivatedExplodingBallSound() { Play(m_bonusActivatedExplodingBallSound); }
	public void PlayBonusActivatedDrunkBallSound() { Play(m_bonusActivatedDrunkBallSound); }
	public void PlayBallReleaseSound() { Play(m_ballReleaseSound); }
	public void PlayBallLoseSound() { Play(m_ballLoseSound); }
	public void PlayBorderHitSound(Vector3 p_position) { PlayAt(m_borderHitSound, p_position); }
	public void PlayFrozenBlockHitSound(Vector3 p_position) { PlayAt(m_frozenBlockHitSound, p_position); }
	public void PlayBouncyWallInitSound(Vector3 p_position) { PlayAt(m_bouncyWallInitSound, p_position); }
	public void PlayConcreteBlockHitSound(Vector3 p_position) { PlayAt(m_concreteBlockHitSound, p_position); }
	public void PlaySealGapHitSound(Vector3 p_position) { PlayAt(m_sealGapHitSound, p_position); }
	public void PlayStickyPadCatchedBallSound(Vector3 p_position) { PlayAt(m_stickyPadCatchedBallSound, p_position); }
	
	/// <summary>
	/// Played where the ball touches the pad.
	/// </summary>
	public void PlayPadBounceSound(Vector3 p_padPosition, GameObject p_ball)
	{
		// Uses the ball's x with the pad's y and z, so the bounce sounds along the pad where the
		// ball hit it.
		PlayAt(m_padBounceSound, new Vector3(p_ball.transform.position.x, p_padPosition.y, p_padPosition.z));
	}
	
	public void PlayExtraLifeSound(Vector3 p_position) { PlayAt(m_extraLifeSound, p_position); }
	public void PlayPauseOnSound() { Play(m_pauseOnSound); }
	public void PlayPauseOffSound() { Play(m_pauseOffSound); }
	public void PlayTeleportSound(Vector3 p_position) { PlayAt(m_teleportSound, p_position); }
	public void PlayBlockChangeSound(Vector3 p_position) { PlayAt(m_blockChangeSound, p_position); }
	public void PlayLevelFailedSound() { Play(m_levelFailedSound); }
	public void PlayLevelChangeSound() { Play(m_levelChangeSound); }
	public void PlayLevelFinishedSound() { Play(m_levelFinishedSound); }
	public void PlayDropperDropSound(Vector3 p_position) { PlayAt(m_dropperDropSound, p_position); }
	public void PlayPistonMoveSound() { Play(m_pistonMoveSound); }
	
	// ---------------------------------------------------------------------------------------------
	// MUSIC
	
	public bool IsMusicPlaying()
	{
		return (m_currentMusic != null && m_currentMusic.isPlaying);
	}
	
	/// <summary>
	/// Starts track 1 to 6 in place of the one playing, only while music is on.
	/// </summary>
	public void PlayMusicTrack(int p_track)
	{
		// The music setting is checked only when a track starts; with music off, a track already
		// playing is not stopped here.
		if(ApplicationInitialSetup.s_musicEnabled == false)
			return;
		
		Stop(m_currentMusic);
		// Clearing the flag, together with the change of m_currentMusic, makes any running
		// FadeOutMusic end without touching the new track.
		m_musicFadingOut = false;
		// Tracks are numbered from 1, so track 1 is index 0. A number outside 1 to the array
		// length throws after the old track has already been stopped.
		m_currentMusic = m_musicTracks[p_track - 1];
		m_currentMusic.loop = true;
		m_currentMusic.volume = m_musicInBackground ? m_musicBackgroundVolume : m_musicVolume;
		m_currentMusic.Play();
	}
	
	/// <summary>
	/// Fades the track out; it stops, and IsMusicPlaying turns false, once it is silent.
	/// </summary>
	public void StopMusicSlowly()
	{
		// A second call during a fade does nothing, so only one FadeOutMusic coroutine runs for
		// each fade.
		if(IsMusicPlaying() && m_musicFadingOut == false)
		{
			m_musicFadingOut = true;
			StartCoroutine(FadeOutMusic(m_currentMusic));
		}
	}
	
	IEnumerator FadeOutMusic(AudioSource p_music)
	{
		float startVolume = p_music.volume;
		// Real time keeps the fade going while the game's time scale is 0, as during a pause.
		float startTime = Time.realtimeSinceStartup;
		
		// The loop ends early if PlayMusicTrack cleared the flag or replaced the track.
		while(m_musicFadingOut && p_music == m_currentMusic && Time.realtimeSinceStartup - startTime < m_musicFadeOutTime)
		{
			// The volume falls linearly from its level at the start of the fade. For example, from
			// 0.3 over 2 seconds, it is 0.225 after 0.5 seconds.
			p_music.volume = startVolume * (1.0f - (Time.realtimeSinceStartup - startTime) / m_musicFadeOutTime);
			yield return null;
		}
		
		// The track stops only if this fade still owns it. Its volume stays low after stopping
		// until PlayMusicTrack sets it again.
		if(m_musicFadingOut && p_music == m_currentMusic)
		{
			p_music.Stop();
			m_musicFadingOut = false;
		}
	}
	
	/// <summary>
	/// Lowers the music behind the pause menu, the popups and the level intro.
	/// </summary>
	public void PutMusicToBackground()
	{
		m_musicInBackground = true;
		// During a fade, only the flag changes, so the volume doesn't jump back up; the flag
		// applies from the next PlayMusicTrack.
		if(m_currentMusic != null && m_musicFadingOut == false)
		{
			m_currentMusic.volume = m_musicBackgroundVolume;
		}
	}
	
	public void BringMusicFromBackground()
	{
		m_musicInBackground = false;
		if(m_currentMusic != null && m_musicFadingOut == false)
		{
			m_currentMusic.volume = m_musicVolume;
		}
	}
	
	// ---------------------------------------------------------------------------------------------
	
	/// <summary>
	/// Stops the loops; the music goes on.
	/// </summary>
	public void Reset()
	{
		Stop(m_wallMoveLoopSound);
		Stop(m_sealGapActiveLoopSound);
		Stop(m_chargeLoopSound);
		Stop(m_electricBallLoopSound);
	}
	
	/// <summary>
	/// Between levels every effect is cut, loops and one-shots alike; the music goes on.
	/// </summary>
	public void ResetSoundsOnLevelChange()
	{
		// GetComponentsInChildren includes this object's own sources but, by default, only active
		// ones. The music tracks are skipped by the IndexOf check.
		foreach(AudioSource sound in GetComponentsInChildren<AudioSource>())
		{
			if(System.Array.IndexOf(m_musicTracks, sound) < 0)
			{
				sound.Stop();
			}
		}
	}
}
