/*
 * Keeps a set of blocks hidden and frozen inside a dropper, carries them along as the dropper
 * moves, and releases them one at a time at a fixed interval with an upward impulse. Start gathers
 * the blocks, swaps each for the level-layout object with the same ID, then hides and freezes
 * them; Update follows movement and performs drops; FixedUpdate reports the dropper's own speed to
 * a sound. InitAction and FinishAction toggle m_enabled, which gates Update.
 */
using UnityEngine;

public class BlocksDropperScript : DefaultAction {
	public bool m_enabled = true;
	
	public float m_spawningDelay = 3.0f;
	
	/// <summary>
	/// Set in Start and at each drop, so the first block falls m_spawningDelay seconds after Start;
	/// time spent disabled still counts toward the next drop.
	/// </summary>
	private float m_lastSpawnTime;
	
	public GameObject[] m_blocksAttached;
	public GameObject m_blocksAttachedParent;
	/// <summary>
	/// Entry i becomes true when block i is released; released blocks no longer follow the dropper.
	/// </summary>
	private bool[] m_alreadyDropped;
	public bool m_randomizeStartPositionSlightly;
	public bool m_randomizeStartRotationSlightly;
	
	public float	m_kickOutForce;
	
	public GameObject m_blockDropperExit;

	private Vector3 m_startingPosition;

	private static GameObject s_currentLevelLayout = null;

