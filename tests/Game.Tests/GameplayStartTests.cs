/*
 * Starts the gameplay scene through the HostTest helpers and checks what the player meets when
 * play begins: the resumed campaign, single-level starts, the music choice, the ball launch, the
 * level-one tutorial, pad drags, the camera pose, a reloaded scene and the speed kept after a lost
 * life. Each test sets PlayerPrefs in the callback it hands to Start or Play. It then types
 * commands with Run and reads the result from Shown lines, found objects and audio sources.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayStartTests : HostTest
{

	[Fact]
	public void PlayFromTheMenuResumesTheSavedCampaign()
	{
		// The saved campaign is level 7 with 3 lives and 1200 points. No singlePlayLevelToLoad is
		// set, so these campaign values are the ones the scene should pick up.
		Start(Scenes.Menu, () => { PlayerPrefs.SetInt("m_levelToLoad", 7); PlayerPrefs.SetInt("m_lives", 3); PlayerPrefs.SetInt("m_points", 1200); });
		// Waits 8.5 seconds before tapping the play button, then gives the scene load 2.5 seconds.
		Run("wait 8.5", "tap mainMenuPlayButton", "wait 2.5");
		Assert.Equal(Scenes.Gameplay, Engine.LoadedScene);
		Run("wait 1");
		// One second into the scene the level intro is still showing. Two more seconds bring main
		// gameplay.
		Assert.Equal("GAMEPLAY_SUBSTATE_LEVEL_INIT", Shown("substate"));
		Assert.Equal("Level 7", Shown("text levelNumberLabel"));
		Run("wait 2");
		Assert.Equal("GAMEPLAY_SUBSTATE_MAIN_GAMEPLAY", Shown("substate"));
		Assert.Equal("3", Shown("text hudLivesLabel"));
		// The score is zero-padded to eight digits, so 1200 shows as 00001200.
		Assert.Equal("00001200", Shown("text hudScoreLabel"));
		Assert.Equal("x1", Shown("text hudMultiplerLabel"));
		// Every pooled block must sit two levels under CurrentLevelLayout, which means it belongs
		// to the layout being played.
		Assert.All(LevelControl.s_blocksPool, b => Assert.Equal("CurrentLevelLayout", b.transform.parent.parent.name));
		// Blocks left counts every pooled block that is not concrete, so concrete blocks are kept
		// out of the count.
		Assert.Equal("7, blocks left: " + LevelControl.s_blocksPool.Count(b => b.GetComponent<BlockControl>().m_blockType != BlockControl.blockTypesEnum.BLOCK_TYPE_CONCRETE), Shown("level"));
		Assert.True(Playing("musicTrack2"));
	}

	[Fact]
	public void ASingleLevelStartsWithFullLivesAndItsOwnScore()
	{
		// Play sets singlePlayLevelToLoad, so the saved 2 lives and 1200 points are ignored. A
		// single level starts at 5 lives and a zero score.
		Play(12, () => { PlayerPrefs.SetInt("m_lives", 2); PlayerPrefs.SetInt("m_points", 1200); });
		Assert.Equal("5", Shown("text hudLivesLabel"));
		Assert.Equal("00000000", Shown("text hudScoreLabel"));
		Assert.Equal(12, GameplayManagerScript.mInstance.GetCurrentLevel());
	}

	[Theory]
	[InlineData(5, 1)]
	[InlineData(15, 6)]
	[InlineData(22, 4)]
	[InlineData(38, 3)]
	[InlineData(60, 6)]
	public void TheMusicTrackFollowsTheLevelsBracket(int p_level, int p_track)
	{
		Play(p_level);
		// Exactly one of the six tracks plays: the test checks true for the given track and false
		// for each of the other five.
		for (int i = 1; i <= 6; i++) Assert.Equal(i == p_track, Playing("musicTrack" + i));
	}

	[Theory]
	[InlineData("touch 240 200 2")]
	[InlineData("swipe 240 200 240 400")]
	public void ADoubleTapOrAnUpwardSwipeLaunchesTheBall(string p_gesture)
	{
		Play(2);
		// A sideways swipe only moves the pad, so the ball is still held at zero velocity
		// afterwards.
		Run("swipe 100 200 300 300", "wait 0.5");
		Assert.Equal(Vector3.zero, BallVelocity);
		// Either gesture, the touch with count 2 or the upward swipe, must send the ball forward
		// along z at 4.9 or more within a tenth of a second.
		Run(p_gesture, "wait 0.1");
		Assert.True(BallVelocity.z >= 4.9f);
		Assert.True(Playing("ballReleaseSound"));
	}

	[Fact]
	public void TheTutorialHoldsTheLaunchOnLevelOneUntilThePadIsTouched()
	{
		Play(1);
		Assert.Equal("Tutorial step 1", Shown("text tutorialStep1"));
		// A single touch at 240, 700 leaves step 1 showing. The first double tap then only ends
		// step 1, and the second one launches the ball.
		Run("touch 240 700", "wait 0.2");
		Assert.NotNull(Shown("text tutorialStep1"));
		Run("touch 240 200 2", "wait 0.2");
		Assert.Equal(Vector3.zero, BallVelocity);
		Assert.Null(Shown("text tutorialStep1"));
		Assert.Equal("Tutorial step 2", Shown("text tutorialStep2"));
		Run("touch 240 200 2", "wait 0.2");
		Assert.True(BallVelocity.z > 0);
		Assert.Null(Shown("text tutorialStep2"));
	}

	[Theory]
	[InlineData(0, 3f)]
	[InlineData(4, 5.5f)]
	public void ADragMovesThePadWithTheBallInsideItsZone(int p_sensitivity, float p_x)
	{
		// The same 150-pixel drag puts the pad at x 3 with sensitivity 0 and at x 5.5 with
		// sensitivity 4. The held ball moves with the pad.
		Play(2, () => PlayerPrefs.SetInt("s_sensitivitySettings", p_sensitivity));
		Run("swipe 100 200 250 200", "wait 0.1");
		Assert.Equal(p_x, Find("Pad").transform.position.x, 3);
		Assert.Equal(p_x, Find("Ball").transform.position.x, 3);
		// Two long drags to the left leave the pad at -5.5 rather than further left.
		Run("swipe 400 200 0 200", "swipe 400 200 0 200", "wait 0.1");
		Assert.Equal(-5.5f, Find("Pad").transform.position.x, 3);
	}

	[Fact]
	public void TheCameraTakesThePortraitPoseAndItsTargetFollowsTheBall()
	{
		Play(2);
		Run("wait 0.5");
		Transform group = Find("CamerasIngameGroup").transform;
		// The screen is 480x800 from the HostTest constructor, so the group takes the vertical
		// pose position with an 11-degree tilt.
		Assert.Equal(CameraSetup.s_globalCameraGroupPosition_rotationVertical, group.position);
		Assert.Equal(11f, group.eulerAngles.x, 2);
		Transform target = Find("CameraTarget").transform;
		Run("touch 240 200 2", "wait 1");
		Assert.True(target.position.z < -1);

		Quaternion aim = Camera.main.transform.rotation;
		// With look-at turned off, the camera keeps its rotation through half a second of ball
		// movement.
		Camera.main.GetComponent<LookAtTarget>().EnableLookAt(false);
		Run("wait 0.5");
		Assert.Equal(aim, Camera.main.transform.rotation);
	}

	[Fact]
	public void ASceneLoadedAgainPutsTheBallBackAtItsOwnSpawnPoint()
	{
		Play(2);
		// The scene is loaded again and the ball is moved to z -5. After a launch a life is lost,
		// and the ball must come back to that point, not to where the first load put it.
		Engine.LoadScene(Scenes.Gameplay);
		Find("Ball").transform.position = new Vector3(0, 0, -5);
		Run("wait 3.5", "touch 240 200 2", "wait 5");
		Assert.Equal("4", Shown("text hudLivesLabel"));
		Assert.Equal(-5, Find("Ball").transform.position.z, 2);
	}

	[Fact]
	public void ALostLifeKeepsHalfTheSpeedTheBallGained()
	{
		Play(2);
		Run("touch 240 200 2", "wait 0.5");
		// A small force factor for 0.2 seconds speeds the ball up. Setting it back to 0 freezes
		// the gain while the life is lost.
		LevelControl.s_ballForceIncreasingFactor = 0.01f;
		Run("wait 0.2");
		float gained = BallVelocity.magnitude;
		LevelControl.s_ballForceIncreasingFactor = 0;
		Run("wait 5");
		Assert.Equal("4", Shown("text hudLivesLabel"));
		Run("touch 240 200 2", "wait 0.1");
		// Base speed is taken as 5, and the relaunch must keep 40 to 60 percent of the gain. For
		// example, a gained speed of 7 must give 5.8 to 6.2.
		Assert.InRange(BallVelocity.magnitude, 5 + (gained - 5) * 0.4f, 5 + (gained - 5) * 0.6f);
	}
}
