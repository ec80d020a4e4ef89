/*
 * On InitAction, moves objects by m_translationVector in world space, with two flags checked in
 * order; if both are set, the zone-translate flag wins. The default branch moves the pad, seal-gap
 * and bottom objects together. In every branch, a nonzero Z shift is stored in
 * BallControl.s_restartBallZTranslate and switches on the 3-second seal-gap bonus.
 */
using UnityEngine;

public class PadTranslationScript : DefaultAction {

	public Vector3 m_translationVector;
	
	public GameObject m_pad;
	
	public GameObject m_sealGapObject;
	
	public GameObject m_bottomBBObject;

	public GameObject m_padMovementZone;

	public bool m_translatePadMovementZoneOnly = false;

	public bool m_switchPadMovementZoneOnly = false;
	
	// Use this for initialization
	void Start () {
		// Only the pad falls back to the manager's pad object. The other references have no
		// fallback and must be assigned for the branch that uses them.
		if(m_pad == null)
		{
			m_pad = GameplayManagerScript.mInstance.m_padObject;
		}
	}
	
	public override void InitAction ()
	{
		TranslatePad();
	}

	void TranslatePad()
	{
		if(m_translatePadMovementZoneOnly)
		{
			m_padMovementZone.transform.Translate(m_translationVector,Space.World);
			if(m_translationVector.z!=0)
			{
				BallControl.s_restartBallZTranslate=m_translationVector.z;
				GameplayManagerScript.mInstance.gameObject.GetComponent<BonusControl>().SetBonusActive(BonusControl.BONUS_TYPE_SEAL_GAP_3SEC,true);
			}
		}
		else if(m_switchPadMovementZoneOnly)
		{
			// This branch moves nothing and only records the Z shift and turns on the bonus.
			if(m_translationVector.z!=0)
			{
				BallControl.s_restartBallZTranslate=m_translationVector.z;
				GameplayManagerScript.mInstance.gameObject.GetComponent<BonusControl>().SetBonusActive(BonusControl.BONUS_TYPE_SEAL_GAP_3SEC,true);
			}
		}
		else
		{
			// All three objects shift by the same vector, so they keep their positions relative to
			// one another.
			m_pad.transform.Translate(m_translationVector,Space.World);
			m_sealGapObject.transform.Translate(m_translationVector,Space.World);
			m_bottomBBObject.transform.Translate(m_translationVector,Space.World);
			if(m_translationVector.z!=0)
			{
				BallControl.s_restartBallZTranslate=m_translationVector.z;
				GameplayManagerScript.mInstance.gameObject.GetComponent<BonusControl>().SetBonusActive(BonusControl.BONUS_TYPE_SEAL_GAP_3SEC,true);
			}
		}
	}
}
