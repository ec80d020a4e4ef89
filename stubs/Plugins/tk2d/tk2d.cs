// Replacement for the 2D Toolkit components the game touches: they hold their state; nothing is drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text { get; set; }
	public Color color = Color.white;
	public int maxChars { get; set; }
}

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color { get; set; }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dCamera : MonoBehaviour
{
	public float ZoomFactor { get; set; }
}

public class tk2dCameraAnchor : MonoBehaviour
{
	public Vector2 AnchorOffsetPixels { get; set; }
}
