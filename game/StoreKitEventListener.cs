/*
 * A component holding one private float and no methods.
 */
using UnityEngine;


public class StoreKitEventListener : MonoBehaviour 
{
	private float lastAlertShowTime;
}
