// The scripted levels: level layouts that carry the scripted actions (DefaultAction) with the controllers that
// fire them, and the obstacles that run from their own messages. Levels 1 and 2 show the tutorial's steps 3
// and 4; levels 12, 17, 23, 31 and 38 carry the actions, level 44 the other obstacles. Every object of every
// layout gets an ID, as the block dropper walks the whole layout.
using System.Collections.Generic;
using UnityEngine;
using Trigger = ScriptedActionController.triggerTypesEnum;

public static partial class Scenes
{
	static partial void AddScriptedLevels(GameplayManagerScript p_gameplay, LevelControl p_level)
	{
		GameObject[] layouts = p_level.m_levelLayouts;

		// Level 1 shows the tutorial's step 3 from 2 s after the first launch, level 2 its step 4 once Block1
		// is destroyed; each for 4 s.
		for (int step = 3; step <= 4; step++)
		{
			Transform layout = layouts[step - 2].transform;
			GameObject activator = Make("TutorialStep" + step + "Activator", layout);
			activator.AddComponent<TutorialStepActivatorScript>().m_tutorialStep = step;
			Controller(layout, "TutorialStep" + step + "Controller", step == 3 ? Trigger.TRIGGER_TIME : Trigger.TRIGGER_BLOCKS_DESTROYED,
				step == 3 ? 2 : 0, 4, null, step == 3 ? null : new[] { layout.GetChild(0).gameObject }, activator);
		}

		// Level 12: a block dropper starts a second after the launch; destroying TriggerBlock turns the
		// changer's blocks to concrete for 2 s.
		Transform level12 = layouts[12].transform;
		GameObject dropper = Make("BlocksDropper", level12, 0, 0, 9);
		BlocksDropperScript dropperScript = dropper.AddComponent<BlocksDropperScript>();
		dropperScript.m_enabled = false;
		dropperScript.m_spawningDelay = 0.5f;
		dropperScript.m_kickOutForce = 50;
		dropperScript.m_blockDropperExit = Make("DropperExit", dropper.transform);
		dropperScript.m_blocksAttachedParent = Make("DropperBlocks", level12);
		for (int i = 1; i <= 3; i++) Block("DropperBlock" + i, dropperScript.m_blocksAttachedParent.transform, 0, 9);
		Controller(level12, "DropperController", Trigger.TRIGGER_TIME, 1, 0, null, null, dropper);
		GameObject changerBlocks = Make("ChangerBlocks", level12);
		Block("ChangerBlock1", changerBlocks.transform, -3, 3);
		Block("ChangerBlock2", changerBlocks.transform, 3, 3);
		BlocksTypeChanger changer = Make("BlocksTypeChanger", level12).AddComponent<BlocksTypeChanger>();
		changer.m_changeAllBlocks = false;
		changer.m_targetBlocksParent = changerBlocks;
		changer.m_targetBlockType = BlockControl.blockTypesEnum.BLOCK_TYPE_CONCRETE;
		GameObject triggerBlock = Block("TriggerBlock", level12, 0, 1.5f);
		Controller(level12, "TypeChangerController", Trigger.TRIGGER_BLOCKS_DESTROYED, 0, 2, null, new[] { triggerBlock }, changer.gameObject);

		// Level 17: the switch turns on the emergency lights, the conveyor belt and the bouncy wall for 3 s;
		// a second after the launch the fan pushes and the magnet pulls the blocks for 2 s.
		Transform level17 = layouts[17].transform;
		GameObject lights = Make("EmergencyLights", level17, 0, 2, 0);
		lights.AddComponent<EmergencyLightsScript>();
		for (int i = 1; i <= 2; i++)
		{
			GameObject light = Make("EmergencyLight" + i, lights.transform, i * 8 - 12, 0, 10);
			light.AddComponent<Light>();
			light.AddComponent<EmergencyLightScript>().m_rotationSpeed = 5;
		}
		GameObject belt = Make("ConveyorBelt", level17, 0, 0, -3);
		ConveyorBeliScript beltScript = belt.AddComponent<ConveyorBeliScript>();
		beltScript.m_enabled = false;
		beltScript.m_length = 8;
		beltScript.m_moveSpeed = 0.05f;
		Box("BeltSegment", belt.transform, 0, 0, 2, 1, "conveyorBelt").AddComponent<ConveyorBeliSegmentScript>();
		Make("BeltEnd1", belt.transform);
		Make("BeltEnd2", belt.transform);
		GameObject bouncyWall = Box("BouncyWall", level17, -5, 2, 0.5f, 3, "bouncyWall");
		bouncyWall.collider.enabled = false;
		bouncyWall.AddComponent<AudioSource>();
		bouncyWall.AddComponent<BouncyWallScript>();
		GameObject switchObject = Box("Switch", level17, 5, 2, 1, 1, "switch");
		Controller(level17, "SwitchController", Trigger.TRIGGER_SWITCH, 0, 3, switchObject, null, lights, belt, bouncyWall);
		FanScript fan = Make("Fan", level17, -4, 0, 8).AddComponent<FanScript>();
		fan.m_fanRadius = 4;
		MagnetScript magnet = Box("Magnet", level17, 4, 8, 0.5f, 0.5f, "Untagged").AddComponent<MagnetScript>();
		magnet.m_magnetRadius = 4;
		magnet.gameObject.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
		Controller(level17, "FanMagnetController", Trigger.TRIGGER_TIME, 1, 2, null, null, fan.gameObject, magnet.gameObject);

		// Level 23: a second after the launch the giant piston shakes the floor, gravity doubles and the
		// piston moves out and back; the moving obstacle runs for 2 s.
		Transform level23 = layouts[23].transform;
		GameObject pistonGroup = Make("GiantPistonGroup", level23, 0, 0, 9);
		Box("GiantPiston", pistonGroup.transform, 0, 0, 3, 1, "Untagged").AddComponent<GiantPistonScript>().m_earthquakeForce = 2000;
		Make("PistonSupport", pistonGroup.transform);
		GravityChangerScript gravity = Make("GravityChanger", level23).AddComponent<GravityChangerScript>();
		gravity.m_playLeftSound = true;
		MoveFromToFrom piston = Box("Piston", level23, 6, 0, 1, 2, "Untagged").AddComponent<MoveFromToFrom>();
		piston.m_toTranslation = new Vector3(-2, 0, 0);
		piston.m_phase1Duration = piston.m_phase2Duration = 0.5f;
		Controller(level23, "EarthquakeController", Trigger.TRIGGER_TIME, 1, 0, null, null, pistonGroup.transform.GetChild(0).gameObject, gravity.gameObject, piston.gameObject);
		MovingObstacleScript obstacle = Box("MovingObstacle", level23, 0, 3, 2, 0.5f, "obstacle").AddComponent<MovingObstacleScript>();
		obstacle.m_enabled = false;
		obstacle.m_lowBorder = -5;
		obstacle.m_highBorder = 5;
		obstacle.m_moveSpeed = 0.05f;
		Controller(level23, "MovingObstacleController", Trigger.TRIGGER_TIME, 1, 2, null, null, obstacle.gameObject);

		// Level 31: a second after the launch the pad, its seal gap and the bottom bound move up by 1 (the
		// seal gap closes for 3 s), and a mirrored clone of the pad guards the top for 3 s.
		Transform level31 = layouts[31].transform;
		GameObject sealGap = null;
		foreach (Transform child in level31)
			if (child.CompareTag("SealGapObject")) sealGap = child.gameObject;
		if (sealGap == null) sealGap = Box("SealGap", level31, 0, -10, 14, 0.5f, "SealGapObject");
		PadTranslationScript translation = Make("PadTranslation", level31).AddComponent<PadTranslationScript>();
		translation.m_translationVector = new Vector3(0, 0, 1);
		translation.m_sealGapObject = sealGap;
		translation.m_bottomBBObject = p_level.m_bottomBound;
		translation.m_padMovementZone = p_gameplay.m_padObject.GetComponent<PadControl>().m_padMovementZone;
		PadClonerScript cloner = Make("PadCloner", level31).AddComponent<PadClonerScript>();
		cloner.m_enabled = false;
		cloner.m_positionShift = new Vector3(0, 0, 17);
		Controller(level31, "PadController", Trigger.TRIGGER_TIME, 1, 3, null, null, translation.gameObject, cloner.gameObject);

		// Level 38: a ball crossing the zone blows up a side wall element and opens the teleport, whose
		// entry sends the ball out at one of its exits.
		Transform level38 = layouts[38].transform;
		GameObject zone = Box("TriggerZone", level38, 0, 0, 13, 1, "Untagged");
		zone.collider.isTrigger = true;
		GameObject sideWall = Box("SideWallElement", level38, -6.5f, 6, 0.5f, 3, "border");
		sideWall.AddComponent<SideWallExplodingElement>().m_explosionParticle = Make("SideWallExplosion", sideWall.transform);
		sideWall.transform.GetChild(0).gameObject.AddComponent<ParticleSystem>().gameObject.SetActive(false);
		GameObject teleport = Make("Teleport", level38, 0, 0, 4);
		teleport.AddComponent<TeleportScript>().m_enabled = false;
		Box("TeleportIN", teleport.transform, -4, 0, 1, 1, "Untagged").collider.isTrigger = true;
		Box("TeleportOUT1", teleport.transform, 4, 2, 1, 1, "Untagged").collider.isTrigger = true;
		Box("TeleportOUT2", teleport.transform, 4, -2, 1, 1, "Untagged").collider.isTrigger = true;
		Controller(level38, "ZoneController", Trigger.TRIGGER_ZONE, 0, 0, zone, null, sideWall, teleport);

		// Level 44: the obstacles that run by themselves or on contact.
		Transform level44 = layouts[44].transform;
		GameObject floorBlock = Box("FloorBlock", level44, 5, 0, 1, 1, "Untagged");
		floorBlock.collider.isTrigger = true;
		Still(floorBlock);
		FloorBlockObstacleScript rising = floorBlock.AddComponent<FloorBlockObstacleScript>();
		rising.m_moveHeight = 2;
		rising.m_moveDuration = 0.5f;
		rising.m_moveDelayBeforeMovingBack = 1;
		GameObject blockTeleporter = Make("BlockTeleporter", level44, 0, 0, -2);
		blockTeleporter.AddComponent<TeleportBlocksScript>();
		Box("BlockTeleporterA", blockTeleporter.transform, -4, 0, 1, 1, "Untagged").collider.isTrigger = true;
		Box("BlockTeleporterB", blockTeleporter.transform, 4, 0, 1, 1, "Untagged").collider.isTrigger = true;
		GameObject rotating = Box("RotatingObstacle", level44, -2, 0, 2, 0.5f, "obstacle");
		Still(rotating);
		rotating.AddComponent<RotateObject>().speed = 2;
		Still(Box("JointBlock", level44, -5, -4, 1, 1, "Untagged")).gameObject.AddComponent<JointOnCollisionScript>();
		Still(Box("WallPasser", level44, 5, -4, 1, 1, "Untagged")).gameObject.AddComponent<IgnoreWallCollisionScript>();
		Box("FloorBelt", level44, 0, -6, 2, 1, "conveyorBelt").AddComponent<MoveOnGamefloorBelt>();
		GameObject movable = Box("MovableBlock", level44, 0, 0, 1, 1, "obstacle");
		Still(movable).constraints = RigidbodyConstraints.FreezePositionY;
		movable.AddComponent<MovableObjectSoundUpdater>();
		GameObject glow = Make("MovableBlockGlow", movable.transform);
		glow.AddComponent<Renderer>().material.color = new Color(1, 1, 1, 0);
		glow.AddComponent<MovableObjectFlashScript>();

		// Every object of every layout carries an ID, numbered on after the blocks' own.
		foreach (GameObject layout in layouts)
		{
			List<Transform> all = new List<Transform> { layout.transform };
			for (int i = 0; i < all.Count; i++)
				foreach (Transform child in all[i]) all.Add(child);
			int id = 0;
			foreach (Transform t in all)
				if (t.GetComponent<ID>() != null) id = System.Math.Max(id, t.GetComponent<ID>().m_ID);
			foreach (Transform t in all)
				if (t.GetComponent<ID>() == null) t.gameObject.AddComponent<ID>().m_ID = ++id;
		}
	}

	/// <summary>A controller that fires its action objects on its trigger, after its delay, for its duration.</summary>
	static void Controller(Transform p_layout, string p_name, Trigger p_trigger, float p_delay, float p_duration, GameObject p_triggerObject, GameObject[] p_blocks, params GameObject[] p_actions)
	{
		ScriptedActionController controller = Make(p_name, p_layout).AddComponent<ScriptedActionController>();
		controller.m_trigger = p_trigger;
		controller.m_delay = p_delay;
		controller.m_duration = p_duration;
		controller.m_triggerObject = p_triggerObject;
		controller.m_blocks = p_blocks;
		controller.m_actionObjects = p_actions;
	}

	/// <summary>A rigidbody that stays where it is put unless something moves it.</summary>
	static Rigidbody Still(GameObject p_object)
	{
		Rigidbody body = p_object.AddComponent<Rigidbody>();
		body.useGravity = false;
		return body;
	}
}