	void Start () {
		m_lastSpawnTime = Time.time;
		
		// Children of the parent replace any assigned array, in hierarchy order; the first pass
		// only counts them to size the array.
		if(m_blocksAttachedParent != null){
			int p_parentChildCount = 0;
			foreach(Transform child in m_blocksAttachedParent.transform){
				p_parentChildCount++;	
			}
			m_blocksAttached = new GameObject[p_parentChildCount];
			p_parentChildCount = 0;
			foreach(Transform child in m_blocksAttachedParent.transform){
				m_blocksAttached[p_parentChildCount] = child.gameObject;
				p_parentChildCount++;
			}
		}
		
		m_currentMovementSpeed = 0;
		// Negative, so it never equals a computed speed and the first FixedUpdate always reports
		// to the sound manager.
		m_previousMovementSpeed = -999;
		m_previousPosition = transform.position;
		
		m_alreadyDropped = new bool[m_blocksAttached.Length];
		
		
		if(s_currentLevelLayout == null)
			s_currentLevelLayout = GameObject.Find("CurrentLevelLayout");
		// Checks the rows and eleven levels of children beneath them; anything deeper is never
		// matched.
		foreach(Transform child_mapRow in s_currentLevelLayout.transform){
			ReplaceConectedObjects(child_mapRow.gameObject);
    		foreach(Transform child_block in child_mapRow) {
        		ReplaceConectedObjects(child_block.gameObject);
				foreach(Transform child_first in child_block) {
        			ReplaceConectedObjects(child_first.gameObject);
					foreach(Transform child_second in child_first) {
        				ReplaceConectedObjects(child_second.gameObject);
						foreach(Transform child_third in child_second) {
        					ReplaceConectedObjects(child_third.gameObject);
							foreach(Transform child_fourth in child_third) {
        						ReplaceConectedObjects(child_fourth.gameObject);
								foreach(Transform child_fifth in child_fourth) {
        							ReplaceConectedObjects(child_fifth.gameObject);
									foreach(Transform child_sixth in child_fifth) {
        								ReplaceConectedObjects(child_sixth.gameObject);
										foreach(Transform child_seventh in child_sixth) {
        									ReplaceConectedObjects(child_seventh.gameObject);
											foreach(Transform child_eighth in child_seventh) {
        										ReplaceConectedObjects(child_eighth.gameObject);
												foreach(Transform child_ninth in child_eighth) {
        											ReplaceConectedObjects(child_ninth.gameObject);
													foreach(Transform child_tenth in child_ninth) {
        												ReplaceConectedObjects(child_tenth.gameObject);
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		
		for(int p_ii = 0; p_ii < m_alreadyDropped.Length; p_ii++){
			m_alreadyDropped[p_ii] = false;
		}
		
		for(int p_i = 0; p_i < m_blocksAttached.Length; p_i++){
			if(m_randomizeStartPositionSlightly){
				// Random local offset per axis between -mass/4 and mass/3.5, divided by 100: a
				// mass of 1 gives about -0.0025 to 0.0029.
				m_blocksAttached[p_i].transform.Translate(
					(Random.Range(-m_blocksAttached[p_i].rigidbody.mass/4, m_blocksAttached[p_i].rigidbody.mass/3.5f))/100,
					(Random.Range(-m_blocksAttached[p_i].rigidbody.mass/4, m_blocksAttached[p_i].rigidbody.mass/3.5f))/100,
					(Random.Range(-m_blocksAttached[p_i].rigidbody.mass/4, m_blocksAttached[p_i].rigidbody.mass/3.5f))/100
				);
			}
			
			m_blocksAttached[p_i].rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			m_blocksAttached[p_i].SetActive(false);
		}
		
		m_startingPosition = transform.position;
	}
	
	/// <summary>
	/// Every entry whose ID component has p_go's m_ID is replaced by p_go; with shared IDs the last
	/// object visited in Start wins.
	/// </summary>
	private void ReplaceConectedObjects(GameObject p_go){
		for(int p_ii = 0; p_ii< m_blocksAttached.Length; p_ii++){
			if(p_go.GetComponent<ID>().m_ID == m_blocksAttached[p_ii].GetComponent<ID>().m_ID){
				m_blocksAttached[p_ii] = p_go;
			}
		}
	}
	
	void Update () {
		if(m_enabled){
            //if this block is moved while it is inactive
			if(m_startingPosition != transform.position){
				// The frame's displacement is applied in world space to each undropped block,
				// keeping it in place relative to the dropper.
				Vector3 p_translation = transform.position - m_startingPosition;
				
				m_startingPosition = transform.position;
				
				if(m_blocksAttached.Length > 0){
					for(int p_i = 0; p_i < m_blocksAttached.Length; p_i++){
						if(!m_alreadyDropped[p_i]){
							m_blocksAttached[p_i].transform.Translate(p_translation, Space.World);
						}
					}
				}
			}
			
			if(m_blocksAttached.Length > 0){
				// Only the first undropped block can pass the timer check, and the break stops
				// after it, so at most one block drops per frame and the interval restarts there.
				for(int p_i = 0; p_i < m_blocksAttached.Length; p_i++){
					if(!m_alreadyDropped[p_i]){
						if(Time.time - m_lastSpawnTime >= m_spawningDelay){
							//update the spawn time
							m_lastSpawnTime = Time.time;
							
							//make the block active
							m_blocksAttached[p_i].SetActive(true);
							
							//Add the physics constraints
							m_blocksAttached[p_i].rigidbody.constraints = RigidbodyConstraints.None;
							m_blocksAttached[p_i].GetComponent<BlockControl>().m_isInGameplay = true;
							GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayDropperDropSound(m_blocksAttached[p_i].transform.position);
							
							if(m_randomizeStartPositionSlightly){
								// Sideways impulse is within plus or minus 1.2 times mass; the
								// vertical one is m_kickOutForce, as in the other branch.
								m_blocksAttached[p_i].rigidbody.AddForce(
									(Random.Range(-m_blocksAttached[p_i].rigidbody.mass*1.2f, m_blocksAttached[p_i].rigidbody.mass*1.2f)),
									(m_kickOutForce),
									(Random.Range(-m_blocksAttached[p_i].rigidbody.mass*1.2f, m_blocksAttached[p_i].rigidbody.mass*1.2f)),
									ForceMode.Impulse
								);
							}
							else
								m_blocksAttached[p_i].rigidbody.AddForce(0.0f, m_kickOutForce, 0.0f, ForceMode.Impulse);
							
							
							//do random initial rotation
							if(m_randomizeStartRotationSlightly)
								m_blocksAttached[p_i].rigidbody.AddTorque(
								Random.Range(0, 100),
								Random.Range(0, 100),
								Random.Range(0, 100),
								ForceMode.VelocityChange
								);
							
							
							// The torque above uses the integer Random.Range, so each axis gets a
							// whole-number velocity change from 0 to 99.
							m_alreadyDropped[p_i] = true;
							
							
							// Short intervals punch 0.25 for three quarters of the interval, e.g.
							// 0.5 s gives 0.375 s; longer ones punch 0.5 for 0.75 s.
							if(m_spawningDelay <= 0.75f)
								iTween.PunchPosition(m_blockDropperExit, new Vector3(0, 0.25f, 0), m_spawningDelay * 0.75f);
							else
								iTween.PunchPosition(m_blockDropperExit, new Vector3(0, 0.5f, 0), 0.75f);
							
							break;
						}
					}
				}
			}
		}
	}
	
	private float m_previousMovementSpeed;
	private float m_currentMovementSpeed;
	private Vector3 m_previousPosition;
	
	/// <summary>
	/// Runs every physics step, whether or not m_enabled is set.
	/// </summary>
	void FixedUpdate(){
		UpdateMovementSound();
	}
	
	private void UpdateMovementSound () {
		// Distance since the last physics step times 6, capped at 1: moving 0.1 gives 0.6, moving
		// 0.2 gives 1.2, capped to 1. Only changed values are sent.
		m_currentMovementSpeed = Vector3.Distance(m_previousPosition, transform.position);
		m_currentMovementSpeed *= 6;
		
		if(m_currentMovementSpeed > 1.0f)
			m_currentMovementSpeed = 1.0f;
		
		if(m_currentMovementSpeed != m_previousMovementSpeed)
			GameplayManagerScript.mInstance.gameObject.GetComponent<SoundsManager>().UpdateWallMoveSound(m_currentMovementSpeed);
		
		m_previousMovementSpeed = m_currentMovementSpeed;
		m_currentMovementSpeed = 0;
		m_previousPosition = transform.position;
	}
	
	public override void InitAction(){
		m_enabled = true;
	}
	public override void FinishAction(){
		m_enabled = false;
	}
}
