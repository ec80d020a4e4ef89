// The gameplay scene's bonus part: the pickup templates BonusControl clones, the seal-gap object in each level
// layout, the bonus icons' names, each level's bonus table and the HUD's magnet button.
using System;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The types that have a pickup object, in the order the levels bring them in.</summary>
	static readonly int[] s_levelBonusOrder =
	{
		BonusControl.BONUS_TYPE_MULTI_BALL2, BonusControl.BONUS_TYPE_WIDE_PAD, BonusControl.BONUS_TYPE_BIG_BALL,
		BonusControl.BONUS_TYPE_SMALL_PAD, BonusControl.BONUS_TYPE_SEAL_GAP, BonusControl.BONUS_TYPE_MULTI_BALL3,
		BonusControl.BONUS_TYPE_SMALL_BALL, BonusControl.BONUS_TYPE_STICKY_PAD, BonusControl.BONUS_TYPE_EXPLODING_BALL,
		BonusControl.BONUS_TYPE_FAST_BALL, BonusControl.BONUS_TYPE_DRUNK_BALL, BonusControl.BONUS_TYPE_INSTANT_CHARGE,
		BonusControl.BONUS_TYPE_MULTI_BALL_MINI, BonusControl.BONUS_TYPE_ELECTRIC_BALL,
	};

	static partial void AddBonuses(GameplayManagerScript p_gameplay, BonusControl p_bonus, PadUIControl p_touch)
	{
		// The pickups: triggers that fall toward the pad; each shows its kind (the unknown one a question mark).
		foreach (FieldInfo f in typeof(BonusControl).GetFields())
			if (f.Name.StartsWith("m_pickableBonusItem_"))
			{
				GameObject pickup = (GameObject)f.GetValue(p_bonus);
				pickup.tag = "bonusPickable";
				pickup.AddComponent<BoxCollider>().isTrigger = true;
				pickup.AddComponent<BonusPickableControl>();
				pickup.AddComponent<tk2dTextMesh>().text = f.Name.EndsWith("unknown") ? "?" : f.Name.Substring(20);
			}

		// The bonus icons are named after their types, so the HUD shows which bonus runs.
		HUDConrolScript hud = p_gameplay.mHUDControl.GetComponent<HUDConrolScript>();
		foreach (FieldInfo f in typeof(BonusControl).GetFields(BindingFlags.Public | BindingFlags.Static))
			if (f.Name.StartsWith("BONUS_TYPE_"))
				hud.m_bonusIcons[(int)f.GetValue(null)].AddComponent<tk2dTextMesh>().text = f.Name.Substring(11).ToLowerInvariant().Replace('_', ' ');

		// Each level's layout: a seal-gap wall between the pad and the bottom bound (hidden until the bonus),
		// and the level's bonus table: two types on level 1, one more every third level.
		LevelControl level = p_gameplay.GetComponent<LevelControl>();
		level.m_bonusProbabilities = new int[level.m_levelLayouts.Length][];
		for (int i = 0; i < level.m_levelLayouts.Length; i++)
		{
			GameObject seal = Box("SealGap", level.m_levelLayouts[i].transform, 0, -10, 13, 0.5f, "SealGapObject");
			seal.AddComponent<ID>();
			seal.SetActive(false);
			level.m_bonusProbabilities[i] = new int[BonusControl.s_numberOfBonuses];
			for (int k = 0; i > 0 && k < Math.Min(s_levelBonusOrder.Length, 2 + i / 3); k++)
				level.m_bonusProbabilities[i][s_levelBonusOrder[k]] = 50;
		}

		// The player's magnet: a HUD button under the bonus icons.
		GameObject magnet = Button("hudMagnetButton", p_gameplay.mHUDControl.transform, 2.4f, -5f);
		Label("text", "Magnet", magnet.transform);
		p_touch.m_buttons.Add(new PadUIControl.UIButton { m_button = magnet, m_target = p_gameplay.mHUDControl, m_message = "MagnetButtonPressed" });
	}
}
