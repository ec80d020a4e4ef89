using UnityEngine;

/// <summary>
/// Camera set-up shared by the gameplay scene: the camera group's pose for each screen orientation
/// ("Horizontal" is landscape, "Vertical" portrait) and the camera effects that follow the quality
/// setting.
/// </summary>
public static class CameraSetup
{
	public static Vector3 s_globalCameraGroupPosition_rotationHorizontal = new Vector3(0, 0, 0);
	public static Vector3 s_globalCameraGroupRotation_rotationHorizontal = new Vector3(0, 0, 0);
	
	// Portrait screens see less width, so the group is raised and tilted down to keep the field in view.
	public static Vector3 s_globalCameraGroupPosition_rotationVertical = new Vector3(0, 11, -11);
	public static Vector3 s_globalCameraGroupRotation_rotationVertical = new Vector3(11, 0, 0);
	
	/// <summary>
	/// Re-applies the quality-dependent camera set-up when the quality changes in game: bloom is on
	/// only at the highest quality.
	/// </summary>
	public static void InitSettings()
	{
		if (Camera.main != null && Camera.main.gameObject.GetComponent<FastBloom>() != null)
		{
			Camera.main.gameObject.GetComponent<FastBloom>().enabled = (ApplicationInitialSetup.s_qualitySettings == 4);
		}
	}
}
