// Replacement for the standard-asset image effects on the camera: only their on/off state exists here.
using UnityEngine;

public class FastBloom : MonoBehaviour { }

public class ScreenOverlay : MonoBehaviour { }

public class Blur : MonoBehaviour { }
