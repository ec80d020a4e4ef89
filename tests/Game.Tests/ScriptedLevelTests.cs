/*
 * Plays scripted levels 1, 2, 12, 17, 23, 31, 38 and 44 as single levels and checks that their
 * objects react: switches, lights, fans, belts, droppers, type changers, earthquake and gravity,
 * the pad shift, trigger zones and teleporters. Launch starts a level and releases the ball. Live
 * picks the copy in the level being played over the same-named template under LevelLayouts. This
 * file's Playing reads the host's playing line rather than an AudioSource. Collisions and triggers
 * are sent as host commands that name both objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScriptedLevelTests : HostTest
{
	/// <summary>Plays the level as a single level and launches the ball (level 1 first ends the tutorial's step 1).</summary>
	void Launch(int p_level)
	{
		Play(p_level);
		Run("touch 240 200 2", "wait 0.1");
		if (p_level == 1) Run("touch 240 200 2", "wait 0.1");
	}

	/// <summary>The object of the level being played (the layouts' templates have the same names).</summary>
	static GameObject Live(string p_name)
	{
		// First throws when no object matches, so a missing name fails the test.
		return Engine.Objects.First(go => go.name == p_name && (go.transform.root.name != "LevelLayouts"));
	}

	static bool Playing(string p_sound) { return Shown("playing").Split(", ").Contains(p_sound); }

	static float Light() { return GameplayManagerScript.mInstance.m_mainLight.GetComponent<Light>().intensity; }

	[Fact]
	public void ASwitchHitRunsTheLevelsActionsForTheirDuration()
	{
		Launch(17);
		// Before any switch hit, level 17 moves Block1 back and Block5 forward by more than half a
		// unit within 1.5 seconds.
		Vector3 pushed = Live("Block1").transform.position, pulled = Live("Block5").transform.position;
		Run("wait 1.5");
		Assert.True(Live("Block1").transform.position.z < pushed.z - 0.5f);
		Assert.True(Live("Block5").transform.position.z > pulled.z + 0.5f);

		// The belt segment's x shows whether the belt is running.
		float segment = Live("BeltSegment(Clone)").transform.position.x;
		Assert.False(Live("EmergencyLight1").activeSelf || Live("BouncyWall").collider.enabled);
		// The switch hit dims the main light below 0.1, turns on the emergency light, enables the
		// bouncy wall's collider and moves the belt.
		Run("collide Ball Switch", "wait 1.5");
		Assert.True(Light() < 0.1f && Live("EmergencyLight1").activeSelf);
		Assert.True(Live("BouncyWall").collider.enabled);
		Assert.NotEqual(segment, Live("BeltSegment(Clone)").transform.position.x);

		// After 1.6 seconds the wall collider is off. 2.5 seconds more show the belt stopped, the
		// light above 0.95 and the emergency light off.
		Run("wait 1.6");
		segment = Live("BeltSegment(Clone)").transform.position.x;
		Assert.False(Live("BouncyWall").collider.enabled);
		Run("wait 2.5");
		Assert.Equal(segment, Live("BeltSegment(Clone)").transform.position.x);
		Assert.True(Light() > 0.95f && !Live("EmergencyLight1").activeSelf);
	}

	[Fact]
	public void EmergencyLightsFinishedDuringTheirStartFadeGoOff()
	{
		Launch(17);
		Run("collide Ball Switch", "wait 0.3");
		// Finishing the lights 0.3 seconds after the hit, while they still fade in, must still end
		// with the main light back and the emergency light off.
		Live("EmergencyLights").GetComponent<EmergencyLightsScript>().FinishAction();
		Run("wait 2.4");
		Assert.True(Light() > 0.95f && !Live("EmergencyLight1").activeSelf);
	}

	[Fact]
	public void TheFanPushesAsHardAtAnyFrameRate()
	{
		Launch(17);
		Run("wait 0.95");
		Rigidbody block = Live("Block1").rigidbody;
		float start = block.velocity.z;
		// Both loops cover 0.1 seconds, at 30 and at 90 frames a second. The change at 90 fps must
		// be 0.8 to 1.25 times the change at 30 fps.
		for (int i = 0; i < 3; i++) Engine.Frame(1 / 30f);
		float at30 = start - block.velocity.z;
		start = block.velocity.z;
		for (int i = 0; i < 9; i++) Engine.Frame(1 / 90f);
		Assert.InRange((start - block.velocity.z) / at30, 0.8f, 1.25f);
	}

	[Fact]
	public void ObstaclesRunFromTheirOwnMessages()
	{
		Launch(44);
		float belt = Live("FloorBelt").transform.position.x, turn = Live("RotatingObstacle").transform.eulerAngles.y;
		// Each obstacle is set off by a message to its own object. JointBlock hits Wall1 twice but
		// must keep one FixedJoint.
		Run("collide MovableBlock Ball", "trigger Ball FloorBlock", "collide JointBlock Wall1", "collide JointBlock Wall1", "collide WallPasser FloorBelt", "wait 0.4");
		Assert.True(Live("FloorBlock").transform.position.y > 1);
		Assert.True(Live("FloorBelt").transform.position.x > belt + 1);
		Assert.NotEqual(turn, Live("RotatingObstacle").transform.eulerAngles.y);
		Assert.Single(Live("JointBlock").GetComponents<FixedJoint>());
		Assert.Equal(RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation, Live("WallPasser").rigidbody.constraints);
		Assert.True(Live("MovableBlock").transform.position.z > 1);
		Assert.True(Playing("wallMoveLoopSound"));
		Assert.True(Live("MovableBlockGlow").renderer.enabled && Live("MovableBlockGlow").renderer.material.color.a > 0);
		Run("wait 2");
		// Two seconds later the floor block is back down at y 0.
		Assert.Equal(0, Live("FloorBlock").transform.position.y, 2);
	}

	[Theory]
	[InlineData(1, "wait 1.1", "tutorialStep3")]
	[InlineData(2, "collide Ball Block1", "tutorialStep4")]
	[InlineData(17, "collide Ball Switch", "EmergencyLight1")]
	[InlineData(38, "trigger Ball TriggerZone", "SideWallExplosion")]
	public void EachKindOfTriggerFiresItsController(int p_level, string p_trigger, string p_fired)
	{
		Launch(p_level);
		// A wall hit and a bound trigger come first and must not fire the controller.
		Run("wait 0.8", "collide Ball Wall1", "trigger Ball Bound1");
		Assert.False(Live(p_fired).activeSelf);
		Run(p_trigger, "wait 0.2");
		Assert.True(Live(p_fired).activeSelf);
	}

	[Fact]
	public void DropperDropsItsBlocksAndTheTypeChangerChangesThemBack()
	{
		Launch(12);
		// Dropper blocks wait inactive with every axis frozen. At 1.1 seconds the first drops,
		// joins gameplay and is freed, and the second follows 0.5 seconds later.
		Assert.False(Live("DropperBlock1").activeSelf);
		Assert.Equal(RigidbodyConstraints.FreezeAll, Live("DropperBlock1").rigidbody.constraints);
		Run("wait 1.1");
		Assert.True(Live("DropperBlock1").activeSelf && Live("DropperBlock1").GetComponent<BlockControl>().m_isInGameplay);
		Assert.Equal(RigidbodyConstraints.None, Live("DropperBlock1").rigidbody.constraints);
		Assert.True(Playing("dropperDropSound") && !Live("DropperBlock2").activeSelf);
		Run("wait 0.5");
		Assert.True(Live("DropperBlock2").activeSelf);

		// Hitting the trigger block turns ChangerBlock2 concrete, and 2 seconds later it is
		// destroyable again.
		Run("collide Ball TriggerBlock", "wait 0.3");
		Assert.Equal(BlockControl.blockTypesEnum.BLOCK_TYPE_CONCRETE, Live("ChangerBlock2").GetComponent<BlockControl>().GetBlockType());
		Assert.True(Playing("blockChangeSound"));
		Run("wait 2");
		Assert.Equal(BlockControl.blockTypesEnum.BLOCK_TYPE_DESTROYABLE, Live("ChangerBlock2").GetComponent<BlockControl>().GetBlockType());
		// The dropped blocks lie on the floor.
		Assert.True(Live("DropperBlock1").activeSelf);
		Assert.Equal(0f, Live("DropperBlock1").transform.position.y, 3);
	}

	[Fact]
	public void AMovedDropperCarriesItsTurnedBlocksTheSameWayInTheWorld()
	{
		Launch(12);
		Run("wait 1.1");
		GameObject block = Live("DropperBlock2");
		// The block is turned 90 degrees and the dropper moved 2 in x. The block must move 2 in
		// world x and not at all in z.
		block.transform.rotation = Quaternion.Euler(0, 90, 0);
		Vector3 before = block.transform.position;
		Live("BlocksDropper").transform.position += new Vector3(2, 0, 0);
		Run("wait 0.1");
		Assert.Equal(before.x + 2, block.transform.position.x, 3);
		Assert.Equal(before.z, block.transform.position.z, 3);
	}

	[Fact]
	public void TheTypeChangerRestoresTheOtherBlocksWhenOneWasAlreadyConcrete()
	{
		Launch(12);
		// ChangerBlock1 is made concrete first. Afterwards it stays concrete while ChangerBlock2
		// returns to destroyable, and no exception is logged.
		Live("ChangerBlock1").GetComponent<BlockControl>().SetBlockType(BlockControl.blockTypesEnum.BLOCK_TYPE_CONCRETE);
		Run("collide Ball TriggerBlock", "wait 0.3");
		Assert.Equal(BlockControl.blockTypesEnum.BLOCK_TYPE_CONCRETE, Live("ChangerBlock2").GetComponent<BlockControl>().GetBlockType());
		Run("wait 2");
		Assert.Equal(BlockControl.blockTypesEnum.BLOCK_TYPE_DESTROYABLE, Live("ChangerBlock2").GetComponent<BlockControl>().GetBlockType());
		Assert.Equal(BlockControl.blockTypesEnum.BLOCK_TYPE_CONCRETE, Live("ChangerBlock1").GetComponent<BlockControl>().GetBlockType());
		Assert.DoesNotContain("Exception", Log);
	}

	[Fact]
	public void EarthquakeGravityPistonAndMovingObstacle()
	{
		Launch(23);
		Run("wait 0.8");
		// At 0.8 seconds Block1 is still and the obstacle is at x 0. By 1.5 seconds gravity y is
		// -19, the piston moves and the obstacle is past 0.5.
		Assert.Equal(Vector3.zero, Live("Block1").rigidbody.velocity);
		Assert.Equal(0, Live("MovingObstacle").transform.position.x);
		Run("wait 0.7");
		Assert.NotEqual(Vector3.zero, Live("Block1").rigidbody.velocity);
		Assert.Equal(-19, Physics.gravity.y);
		Assert.True(Playing("gravityChangeLeftSound") && Playing("pistonMoveSound"));
		Assert.True(Live("Piston").transform.position.x < 5);
		float moving = Live("MovingObstacle").transform.position.x;
		Assert.True(moving > 0.5f);
		Run("wait 2");
		// The piston ends at x 6, and the obstacle stops.
		Assert.Equal(6, Live("Piston").transform.position.x, 2);
		moving = Live("MovingObstacle").transform.position.x;
		Run("wait 0.5");
		Assert.Equal(moving, Live("MovingObstacle").transform.position.x);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void PadShiftsWithItsSealGapAndItsMirroredCloneGoesOnFinishOrStop(bool p_stop)
	{
		Launch(31);
		Run("wait 1.1");
		// Level 31 shifts the pad to z -7 and Bound5 to -10.5, and moves the ball's restart z by
		// 1.
		Assert.Equal(-7, Find("Pad").transform.position.z, 3);
		Assert.Equal(-10.5f, Find("Bound5").transform.position.z, 3);
		Assert.Equal(1, BallControl.s_restartBallZTranslate);
		Assert.True(Live("SealGap").activeSelf);
		// The mirrored clone faces 180 degrees and follows the pad's x.
		GameObject clone = Find("Pad(Clone)");
		Assert.Equal(180, clone.transform.eulerAngles.y, 1);
		Run("swipe 240 200 400 200", "wait 0.1");
		Assert.Equal(Find("Pad").transform.position.x, clone.transform.position.x, 3);
		Run("wait 1.5");
		if (p_stop) GameplayManagerScript.mInstance.StopGameplay();
		Run(p_stop ? "wait 0.1" : "wait 1.5");
		// Compared with == null, so a destroyed Unity object counts as gone.
		Assert.True(clone == null);
		Assert.False(Live("SealGap").activeSelf);
	}

	[Fact]
	public void ZoneBlowsUpTheSideWallAndTheTeleportSendsTheBallOutAtAnExit()
	{
		Launch(38);
		// The teleport is closed until the zone opens it.
		Run("trigger Ball TeleportIN");
		Assert.False(Playing("teleportSound"));
		// The ball stays at x 0 until the zone has fired.
		Assert.Equal(0, Find("Ball").transform.position.x, 1);
		Run("trigger Ball TriggerZone", "wait 0.3");
		GameObject wall = Live("SideWallElement");
		// The side wall loses its renderer and collider at once, and becomes inactive 2 seconds
		// later.
		Assert.False(wall.renderer.enabled || wall.collider.enabled);
		Run("trigger Ball TeleportIN");
		Assert.True(Playing("teleportSound"));
		// Through the opened teleport the ball comes out at x 4.
		Assert.Equal(4, Find("Ball").transform.position.x, 1);
		Run("wait 2");
		Assert.False(wall.activeSelf);
	}

	[Fact]
	public void BlockTeleporterPassesBlocksAndObstaclesButNotTheBall()
	{
		Launch(44);
		// Block13 through A comes out at x 4, z 3, and the rotating obstacle through B at x -4.
		// Sending the ball into A logs no exception.
		Run("trigger Block13 BlockTeleporterA", "trigger RotatingObstacle BlockTeleporterB", "trigger Ball BlockTeleporterA");
		Assert.Equal(4, Live("Block13").transform.position.x, 3);
		Assert.Equal(3, Live("Block13").transform.position.z, 3);
		Assert.Equal(-4, Live("RotatingObstacle").transform.position.x, 3);
		Assert.DoesNotContain("Exception", Log);
		// A second pass, into B, leaves Block13 at x 4.
		Run("trigger Block13 BlockTeleporterB");
		Assert.Equal(4, Live("Block13").transform.position.x, 3);
	}
}
