/*
 * Moves the object by m_toTranslation in local space and then back to the local position recorded
 * at Start, as two iTween moves queued in InitAction. The second move is delayed by phase 1's
 * duration. Update clears m_isInAction once the summed duration has passed, and InitAction ignores
 * calls until then, so a move cannot restart partway.
 */
using UnityEngine;
using System.Collections;

public class MoveFromToFrom : DefaultAction {
	
	public UnityEngine.Vector3 m_toTranslation;
	
	public float m_phase1Duration = 1.0f;
	
	public float m_phase2Duration = 1.0f;
	
	public iTween.EaseType m_easeTypePhase1;
	
	public iTween.EaseType m_easeTypePhase2;
	
	private Vector3 m_initialPosition;
	
	private bool m_isInAction = false;
	
	private float m_actionStartTime;
	
	private float m_actionDuration;

	// Use this for initialization
	void Start () {
		m_initialPosition = transform.localPosition;
		m_isInAction=false;
		m_actionStartTime = Time.time;
		// This is computed once here, so later changes to either phase duration don't change the
		// lockout time.
		m_actionDuration = m_phase1Duration+m_phase2Duration;
	}

	// Update is called once per frame
	void Update ()
	{
		if(m_isInAction)
		{
			if(Time.time-m_actionStartTime>= m_actionDuration)
			{
				m_isInAction=false;
			}
		}
	}
	
	public override void InitAction ()
	{
		if(m_isInAction)
		{
			return;
		}
		GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayPistonMoveSound();
		m_isInAction=true;
		m_actionStartTime = Time.time;
		Hashtable phase1Hashtable = new Hashtable();
		// The target is the current position plus the offset. Since calls are refused mid-action,
		// this is normally the position from Start.
		phase1Hashtable.Add("position",transform.localPosition+m_toTranslation);
		phase1Hashtable.Add("time",m_phase1Duration);
		phase1Hashtable.Add("isLocal",true);
		phase1Hashtable.Add("easetype",m_easeTypePhase1);
		
		iTween.MoveTo(gameObject,phase1Hashtable);
		
		Hashtable phase2Hashtable = new Hashtable();
		phase2Hashtable.Add("position",m_initialPosition);
		phase2Hashtable.Add("time",m_phase2Duration);
		phase2Hashtable.Add("delay",m_phase1Duration);
		phase2Hashtable.Add("isLocal",true);
		phase2Hashtable.Add("easetype",m_easeTypePhase2);
		
		iTween.MoveTo(gameObject,phase2Hashtable);
	}
}
