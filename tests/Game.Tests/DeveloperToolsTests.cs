/*
 * These tests cover the developer tools: sounds loaded from a folder exposed as drive C through
 * UNITY_DRIVE_C, the debug HUD buttons and the FPS label. Each instance builds its own temporary
 * folder, and Drive writes the sound files and settings into it before Play points the variable
 * there and starts level 3. Dispose clears the variable and deletes the folder before handing over
 * to HostTest.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class DeveloperToolsTests : HostTest, IDisposable
{
	/// <summary>
	/// There are fifteen names, one .wav file each. The first test expects the loader's public
	/// AudioSource fields to end up holding exactly these clip names.
	/// </summary>
	static readonly string[] s_files = { "blockdeath1", "blockdeath2", "blockdeath3", "blockfloorhit1", "blockfloorhit2", "blockfloorhit3",
		"blockfloorhit4", "blockfloorhit5", "blockhit", "blockreddeath", "lostball", "padbounce", "powerup", "wallhit", "music" };

	/// <summary>
	/// The "N" format gives 32 hex digits without hyphens, so every test instance gets its own
	/// folder.
	/// </summary>
	readonly string m_drive = Path.Combine(Path.GetTempPath(), "drive_c_" + Guid.NewGuid().ToString("N"));

	/// <summary>A settings entry as the loader reads it.</summary>
	static string Entry(string p_file, string p_rolloff)
	{
		// The file URL points under c:/_breakoutSounds, which is the folder Drive writes once Play
		// maps drive C to m_drive. The pan (0.5), spread (90) and distances (2 to 40) are the
		// values the sound-source assertions check.
		return "<soundFile><name>file://c:/_breakoutSounds/" + p_file + ".wav</name><volumeRolloff>" + p_rolloff + "</volumeRolloff>"
			+ "<panLevel>0.5</panLevel><spreadLevel>90</spreadLevel><volumeRolloffMinDistance>2</volumeRolloffMinDistance>"
			+ "<volumeRolloffMaxDistance>40</volumeRolloffMaxDistance></soundFile>";
	}

	/// <summary>Drive C: holds the sounds (each 0.5 s of 8 kHz 16-bit mono) and settings.xml with the given entries.</summary>
	void Drive(params string[] p_entries)
	{
		// CreateDirectory returns the existing folder when it is already there.
		string folder = Directory.CreateDirectory(Path.Combine(m_drive, "_breakoutSounds")).FullName;
		foreach (string file in s_files)
			using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(folder, file + ".wav"))))
			{
				// BinaryWriter writes the chars as single bytes and the ints little-endian. The
				// RIFF size is 36 plus the 8000 data bytes. The fmt chunk declares PCM, 1 channel,
				// 8000 Hz, 16000 bytes per second, 2-byte blocks and 16 bits. So 8000 zero bytes
				// last 8000 / 16000 = 0.5 s.
				w.Write("RIFF".ToCharArray()); w.Write(36 + 8000); w.Write("WAVEfmt ".ToCharArray());
				w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16);
				w.Write("data".ToCharArray()); w.Write(8000); w.Write(new byte[8000]);
			}
		// numberOfSoundFiles is the number of entries given, so the settings may describe only
		// some of the fifteen files even though all fifteen are written.
		File.WriteAllText(Path.Combine(folder, "settings.xml"), "<soundSettings><numberOfSoundFiles>" + p_entries.Length
			+ "</numberOfSoundFiles>" + string.Concat(p_entries) + "</soundSettings>");
	}

	void Play(int p_level = 3)
	{
		// The variable is set before Start so the scene sees the folder.
		Environment.SetEnvironmentVariable("UNITY_DRIVE_C", m_drive);
		Start(Scenes.Gameplay, () => PlayerPrefs.SetInt("singlePlayLevelToLoad", p_level));
	}

	static AudioSource Sound(string p_name) { return Find(p_name).GetComponent<AudioSource>(); }

	[Fact]
	public void SoundsFromOutsideFillTheSourcesTheGamePlays()
	{
		// Only two entries are given, yet all fifteen clips must load. The pad sound takes its
		// entry's values, while borderHitSound is expected with logarithmic rolloff, pan 1, spread
		// 0 and distances 1 to 500.
		Drive(Entry("wallhit", "linear"), Entry("padbounce", "linear"));
		Play();
		Run("wait 2.5");
		LoadSoundsFromOutside loader = Find("LoadSoundsFromOutside").GetComponent<LoadSoundsFromOutside>();
		// GetFields returns only public fields, and each one is cast to AudioSource, so any public
		// field of another type would make this cast fail.
		AudioSource[] sources = typeof(LoadSoundsFromOutside).GetFields().Select(f => (AudioSource)f.GetValue(loader)).ToArray();
		Assert.Equal(s_files.OrderBy(f => f), sources.Select(s => s.clip.name).OrderBy(f => f));
		Assert.All(sources, s => Assert.Equal(0.5f, s.clip.length));
		Assert.Equal("padbounce", Sound("padBounceSound").clip.name);
		Assert.Equal("music", Sound("musicTrack1").clip.name);
		Assert.Equal("blockreddeath", Sound("explosionSound").clip.name);

		AudioSource pad = Sound("padBounceSound"), wall = Sound("borderHitSound");
		Assert.Equal(new object[] { AudioRolloffMode.Linear, 0.5f, 90f, 2f, 40f }, new object[] { pad.rolloffMode, pad.panLevel, pad.spread, pad.minDistance, pad.maxDistance });
		Assert.Equal(new object[] { AudioRolloffMode.Logarithmic, 1f, 0f, 1f, 500f }, new object[] { wall.rolloffMode, wall.panLevel, wall.spread, wall.minDistance, wall.maxDistance });
		Assert.DoesNotContain("Exception", Log);
	}

	[Theory]
	[InlineData("logarithmic", AudioRolloffMode.Linear, AudioRolloffMode.Logarithmic)]
	[InlineData("linear", AudioRolloffMode.Logarithmic, AudioRolloffMode.Linear)]
	[InlineData("custom", AudioRolloffMode.Linear, AudioRolloffMode.Linear)]
	public void PadBounceRolloffFollowsItsEntry(string p_rolloff, AudioRolloffMode p_before, AudioRolloffMode p_after)
	{
		// "logarithmic" and "linear" switch the rolloff away from whatever was set before.
		// "custom" leaves the earlier Linear in place. The max distance of 40 comes from the entry
		// in every row.
		Drive(Entry("padbounce", p_rolloff));
		Play();
		// This is set after the scene starts but before the 2.5 s wait, so the loader's change has
		// to come after it.
		Sound("padBounceSound").rolloffMode = p_before;
		Run("wait 2.5");
		Assert.Equal(p_after, Sound("padBounceSound").rolloffMode);
		Assert.Equal(40f, Sound("padBounceSound").maxDistance);
	}

	[Fact]
	public void MissingSoundsAreLoggedAndTheGameStillRuns()
	{
		// Drive is not called, so no folder exists. The loader is expected to log 17 exceptions,
		// two of them naming blockfloorhit1.wav, while the game still reaches main gameplay and
		// the ball flies.
		Play();
		Run("wait 4", "touch 240 200 2", "wait 0.5");
		Assert.Equal(17, Count("Exception in LoadSoundsFromOutside coroutine"));
		Assert.Equal(2, Count("blockfloorhit1.wav"));
		Assert.Null(Sound("padBounceSound").clip);
		Assert.Equal("GAMEPLAY_SUBSTATE_MAIN_GAMEPLAY", Shown("substate"));
		Assert.True(Find("Ball").rigidbody.velocity.z > 0);
	}

	[Fact]
	public void DebugButtonsDoWhatTheirTagsSay()
	{
		// This calls HostTest's Play, not the one above, so UNITY_DRIVE_C is not set for this
		// test.
		base.Play(3);
		Run("wait 0.5");
		// Sixteen debug buttons have "Bonus" or "Camera" in their name, and all of them start
		// hidden.
		GameObject[] hidden = Engine.Objects.Where(go => go.GetComponent<HUDButtonsControl>() != null && (go.name.Contains("Bonus") || go.name.Contains("Camera"))).ToArray();
		Assert.Equal(16, hidden.Length);
		Assert.All(hidden, go => Assert.False(go.activeSelf));
		Assert.DoesNotContain(Engine.Objects, go => go.name == "LoadSoundsFromOutside");

		Run("down hudButtonLeft", "wait 0.3", "up hudButtonLeft");
		Assert.InRange(Find("Pad").transform.position.x, -3.5f, -2.5f);
		// The right key is held twice as long as the left, because the pad must cover the distance
		// back and the same again to land between 2.5 and 3.5.
		Run("down hudButtonRight", "wait 0.6", "up hudButtonRight");
		Assert.InRange(Find("Pad").transform.position.x, 2.5f, 3.5f);

		GUIText spawning = Find("hudButton_bonusOnOff").guiText;
		Run("tap hudButton_bonusOnOff");
		Assert.Equal(new object[] { "Bonuses OFF", (Color)new Color32(255, 0, 0, 255) }, new object[] { spawning.text, spawning.color });
		Run("tap hudButton_bonusOnOff");
		Assert.Equal("Bonuses ON", spawning.text);

		// The developer shows the hidden buttons (in the editor), then forces each bonus with the ball in play
		// (the seal gap waits for the bonus part's seal-gap object).
		foreach (GameObject go in hidden) go.SetActive(true);
		Run("touch 240 200 2");
		BonusControl bonus = Find("GameplayManager").GetComponent<BonusControl>();
		foreach (string[] b in new[] { new[] { "Multiball_3balls", "MULTI_BALL3" }, new[] { "Multiball_2balls", "MULTI_BALL2" },
			new[] { "HeavyBall", "BIG_BALL" }, new[] { "LightBall", "SMALL_BALL" }, new[] { "WidePad", "WIDE_PAD" },
			new[] { "FrogView", "FROG_VIEW" }, new[] { "ExplodingBall", "EXPLODING_BALL" }, new[] { "SlowBall", "SLOW_BALL_DONT_USE_ME" },
			new[] { "FastBall", "FAST_BALL" }, new[] { "DrunkBall", "DRUNK_BALL" }, new[] { "MagneticBlocks", "MAGNETIC_BLOCKS" },
			new[] { "Multiball_mini", "MULTI_BALL_MINI" } })
		{
			// A multiball's flag drops at once (its new balls count from their Start), so its new balls show it.
			int balls = BallControl.GetActiveBallsCount();
			Run("tap hudButtonBonus" + b[0]);
			// Each pair names the button suffix and the suffix of a public static BONUS_TYPE_
			// field, which is read by reflection. Multiball buttons are checked by the active ball
			// count rising instead of by the flag.
			Assert.True(b[1].StartsWith("MULTI") ? BallControl.GetActiveBallsCount() > balls
				: bonus.GetBonusActive((int)typeof(BonusControl).GetField("BONUS_TYPE_" + b[1]).GetValue(null)), b[0]);
		}

		foreach (int camera in new[] { 2, 3, 1 })
		{
			Run("tap hudButtonCamera" + camera);
			GameObject shown = Find(camera == 1 ? "Main Camera" : "Camera" + camera);
			// Exactly one of the three cameras must be active after each tap, and the bonus code's
			// main camera must be that same object. Camera 1 is the one named "Main Camera".
			Assert.Equal(new[] { shown }, new[] { "Main Camera", "Camera2", "Camera3" }.Select(Find).Where(go => go.activeSelf));
			Assert.Same(shown, bonus.m_mainCamera);
		}

		Run("tap hudButtonRestart", "wait 2.5");
		Assert.StartsWith("2,", Shown("level"));
		// The test action button ends the level within 0.1 s.
		Run("tap hudButtonTestAction", "wait 0.1");
		Assert.Equal("GAMEPLAY_SUBSTATE_LEVEL_FINISHED", Shown("substate"));
	}

	[Fact]
	public void FpsLabelShowsTheRateEveryHalfSecondColouredByIt()
	{
		Start(Scenes.Gameplay, () => PlayerPrefs.SetInt("singlePlayLevelToLoad", 3));
		GUIText label = Find("hudFPSLabel").guiText;
		// The label is still empty at 0.4 s and shows its first rate at 0.6 s. This fits an update
		// every half second.
		Run("wait 0.4");
		Assert.Equal("", label.text);
		Run("wait 0.2");
		Assert.Equal("30.00 FPS / 30", label.text);
		// 70 frames of 1/60 s span about 1.17 s, enough for whole half-second windows at 60 fps,
		// which shows green. 25 frames of 0.05 s give 20 fps, which shows yellow. Frames of 0.25 s
		// put 2 frames in each half second, giving 4 fps, which shows red.
		for (int i = 0; i < 70; i++) Engine.Frame(1 / 60f);
		Assert.Equal(new object[] { "60.00 FPS / 30", Color.green }, new object[] { label.text, label.color });
		for (int i = 0; i < 25; i++) Engine.Frame(0.05f);
		Assert.Equal(new object[] { "20.00 FPS / 30", Color.yellow }, new object[] { label.text, label.color });
		for (int i = 0; i < 5; i++) Engine.Frame(0.25f);
		Assert.Equal(new object[] { "4.00 FPS / 30", Color.red }, new object[] { label.text, label.color });
	}

	/// <summary>
	/// Because the class names IDisposable again, the interface maps to this method instead of
	/// HostTest.Dispose. The variable and the folder are therefore cleared before the base cleanup
	/// runs.
	/// </summary>
	public new void Dispose()
	{
		Environment.SetEnvironmentVariable("UNITY_DRIVE_C", null);
		if (Directory.Exists(m_drive)) Directory.Delete(m_drive, true);
		base.Dispose();
	}
}
