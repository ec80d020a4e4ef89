/*
 * Switches blocks to one target type with a short stagger and can later switch them back.
 * InitAction records each affected block's current type in a table keyed by the block, then
 * schedules one delayed change per block; FinishAction schedules changes back to the recorded
 * types; both go through ChangeBlockTypeAfterDelay, which also plays a sound. In on/off mode a
 * second InitAction first restores.
 */
using UnityEngine;
using System.Collections;

public class BlocksTypeChanger : DefaultAction {
	public bool m_onOffMode;
	public bool m_changeAllBlocks = true;
	
	public BlockControl.blockTypesEnum m_targetBlockType;
	public GameObject m_targetBlock;
	public GameObject m_targetBlocksParent;
	
	private bool m_changed;
	
	/// <summary>
	/// Maps a block GameObject to the type it had before its last change; entries are overwritten
	/// on later changes but never removed.
	/// </summary>
	private Hashtable m_initialBlockTypes;
	
	void Start () {
		m_changed = false;
		m_initialBlockTypes = new Hashtable();
	}
	
	public override void InitAction(){
        if (m_onOffMode && m_changed)
            FinishAction();

		// Each InitAction and FinishAction reverses the shared pool, so a change and the restore
		// that follows walk the blocks in opposite orders.
		LevelControl.s_blocksPool.Reverse();

		int p_count = 0;
		if(m_changeAllBlocks){
			foreach (GameObject p_block in LevelControl.s_blocksPool){
				if(p_block.GetComponent<BlockControl>().GetBlockType() != m_targetBlockType){
					if(m_initialBlockTypes.ContainsKey(p_block)){
						m_initialBlockTypes[p_block] = p_block.GetComponent<BlockControl>().GetBlockType();	
					}
					else{
						m_initialBlockTypes.Add(p_block, p_block.GetComponent<BlockControl>().GetBlockType());
					}
					
					p_count++;
					// Each changed block waits 0.025 s longer than the previous one: the first
					// 0.025 s, the tenth 0.25 s; blocks already of the target type are skipped and
					// add no delay.
					StartCoroutine(ChangeBlockTypeAfterDelay(p_block, m_targetBlockType, 0.025f*p_count));
				}
			}
		}
		else{
			// Without m_changeAllBlocks the parent's direct children take priority; the single
			// m_targetBlock is used only when no parent is set, and changes at once.
			if(m_targetBlocksParent != null)
				foreach(Transform child in m_targetBlocksParent.transform){
					GameObject p_childGO = child.gameObject;
					if(p_childGO.GetComponent<BlockControl>().GetBlockType() != m_targetBlockType){
						
						if(m_initialBlockTypes.ContainsKey(p_childGO)){
							m_initialBlockTypes[p_childGO] = p_childGO.GetComponent<BlockControl>().GetBlockType();	
						}
						else{
							m_initialBlockTypes.Add(p_childGO, p_childGO.GetComponent<BlockControl>().GetBlockType());
						}
						
						p_count++;
						StartCoroutine(ChangeBlockTypeAfterDelay(p_childGO, m_targetBlockType, 0.025f*p_count));
					}
				}
			else if(m_targetBlock != null && m_targetBlock.GetComponent<BlockControl>().GetBlockType() != m_targetBlockType){
				
				if(m_initialBlockTypes.ContainsKey(m_targetBlock)){
					m_initialBlockTypes[m_targetBlock] = m_targetBlock.GetComponent<BlockControl>().GetBlockType();	
				}
				else{
					m_initialBlockTypes.Add(m_targetBlock, m_targetBlock.GetComponent<BlockControl>().GetBlockType());
				}
				
				StartCoroutine(ChangeBlockTypeAfterDelay(m_targetBlock, m_targetBlockType, 0f));
			}
		}
		
		// Set even when no block needed changing.
		m_changed = true;
	}
	
	public override void FinishAction(){
		
		LevelControl.s_blocksPool.Reverse();
		
		int p_count = 0;
		if(m_changeAllBlocks){
			foreach (GameObject p_block in LevelControl.s_blocksPool){
				// Only blocks that InitAction recorded are restored.
				if(m_initialBlockTypes.ContainsKey(p_block) && p_block.GetComponent<BlockControl>().GetBlockType() != (BlockControl.blockTypesEnum)m_initialBlockTypes[p_block]){
					// Blocks already back at their recorded type are skipped and do not add to the
					// stagger.
					p_count++;
					StartCoroutine(ChangeBlockTypeAfterDelay(p_block, (BlockControl.blockTypesEnum)m_initialBlockTypes[p_block], 0.025f*p_count));
				}
			}
		}
		else{
			if(m_targetBlocksParent != null)
				foreach(Transform child in m_targetBlocksParent.transform){
					GameObject p_childGO = child.gameObject;
					if(m_initialBlockTypes.ContainsKey(p_childGO) && p_childGO.GetComponent<BlockControl>().GetBlockType() != (BlockControl.blockTypesEnum)m_initialBlockTypes[p_childGO]){
						p_count++;
						StartCoroutine(ChangeBlockTypeAfterDelay(p_childGO, (BlockControl.blockTypesEnum)m_initialBlockTypes[p_childGO], 0.025f*p_count));
					}
				}
			else if(m_targetBlock != null && m_initialBlockTypes.ContainsKey(m_targetBlock) && m_targetBlock.GetComponent<BlockControl>().GetBlockType() != (BlockControl.blockTypesEnum)m_initialBlockTypes[m_targetBlock]){
				StartCoroutine(ChangeBlockTypeAfterDelay(m_targetBlock, (BlockControl.blockTypesEnum)m_initialBlockTypes[m_targetBlock], 0f));
			}
		}
		
		m_changed = false;
	}
	
	private IEnumerator ChangeBlockTypeAfterDelay (GameObject block, BlockControl.blockTypesEnum p_type, float delay) {
        yield return new WaitForSeconds(delay);
		block.GetComponent<BlockControl>().SetBlockType(p_type);
		
		//play sound
		GameplayManagerScript.mInstance.gameObject.GetComponent<SoundsManager>().PlayBlockChangeSound(block.transform.position);
    }
}
