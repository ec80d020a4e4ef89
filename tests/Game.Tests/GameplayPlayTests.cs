/*
 * These tests cover core play: pad bounce angles, ball speed and loss, block types and chains, the
 * multiplier, game over with its paid continue, and what finishing a level saves to the prefs.
 * BlocksLeft reads the live count from the level component, so it changes as blocks are destroyed.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayPlayTests : HostTest
{
	static int BlocksLeft { get { return GameplayManagerScript.mInstance.GetComponent<LevelControl>().m_blocksLeft; } }

	[Fact]
	public void ThePadSendsTheBallOffAtAnAngleThatGrowsWithTheOffsetAndCountsEachBounce()
	{
		Play(2);
		// The ball is thrown, the pad is moved by a swipe, and the ball is then triggered against
		// the pad.
		Run("touch 240 200 2", "wait 0.1", "swipe 100 200 150 200", "wait 0.1", "trigger Ball pad_normal", "wait 0.1");
		Vector3 v = BallVelocity;
		// Atan2(x, z) measures the angle from the +z axis, negative toward -x. So -48 degrees (to
		// one decimal) means the ball leaves up the field and to the left.
		Assert.Equal(-48f, (float)(Math.Atan2(v.x, v.z) * 180 / Math.PI), 1);
		Assert.True(Playing("padBounceSound"));
		// Together with the first bounce this makes ten pad bounces. After the level ends they
		// show up as an increment of 1.
		for (int i = 0; i < 9; i++) Run("trigger Ball pad_normal");
		DestroyAllBlocks();
		Assert.Contains("incrementAchievement(ACHIEVEMENT_ID_BOUNCES_1000, 1)", Log);
	}

	[Fact]
	public void TheBallKeepsAndRaisesItsSpeedBouncesOffWallsAndIsLostOutside()
	{
		Play(2);
		Run("touch 240 200 2", "wait 0.1");
		// The ball is launched at speed 5. Adding 12 to the multiplier bar raises the speed above
		// 5.04 within 2 s.
		Assert.Equal(5f, BallVelocity.magnitude, 2);
		GameplayManagerScript.mInstance.AddMultiplerFillBarValue(12);
		Run("wait 2");
		Assert.True(BallVelocity.magnitude > 5.04f);
		Run("collide Ball Wall3");
		Assert.True(BallVelocity.z < 0);
		Assert.True(Playing("borderHitSound"));
		// Losing the ball costs a life (5 to 4), resets the multiplier to x1 and plays the lose
		// sound.
		Run("wait 6");
		Assert.Equal("4", Shown("text hudLivesLabel"));
		Assert.Equal("x1", Shown("text hudMultiplerLabel"));
		Assert.True(Playing("ballLoseSound"));
	}

	[Fact]
	public void ABlockPushedFastOutOfTheFieldIsDestroyed()
	{
		Play(60);
		int left = BlocksLeft;
		// The first destroyable block in the pool is given x velocity -20. It is expected to leave
		// the field and be destroyed within 2 s.
		LevelControl.s_blocksPool.First(b => b.GetComponent<BlockControl>().m_blockType == BlockControl.blockTypesEnum.BLOCK_TYPE_DESTROYABLE)
			.rigidbody.velocity = new Vector3(-20, 0, 0);
		Run("wait 2");
		Assert.Equal(left - 1, BlocksLeft);
	}

	[Fact]
	public void BlocksTakeHitsByTypeAndExplodingOnesChain()
	{
		Play(7);
		Run("touch 240 200 2", "wait 0.1", "collide Ball Block1");
		// Block1 alone leaves 2 blocks and a score of 10. Block4 is frozen and stays enabled after
		// a hit. Block2 then sets off a chain that clears the rest within 0.5 s, for a level score
		// of 210.
		Assert.Equal(2, BlocksLeft);
		Assert.Equal("00000010", Shown("text hudScoreLabel"));
		Assert.True(Find("BlockDestructionFXsPool").transform.Cast<Transform>().Any(fx => fx.gameObject.activeSelf));
		Run("collide Ball Block4");
		Assert.True(GameObject.Find("Block4").GetComponent<BlockControl>().m_isEnabled);
		Assert.True(Playing("frozenBlockHitSound"));
		Run("collide Ball Block2", "wait 0.5");
		Assert.Equal(0, BlocksLeft);
		Assert.Equal(210, GameplayManagerScript.mInstance.GetLevelScore());
	}

	[Fact]
	public void AnInvisibleBlockShowsWhenHitAndABlockPushedOutIsDestroyed()
	{
		Play(10);
		Assert.False(GameObject.Find("Block3").renderer.enabled);
		Run("touch 240 200 2", "collide Ball Block3");
		Assert.True(GameObject.Find("Block3").renderer.enabled);
		int left = BlocksLeft;
		// Moving Block1 onto Bound5 counts as being pushed out, and it is destroyed within a
		// second.
		GameObject.Find("Block1").transform.position = Find("Bound5").transform.position;
		Run("wait 1");
		Assert.Equal(left - 1, BlocksLeft);
	}

	[Fact]
	public void TheMultiplierFillsUpToNineAndDrainsBackDown()
	{
		Play(2);
		GameplayManagerScript gameplay = GameplayManagerScript.mInstance;
		gameplay.AddMultiplerFillBarValue(6);
		Run("wait 0.1");
		// Adding 6 fills half the bar, so the bar has a scale of 12. The multiplier reaches x2 at
		// a total of 12.1, is still x2 at 27.1 and becomes x3 at 28.1. It stops at x9 with the bar
		// full, then drains one step to x8 after 31 s.
		Assert.Equal(0.5f, Find("hudMultiplerFillBar").transform.localScale.x, 2);
		gameplay.AddMultiplerFillBarValue(6.1f);
		Assert.Equal("x2", Shown("text hudMultiplerLabel"));
		gameplay.AddMultiplerFillBarValue(15);
		Assert.Equal("x2", Shown("text hudMultiplerLabel"));
		gameplay.AddMultiplerFillBarValue(1);
		Assert.Equal("x3", Shown("text hudMultiplerLabel"));
		for (int i = 0; i < 10; i++) gameplay.AddMultiplerFillBarValue(100);
		Assert.Equal("x9", Shown("text hudMultiplerLabel"));
		Assert.Equal(1f, Find("hudMultiplerFillBar").transform.localScale.x, 3);
		Run("wait 31");
		Assert.Equal("x8", Shown("text hudMultiplerLabel"));
	}

	[Theory]
	[InlineData(25000, "00005000")]
	[InlineData(10000, "00000000")]
	public void TheLastLifeLostOffersAContinueThatCostsACampaign20000(int p_points, string p_after)
	{
		// Continuing costs 20000 points and does not go below zero: 25000 becomes 5000, and 10000
		// becomes 0. Lives go back to 5 either way.
		Play(0, () => { PlayerPrefs.SetInt("m_lives", 1); PlayerPrefs.SetInt("m_points", p_points); });
		Run("touch 240 700", "touch 240 200 2", "touch 240 200 2", "wait 6");
		Assert.Equal("GAMEPLAY_SUBSTATE_ALL_LIVES_LOST", Shown("substate"));
		Assert.Equal("Game over", Shown("text infoPopup_text"));
		Assert.Contains("GameOverPopup_continueButton", Shown("buttons"));
		Run("tap GameOverPopup_continueButton", "wait 4");
		Assert.Equal("GAMEPLAY_SUBSTATE_MAIN_GAMEPLAY", Shown("substate"));
		Assert.Equal(p_after, Shown("text hudScoreLabel"));
		Assert.Equal("5", Shown("text hudLivesLabel"));
	}

	[Fact]
	public void TheBackKeyOnGameOverGoesToTheMenu()
	{
		Play(2, () => PlayerPrefs.SetInt("unused", 0));
		// The lives are set straight on the manager, so losing the ball once is game over.
		GameplayManagerScript.mInstance.m_lives = 1;
		Run("touch 240 200 2", "wait 6", "key Escape", "wait 1.5");
		Assert.Equal(Scenes.Loading, Engine.LoadedScene);
	}

	[Fact]
	public void FinishingACampaignLevelSavesPointsLivesProgressAndTheRecord()
	{
		Play(0, () => { PlayerPrefs.SetInt("m_levelToLoad", 3); PlayerPrefs.SetInt("m_lives", 4); PlayerPrefs.SetInt("m_points", 100); });
		Run("touch 240 200 2");
		DestroyAllBlocks();
		Assert.Equal("GAMEPLAY_SUBSTATE_LEVEL_FINISHED", Shown("substate"));
		// The 100 saved points plus the level's 30 give 130, which is also the score sent to the
		// leaderboard. Lives stay at 4, and both the next level and the progress become 4.
		Assert.Equal(130, PlayerPrefs.GetInt("m_points"));
		Assert.Equal(4, PlayerPrefs.GetInt("m_lives"));
		Assert.Equal(4, PlayerPrefs.GetInt("m_levelToLoad"));
		Assert.Equal(4, PlayerPrefs.GetInt("campaingProgress"));
		Assert.Equal(30, PlayerPrefs.GetInt("LevelHighScore3"));
		Assert.Contains("submitScore(YOUR_LEADERBOARD_ID, 130)", Log);
		Assert.Equal("Level 3/60", Shown("text levelNumberLabel"));
		Assert.Equal("30", Shown("text levelScoreValueLabel"));
		Assert.Equal("New record!", Shown("text newRecordLabel"));
		// Restart replays level 3 without moving the saved next level back from 4.
		Run("tap buttonRestart", "wait 4");
		Assert.Equal(3, GameplayManagerScript.mInstance.GetCurrentLevel());
		Assert.Equal(4, PlayerPrefs.GetInt("m_levelToLoad"));
	}

	[Theory]
	[InlineData(50, 50, 50)]
	[InlineData(10, 30, 10)]
	public void TheRecordKeysKeepTheBestAndThePreviousOne(int p_best, int p_newBest, int p_previous)
	{
		// In the first row the 30 scored does not beat 50, yet the previous-record key still takes
		// the old best. In the second row 30 replaces 10, which moves to the previous key. Single
		// play leaves the campaign points at 100 and moves the single-play level on to 4.
		Play(3, () => { PlayerPrefs.SetInt("LevelHighScore3", p_best); PlayerPrefs.SetInt("m_points", 100); });
		Run("touch 240 200 2");
		DestroyAllBlocks();
		Assert.Equal(p_newBest, PlayerPrefs.GetInt("LevelHighScore3"));
		Assert.Equal(p_previous, PlayerPrefs.GetInt("PreviousLevelHighScore3"));
		Assert.Equal(100, PlayerPrefs.GetInt("m_points"));
		Assert.Equal(4, PlayerPrefs.GetInt("singlePlayLevelToLoad"));
	}
}
