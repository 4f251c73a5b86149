// Stands in for the Play Game Services plug-in (PlayGameServices and GPGManager: sign-in, leaderboards, achievements): a local player of this machine, whose scores and achievements are kept in the data folder
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// authenticate signs in the local player (the user's login name) and answers, a frame later, with
/// GPGManager's authenticationSucceededEvent (the player id) or authenticationFailedEvent (the reason).
/// submitScore keeps the best score of each leaderboard, unlockAchievement the achievement; neither
/// answers, and both send nothing while the player is not signed in or the service is unreachable. The
/// boards and achievements live in DATA/gameservices.txt, so they outlast the game's restarts, as the service's do.
/// </summary>
public static class PlayGameServices
{
	// Hook (host or tests): the service unreachable.
	public static bool Offline;

	static readonly string playerId = "player-" + Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes("gameservices:" + Environment.MachineName)), 0, 6).ToLowerInvariant();
	static string folder;
	static bool signedIn;
	static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
	static readonly SortedSet<string> achievements = new SortedSet<string>();

	public static void authenticate()
	{
		Load();
		if (Offline) {
			string reason = "the game service cannot be reached";
			Debug.Log("[GameServices] sign-in failed: " + reason);
			HeadlessEngine.Post(() => GPGManager.authenticationFailed(reason));
			return;
		}
		signedIn = true;
		Debug.Log("[GameServices] " + Environment.UserName + " (" + playerId + ") signed in");
		HeadlessEngine.Post(() => GPGManager.authenticationSucceeded(playerId));
	}

	public static void submitScore(string leaderboardId, long score)
	{
		if (!Reachable("score " + score + " to " + leaderboardId))
			return;
		long best;
		if (!scores.TryGetValue(leaderboardId, out best) || score > best)
			scores[leaderboardId] = score;
		Save();
		Debug.Log("[GameServices] score " + score + " posted to " + leaderboardId + " (best " + scores[leaderboardId] + ")");
	}

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		if (!Reachable("achievement " + achievementId))
			return;
		achievements.Add(achievementId);
		Save();
		Debug.Log("[GameServices] achievement unlocked: " + achievementId);
	}

	// The service's own screens, printed.
	public static void showLeaderboard(string leaderboardId)
	{
		if (!Reachable("leaderboard " + leaderboardId))
			return;
		long best;
		Debug.Log("[GameServices] leaderboard " + leaderboardId + ": " + (scores.TryGetValue(leaderboardId, out best) ? "1. " + Environment.UserName + " " + best : "no scores"));
	}

	public static void showAchievements()
	{
		if (!Reachable("achievements"))
			return;
		Debug.Log("[GameServices] achievements unlocked: " + (achievements.Count == 0 ? "none" : string.Join(", ", achievements)));
	}

	static bool Reachable(string what)
	{
		Load();
		if (Offline || !signedIn) {
			Debug.Log("[GameServices] not sent (" + (Offline ? "service unreachable" : "not signed in") + "): " + what);
			return false;
		}
		return true;
	}

	static string FilePath()
	{
		return Path.Combine(HeadlessEngine.DataFolder, "gameservices.txt");
	}

	// The state of the data folder in use: a new folder is another device with its own player.
	static void Load()
	{
		if (folder == HeadlessEngine.DataFolder)
			return;
		folder = HeadlessEngine.DataFolder;
		signedIn = false;
		scores.Clear();
		achievements.Clear();
		if (!File.Exists(FilePath()))
			return;
		foreach (string line in File.ReadAllLines(FilePath())) {
			string[] words = line.Split(' ');
			if (words.Length == 3 && words[0] == "score")
				scores[words[1]] = long.Parse(words[2]);
			else if (words.Length == 2 && words[0] == "achievement")
				achievements.Add(words[1]);
		}
	}

	static void Save()
	{
		var lines = scores.Select(s => "score " + s.Key + " " + s.Value).Concat(achievements.Select(a => "achievement " + a));
		File.WriteAllLines(FilePath(), lines);
	}
}

/// <summary>The plug-in's answers to authenticate, raised by the stand-in a frame after the call.</summary>
public static class GPGManager
{
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;

	internal static void authenticationSucceeded(string playerId)
	{
		if (authenticationSucceededEvent != null)
			authenticationSucceededEvent(playerId);
	}

	internal static void authenticationFailed(string error)
	{
		if (authenticationFailedEvent != null)
			authenticationFailedEvent(error);
	}
}
