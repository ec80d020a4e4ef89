using UnityEngine;

/// <summary>
/// A stable id given in the scene, the same in an object and in its copies, so references to a layout's
/// objects can be found again in the copy being played.
/// </summary>
public class ID : MonoBehaviour
{
	public int m_ID;
}
