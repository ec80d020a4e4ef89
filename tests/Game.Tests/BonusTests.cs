/*
 * These tests load level 3 as a single-play level through Play, optionally replace its bonus
 * table, and then drive the scene with HostTest's scripted commands ("wait", "touch", "collide",
 * "trigger", "tap"). They check results in scene objects, HUD text, static ball state and private
 * fields read by reflection. Manager and Bonus are looked up on every access, so they only work
 * once Start has loaded the gameplay scene. BallControl.s_isMagnetic and s_ballsPool are static,
 * so each test reads them only after its own Play.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BonusTests : HostTest
{
	static GameObject Manager { get { return Find("GameplayManager"); } }
	static BonusControl Bonus { get { return Manager.GetComponent<BonusControl>(); } }
	/// <summary>
	/// Only active objects that carry a BonusPickableControl count, so a pickup that is caught or
	/// falls away drops out as soon as it is deactivated.
	/// </summary>
	static GameObject[] Pickups() { return Engine.Objects.Where(go => go.activeInHierarchy && go.GetComponent<BonusPickableControl>() != null).ToArray(); }
	/// <summary>
	/// GetField returns null when the name does not match a private instance field, and the
	/// following GetValue call then throws. The cast unboxes, so T must be the field's exact type
	/// (int, bool or int[] here).
	/// </summary>
	static T Private<T>(object p_object, string p_field)
	{
		return (T)p_object.GetType().GetField(p_field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(p_object);
	}

	/// <summary>Level 3 as a single level, its bonus table replaced by p_type at p_probability when given; p_launch throws the ball.</summary>
	void Play(bool p_launch, int p_type = -1, int p_probability = 1000, string p_pref = null)
	{
		// The prefs written in the callback choose level 3 for single play and, when p_pref is
		// given, switch that shop flag on with the value 1.
		Start(Scenes.Gameplay, () =>
		{
			PlayerPrefs.SetInt("singlePlayLevelToLoad", 3);
			if (p_pref != null) PlayerPrefs.SetInt(p_pref, 1);
		});
		// A negative p_type keeps the level's own table. Otherwise row 3 becomes a fresh array
		// sized to s_numberOfBonuses, so p_type is the only type with a non-zero chance. For
		// example, type 6 at 1000 leaves 1000 in slot 6 and 0 in every other slot.
		if (p_type >= 0)
		{
			int[] table = Manager.GetComponent<LevelControl>().m_bonusProbabilities[3] = new int[BonusControl.s_numberOfBonuses];
			table[p_type] = p_probability;
		}
		Run("wait 3.5");
		// A double tap at screen point (240, 200) throws the ball. The sticky-pad test uses the
		// same gesture to release a held ball.
		if (p_launch) Run("touch 240 200 2");
	}

	[Fact]
	public void J36_APickupCaughtByThePadRunsItsBonusWithItsIconAMissedOneIsRemoved()
	{
		// Wide pad at 1000 is the only entry in the table, so each of the two block hits drops one
		// pickup.
		Play(true, BonusControl.BONUS_TYPE_WIDE_PAD);
		Run("collide Ball Block1", "collide Ball Block2");
		GameObject[] pickups = Pickups();
		Assert.Equal(2, pickups.Length);
		Assert.All(pickups, p => Assert.Equal(BonusControl.BONUS_TYPE_WIDE_PAD, p.GetComponent<BonusPickableControl>().GetBonusType()));

		// Triggering the pickup against the pad's collider counts as a catch. The wide pad
		// replaces the normal one, its HUD icon shows, and the caught pickup leaves the active
		// set.
		Run("trigger " + pickups[0].name + " pad_normal");
		Assert.True(Find("pad_wide").activeSelf);
		Assert.False(Find("pad_normal").activeSelf);
		Assert.Equal("wide pad", Shown("text hudBonusIcon6"));
		Assert.Single(Pickups());

		// The ball flies out of the level and the second pickup falls past the pad.
		Run("wait 5");
		// The level starts with 5 lives, so "4" shows that the ball was lost. Losing it also ended
		// the wide pad, cleared its icon and removed the uncaught pickup.
		Assert.Equal("4", Shown("text hudLivesLabel"));
		Assert.True(Find("pad_normal").activeSelf);
		Assert.Null(Shown("text hudBonusIcon6"));
		Assert.Empty(Pickups());
		Assert.DoesNotContain("Exception", Log);
	}

	[Fact]
	public void J35_TheMagnetButtonMakesTheBallHomeOnTheNearestBlockForItsTime()
	{
		Play(false);
		// The ball is not thrown by Play here. The swipe first moves the pad 75 pixels right, then
		// the ball is thrown and the magnet tapped, so Block3 is the nearest block and the ball's
		// x velocity turns positive.
		Run("swipe 240 200 315 200", "touch 240 200 2", "tap hudMagnetButton", "wait 0.5");
		Assert.True(BallControl.s_isMagnetic);
		Assert.True(Find("Ball").rigidbody.velocity.x > 0.1f, "the ball turns toward Block3, the nearest");
		GameplayManagerScript gameplay = Manager.GetComponent<GameplayManagerScript>();
		// The activation counter and the used-on-level flag are private, so they are read through
		// Private.
		Assert.Equal(1, Private<int>(gameplay, "m_magnetActivationsCounter"));
		Assert.True(Private<bool>(gameplay, "m_magnetUsedOnLevel"));

		Run("collide Ball Block3");
		Assert.True(gameplay.mHUDControl.GetComponent<HUDConrolScript>().m_countMagneticBallTime);
		// With no shop flag the magnet lasts 5 s (see the theory below), so 5.1 s after the block
		// hit it has ended.
		Run("wait 5.1");
		Assert.False(BallControl.s_isMagnetic);
	}

	[Theory]
	[InlineData(null, 5f)]
	[InlineData("m_longerMagnetActive", 10f)]
	public void TheMagnetCountsOnceAndEndsAfterItsTimeOrALostLife(string p_pref, float p_seconds)
	{
		Play(true, p_pref: p_pref);
		// The second tap comes while the magnet is active and must not count again, which is why
		// the counter reads 1. The wait stops 0.3 s short of the magnet's time, and the next 0.4 s
		// passes it by 0.1 s. For example, with the longer-magnet flag the magnet is still on
		// after 9.7 s and off after 10.1 s.
		Run("tap hudMagnetButton", "tap hudMagnetButton", "collide Ball Block1", "wait " + (p_seconds - 0.3f));
		Assert.True(BallControl.s_isMagnetic);
		Assert.Equal(1, Private<int>(Manager.GetComponent<GameplayManagerScript>(), "m_magnetActivationsCounter"));
		Run("wait 0.4");
		Assert.False(BallControl.s_isMagnetic);

		// A new tap after the end counts as a second activation. Moving the ball to z = -14 puts
		// it out of the field, so within 0.2 s a life is lost and the magnet ends early.
		Run("tap hudMagnetButton");
		Assert.Equal(2, Private<int>(Manager.GetComponent<GameplayManagerScript>(), "m_magnetActivationsCounter"));
		Find("Ball").transform.position = new Vector3(0, 0, -14);
		Run("wait 0.2");
		Assert.Equal("4", Shown("text hudLivesLabel"));
		Assert.False(BallControl.s_isMagnetic);
	}

	[Theory]
	[InlineData(null, 6, 30)]
	[InlineData("m_moreMultiballsFeatureActive", 1, 60)]
	[InlineData("m_moreElectricballFeatureActive", 17, 60)]
	[InlineData("m_noGlueActive", 15, 0)]
	[InlineData("m_noSmallBallsActive", 11, 0)]
	public void TheLevelRegistersItsBonusesAndTheShopFlagsScaleThem(string p_pref, int p_type, int p_probability)
	{
		// Every row gives its type a probability of 30, and the expected value shows how the shop
		// flag scales it. Without a flag it stays 30, the multiball and electric-ball flags double
		// it to 60, and the no-glue and no-small-balls flags zero it. The type is still counted as
		// available when its probability is 0.
		Play(false, p_type, 30, p_pref);
		Assert.True(Bonus.IsBonusAvailableOnLevel(p_type));
		Assert.Equal(1, Bonus.m_numberOfBonusesAvailableOnCurrentLevel);
		Assert.Equal(p_probability, Private<int[]>(Bonus, "m_bonusSpawningProbability")[p_type]);
	}

	[Fact]
	public void EveryTypeALevelOffersSpawnsItsPickup()
	{
		Play(false);
		// Level 3's own table offers three types. The loop below only borrows level 60's table as
		// the list of 14 types to try on this running level.
		Assert.Equal(3, Bonus.m_numberOfBonusesAvailableOnCurrentLevel);
		int[] offered = Manager.GetComponent<LevelControl>().m_bonusProbabilities[60];
		for (int type = 0; type < BonusControl.s_numberOfBonuses; type++)
		{
			if (offered[type] == 0) continue;
			// Reset, then a probability of 1000 for just this type, makes the spawn certain.
			// Single also fails if the previous round's pickup is still active, so each round
			// relies on Reset clearing it.
			Bonus.Reset();
			Bonus.SetBonusAvailableOnLevel(type, 1000);
			Bonus.SpawnBonusEventually(Vector3.zero);
			Run("wait 0.1");
			Assert.Equal(type, Pickups().Single().GetComponent<BonusPickableControl>().GetBonusType());
		}
		Assert.Equal(14, offered.Count(p => p > 0));
		Assert.DoesNotContain("Exception", Log);
	}

	[Fact]
	public void OnTheDebugLevelATypeWithoutAPickupOfItsOwnFallsAsTheUnknownOne()
	{
		// Level 0 is loaded through the campaign key m_levelToLoad, not the single-play key.
		Start(Scenes.Gameplay, () => PlayerPrefs.SetInt("m_levelToLoad", 0));
		Run("wait 3.5");
		// Level 0 offers every type at 10 per mille, so with one of these at 1000 every roll drops a pickup.
		foreach (int type in new[] { 5, 8, 10, 14, 18 })
			for (int i = 0; i < 2; i++)
			{
				Bonus.Reset();
				Bonus.SetBonusAvailableOnLevel(type, 1000);
				Bonus.SpawnBonusEventually(Vector3.zero);
				Run("wait 0.1");
				// Only the count is checked, not the type, because these types fall as the unknown
				// pickup rather than one of their own.
				Assert.Single(Pickups());
			}
		Assert.DoesNotContain("Exception", Log);
	}

	[Theory]
	[InlineData(4, 20)]
	[InlineData(5, 3)]
	[InlineData(9, 8)]
	[InlineData(15, 30)]
	[InlineData(7, 15)]
	public void ATimedBonusShowsItsDrainingIconAndEndsOnTime(int p_type, float p_seconds)
	{
		Play(false);
		// The icon name carries the type number. At half the duration its first child, the
		// draining bar, is expected near half its width (0.4 to 0.6). Worked example for type 5
		// with 3 s: the bar is checked at 1.5 s, the bonus is still on at 2.8 s and off at 3.1 s.
		Bonus.SetBonusActive(p_type, true);
		Run("wait " + p_seconds / 2);
		GameObject icon = Find("hudBonusIcon" + p_type);
		Assert.True(icon.activeSelf);
		Assert.InRange(icon.transform.GetChild(0).localScale.x, 0.4f, 0.6f);
		Run("wait " + (p_seconds / 2 - 0.2f));
		Assert.True(Bonus.GetBonusActive(p_type));
		Run("wait 0.3");
		Assert.False(Bonus.GetBonusActive(p_type));
		Assert.False(icon.activeSelf);
	}

	[Fact]
	public void TheSealGapBouncesTheBallOnceAndFrogViewTurnsTheCameraAndBack()
	{
		Play(true);
		Bonus.SetBonusActive(BonusControl.BONUS_TYPE_SEAL_GAP, true);
		Bonus.SetBonusActive(BonusControl.BONUS_TYPE_FROG_VIEW, true);
		// After the collision the ball's z velocity is positive, meaning it bounced back up the
		// field. The gap object is hidden and the bonus is off, so the gap works only once.
		Run("wait 1.5", "collide Ball SealGap");
		Assert.True(Find("Ball").rigidbody.velocity.z > 0);
		Assert.False(Find("SealGap").activeSelf);
		Assert.False(Bonus.GetBonusActive(BonusControl.BONUS_TYPE_SEAL_GAP));

		Assert.Equal("Frog Camera", Camera.main.name);
		// Frog view switches to the camera named "Frog Camera", tilted 15 degrees about x, checked
		// to one decimal place. Turning the bonus off brings back "Main Camera" within 1.5 s.
		Assert.Equal(15f, Camera.main.transform.localEulerAngles.x, 1);
		Bonus.SetBonusActive(BonusControl.BONUS_TYPE_FROG_VIEW, false);
		Run("wait 1.5");
		Assert.Equal("Main Camera", Camera.main.name);
	}

	[Theory]
	[InlineData(0, 2)]
	[InlineData(1, 3)]
	[InlineData(13, 5)]
	public void AMultiballsBallsAllFlyAndItEndsAtOneBallLeft(int p_type, int p_balls)
	{
		Play(true);
		Run("wait 0.5");
		Bonus.SetBonusActive(p_type, true);
		Run("wait 0.1");
		// Types 0, 1 and 13 give 2, 3 and 5 balls. Balls are counted as the active, non-null
		// entries of the static pool.
		GameObject[] balls = BallControl.s_ballsPool.Where(b => b != null && b.activeInHierarchy).ToArray();
		Assert.Equal(p_balls, balls.Length);
		Assert.All(balls, b => Assert.True(b.rigidbody.velocity.magnitude > 1));
		// Every ball beyond the first two is deactivated, which does nothing in the two-ball case.
		// Two balls keep the bonus on; removing balls[1] leaves one, which ends the bonus, hides
		// its icon and leaves a ball that is not small.
		foreach (GameObject ball in balls.Skip(2)) ball.SetActive(false);
		Run("wait 0.1");
		Assert.True(Bonus.GetBonusActive(p_type));
		balls[1].SetActive(false);
		Run("wait 0.1");
		Assert.False(Bonus.GetBonusActive(p_type));
		Assert.False(Find("hudBonusIcon" + p_type).activeSelf);
		Assert.False(balls[0].GetComponent<BallControl>().m_isSmallBall);
	}

	[Fact]
	public void AnExtraLifeIsCappedAtTheInitialLivesAndALostLifeEndsEveryBonus()
	{
		Play(true);
		Bonus.SetBonusActive(BonusControl.BONUS_TYPE_STICKY_PAD, true);
		Bonus.SetBonusActive(BonusControl.BONUS_TYPE_WIDE_PAD, true);
		// The level starts with 5 lives, so an extra life at full lives still shows "5".
		Bonus.BonusCatched(BonusControl.BONUS_TYPE_EXTRA_LIVE, null);
		Assert.Equal("5", Shown("text hudLivesLabel"));
		// Losing the ball drops the lives to 4 and clears the sticky-pad (15) and wide-pad (6)
		// icons. Two extra lives then stop at 5, not 6.
		Run("wait 5");
		Assert.Equal("4", Shown("text hudLivesLabel"));
		Assert.Null(Shown("text hudBonusIcon15"));
		Assert.Null(Shown("text hudBonusIcon6"));
		Bonus.BonusCatched(BonusControl.BONUS_TYPE_EXTRA_LIVE, null);
		Bonus.BonusCatched(BonusControl.BONUS_TYPE_EXTRA_LIVE, null);
		Assert.Equal("5", Shown("text hudLivesLabel"));
	}

	[Theory]
	[InlineData("touch 240 200 2")]
	[InlineData("swipe 240 200 240 300")]
	public void TheStickyPadHoldsTheBallUntilADoubleTapOrAnUpwardSwipe(string p_release)
	{
		Play(true);
		Bonus.SetBonusActive(BonusControl.BONUS_TYPE_STICKY_PAD, true);
		// Block2 sends the ball back toward the pad, and the trigger with pad_normal makes the pad
		// catch it. Its z position must then stay fixed, to two decimals, for a full second.
		Run("wait 2.4", "collide Ball Block2", "wait 2", "trigger Ball pad_normal");
		BallControl ball = Find("Ball").GetComponent<BallControl>();
		float caughtAt = ball.transform.position.z;
		Run("wait 1");
		Assert.True(ball.m_stickyPadCatchedBall);
		Assert.Equal(caughtAt, ball.transform.position.z, 2);
		// Both release gestures are covered: the double tap, and a swipe from y 200 to 300 on
		// screen. Either one must clear the hold and send the ball up the field with positive z
		// velocity.
		Run(p_release, "wait 0.2");
		Assert.False(ball.m_stickyPadCatchedBall);
		Assert.True(ball.rigidbody.velocity.z > 0);
	}

	[Theory]
	[InlineData(null, 2.5f)]
	[InlineData("m_bigPaddleActive", 3.25f)]
	public void TheShopsBigPaddleIsThePadsNormalSize(string p_pref, float p_width)
	{
		Play(false, p_pref: p_pref);
		Bonus.SetBonusActive(BonusControl.BONUS_TYPE_SMALL_PAD, true);
		// Turning the small pad on and off must restore the normal width. That width is 2.5 by
		// default and 3.25 with the big-paddle flag, which is 1.3 times wider.
		Bonus.SetBonusActive(BonusControl.BONUS_TYPE_SMALL_PAD, false);
		Assert.Equal(p_width, Find("pad_normal").collider.bounds.size.x, 2);
	}
}
