// Plain stand-in for the Play Games sign-in service plugin: every call is printed with its arguments and
// nobody is ever signed in, so nothing is shown, submitted or unlocked.
using UnityEngine;

public static class PlayGameServices
{
	static void Call(string p_call) { Engine.Log("PlayGameServices." + p_call); }

	public static void attemptSilentAuthentication() { Call("attemptSilentAuthentication()"); }
	public static void authenticate() { Call("authenticate()"); }
	public static void showAchievements() { Call("showAchievements()"); }
	public static void showLeaderboard(string p_leaderboardId, GPGLeaderboardTimeScope p_timeScope) { Call("showLeaderboard(" + p_leaderboardId + ", " + p_timeScope + ")"); }
	public static void submitScore(string p_leaderboardId, long p_score) { Call("submitScore(" + p_leaderboardId + ", " + p_score + ")"); }
	public static void unlockAchievement(string p_achievementId, bool p_showsCompletionNotification) { Call("unlockAchievement(" + p_achievementId + ", " + p_showsCompletionNotification + ")"); }
	public static void incrementAchievement(string p_achievementId, int p_numSteps) { Call("incrementAchievement(" + p_achievementId + ", " + p_numSteps + ")"); }
}

namespace P31RestKit
{
	// The plugin's namespace; the game imports it and uses nothing from it.
	static class Namespace { }
}
