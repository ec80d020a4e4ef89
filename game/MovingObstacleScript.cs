/*
 * Slides the object along its local X or Z axis by m_moveSpeed each physics step. Once it passes a
 * border, it jumps to the opposite end, so it loops in one direction. The borders are offsets from
 * the start position. Checks read world X or Z while moves use local axes, so the loop assumes
 * those axes line up. InitAction and FinishAction resume and pause the motion.
 */
using UnityEngine;


public class MovingObstacleScript : DefaultAction {

	public enum axiesEnum
	{
		X,
		Z
	};
	
	public enum dirEnum
	{
		forward,
		reverse
	}
	
	public MovingObstacleScript.dirEnum m_direction;
	
	public MovingObstacleScript.axiesEnum m_axis;
	
	public float m_lowBorder  =-15;
	
	public float m_highBorder = 15;
	
	public float m_moveSpeed = 0.1f;

	private float m_moveLength;
	
	private float m_colliderSizeX;
	private float m_colliderSizeZ;
	
	private Vector3 m_initialPosition;

	public bool m_enabled = true;

	// Use this for initialization
	void Start () 
	{
		m_initialPosition = transform.position;

		// This is the span between the borders; -15 and 15 give 30.
		m_moveLength = m_highBorder-m_lowBorder;
		m_colliderSizeX = gameObject.collider.bounds.size.x;
		m_colliderSizeZ = gameObject.collider.bounds.size.z;
	}

	void FixedUpdate () 
	{
		if(!m_enabled)
		{
			return;
		}
		if(m_axis == axiesEnum.X)
		{
			if(m_direction == dirEnum.forward)
			{
				// The object wraps once its centre passes the high border by half its width,
				// meaning it has fully left the range. Example: start x 0 and width 2 wrap at x
				// 16, then jump back 32 to x -16.
				if(transform.position.x>=m_initialPosition.x+m_highBorder+m_colliderSizeX/2.0f)
				{
					transform.Translate(-(m_moveLength+m_colliderSizeX),0,0,Space.Self);
				}
				else
				{
					transform.Translate(m_moveSpeed,0,0,Space.Self);
				}
			}
			else
			{
				// This mirrors the forward case: past the low border minus half the width, it
				// jumps forward by span plus width.
				if(transform.position.x<=m_initialPosition.x+m_lowBorder-m_colliderSizeX/2.0f)
				{
					transform.Translate((m_moveLength+m_colliderSizeX),0,0,Space.Self);
				}
				else
				{
					transform.Translate(-m_moveSpeed,0,0,Space.Self);
				}
			}
		}
		else
		{
			if(m_direction == dirEnum.forward)
			{
				if(transform.position.z>=m_initialPosition.z+m_highBorder+m_colliderSizeZ/2.0f)
				{
					transform.Translate(0,0,-(m_moveLength+m_colliderSizeZ),Space.Self);
				}
				else
				{
					transform.Translate(0,0,m_moveSpeed,Space.Self);
				}
			}
			else
			{
				if(transform.position.z<=m_initialPosition.z+m_lowBorder-m_colliderSizeZ/2.0f)
				{
					transform.Translate(0,0,(m_moveLength+m_colliderSizeZ),Space.Self);
				}
				else
				{
					transform.Translate(0,0,-m_moveSpeed,Space.Self);
				}
			}
		}
	}
	
	public override void InitAction ()
	{
		m_enabled = true;
	}

	public override void FinishAction ()
	{
		m_enabled = false;
	}

}
