/*
 * Attaches one public integer to a GameObject for other components to use.
 */
using UnityEngine;


public class IntContainer : MonoBehaviour {

	public int p_value;
	
}
