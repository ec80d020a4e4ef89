using UnityEngine;

/// <summary>
/// Game analytics: one event for each call, with the level it happened on. No analytics service is
/// linked in, so the events go to the log.
/// </summary>
public static class AnaliticsScript
{
	public static void StartedLevel(int p_level)
	{
		Debug.Log("analytics: StartedLevel " + p_level);
	}
	
	public static void GameOverOnLevel(int p_level)
	{
		Debug.Log("analytics: GameOverOnLevel " + p_level);
	}
	
	public static void LiveLostOnLevel(int p_level)
	{
		Debug.Log("analytics: LiveLostOnLevel " + p_level);
	}
}
