/*
 * Builds a belt of copies of a template segment along one axis and scrolls them each physics step,
 * wrapping any that pass one end back by the belt length. Start chooses the axis from the
 * rotation, sorts children into the template and two end pieces, offsets the centre for the anchor
 * and calls CreateAllSegments; FixedUpdate then moves every child except the ends. InitAction and
 * FinishAction toggle the movement.
 */
using UnityEngine;

public class ConveyorBeliScript : DefaultAction {
	public bool m_enabled = true;
	public enum dirEnum{
		forward,
		reverse
	}
	public dirEnum m_direction;
	public enum axiesEnum{
		X,
		Z
	}
	private axiesEnum m_axis;
	public enum anchorEnum{
		Center,
		Left,
		Right
	}
	public anchorEnum m_anchor;
	
	public float m_moveSpeed = 0.025f;
	public float m_length = 30;
	
	private Vector3 m_initialPosition;
	
	private GameObject m_segment;
	private GameObject m_end1;
	private GameObject m_end2;
	
	private bool m_inY;
	
	void Start () {	
		Quaternion p_rot = transform.rotation;
		
		// Any rotation with a nonzero quaternion y component selects the Z axis; otherwise X.
		if(p_rot.y != 0){
			m_axis = axiesEnum.Z;
		}
		else{
			m_axis = axiesEnum.X;
		}
		
		// A child whose name contains "Segment" becomes the template; the first other child is
		// m_end1 and any later one m_end2.
		foreach(Transform child in gameObject.transform){
			if(child.gameObject.name.Contains("Segment")){
				m_segment = child.gameObject;
			}
			else{
				if(m_end1 == null){
					m_end1 = child.gameObject;
				}
				else{
					m_end2 = child.gameObject;
				}
			}
		}
		
		m_initialPosition = transform.position;
		
		// The anchor shifts only the x of the belt centre, for either axis: a Left anchor with
		// length 30 moves it 15 in positive x.
		if(m_anchor == anchorEnum.Left)
			m_initialPosition.x += m_length/2;
		else if(m_anchor == anchorEnum.Right)
			m_initialPosition.x -= m_length/2;
		
		CreateAllSegments();
	}
	
	void FixedUpdate () {
		if(m_enabled == false)
			return;
		foreach(Transform child in gameObject.transform){
			if(child.gameObject != m_end1 && child.gameObject != m_end2){
				if(m_axis == axiesEnum.X){
					if(m_direction == dirEnum.forward){
						if(child.position.x >= m_initialPosition.x + m_length/2){
							// Segments advance m_moveSpeed per physics step with no time scaling;
							// reaching the edge jumps a segment back m_length along its local x
							// instead.
							child.Translate(-m_length, 0,0, Space.Self);
						}
						else{
							child.Translate(m_moveSpeed, 0, 0, Space.Self);
						}
					}
					else{
						if(child.position.x <= m_initialPosition.x - m_length/2){
							child.Translate(m_length, 0,0, Space.Self);
						}
						else{
							child.Translate(-m_moveSpeed, 0, 0, Space.Self);
						}
					}
				}
				else{
					if(m_direction == dirEnum.forward){
						if(child.position.z <= m_initialPosition.z - m_length/2){
							child.Translate(-m_length, 0,0, Space.Self);
						}
						else{
							child.Translate(m_moveSpeed, 0, 0, Space.Self);
						}
					}
					else{
						if(child.position.z >= m_initialPosition.z + m_length/2){
							child.Translate(m_length, 0,0, Space.Self);
						}
						else{
							child.Translate(-m_moveSpeed, 0, 0, Space.Self);
						}
					}
				}
			}
		}
	}
	
	private void CreateAllSegments(){
		if(m_axis == axiesEnum.X){
			float m_segmentOffset = m_segment.collider.bounds.size.x;
			
			// Copies are placed from -length/2 to +length/2 in steps of the template's collider
			// width: length 30 and width 2 give offsets -15, -13, ..., 15, so 16 copies.
			for(float m_segWidthOffset = -m_length/2; m_segWidthOffset <= m_length/2;m_segWidthOffset+= m_segmentOffset){
				GameObject m_newSeg = Instantiate(m_segment, new Vector3(m_segment.transform.position.x + m_segWidthOffset,m_segment.transform.position.y,m_segment.transform.position.z), m_segment.transform.rotation) as GameObject;
				m_newSeg.transform.parent = transform;
			}
			
			if(m_anchor == anchorEnum.Left){
				m_end1.transform.Translate(0,0,0);
				// The ends move along their own local x: Left keeps end1 and puts end2 a length
				// away, Right puts end1 a length back, Center splits it either way.
				m_end2.transform.Translate(m_length,0,0);
			}
			else if(m_anchor == anchorEnum.Right){
				m_end1.transform.Translate(-m_length,0,0);
				m_end2.transform.Translate(0,0,0);
			}
			else{
				m_end1.transform.Translate(-m_length/2,0,0);
				m_end2.transform.Translate(m_length/2,0,0);
			}
		}
		else{
			float m_segmentOffset = m_segment.collider.bounds.size.z;
			
			for(float m_segWidthOffset = -m_length/2; m_segWidthOffset <= m_length/2;m_segWidthOffset+= m_segmentOffset){
				GameObject m_newSeg = Instantiate(m_segment, new Vector3(m_segment.transform.position.x,m_segment.transform.position.y,m_segment.transform.position.z + m_segWidthOffset), m_segment.transform.rotation) as GameObject;
				m_newSeg.transform.parent = transform;
			}
			
			if(m_anchor == anchorEnum.Left){
				m_end1.transform.Translate(0,0,0);
				m_end2.transform.Translate(m_length,0,0);
			}
			else if(m_anchor == anchorEnum.Right){
				m_end1.transform.Translate(-m_length,0,0);
				m_end2.transform.Translate(0,0,0);
			}
			else{
				m_end1.transform.Translate(-m_length/2,0,0);
				m_end2.transform.Translate(m_length/2,0,0);
			}
		}
		
		// The template is hidden once copied but stays a child.
		m_segment.SetActive(false);
	}
	
	public override void InitAction(){
		m_enabled = true;
	}
	public override void FinishAction(){
		m_enabled = false;
	}
}
