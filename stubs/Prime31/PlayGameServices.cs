// Stand-in for the Prime31 Play Games plug-in (sign-in, leaderboards, achievements); not the real thing.
// No network: one local player signs in, scores and achievements stay in memory, and the licence
// check always refuses. Events are raised at once, inside the calls.
using System;
using System.Collections.Generic;

public enum GPGLeaderboardTimeScope
{
	AllTime
}

public class GPGPlayerInfo
{
	public string playerId;
	public string name;
}

public class GPGScore
{
	public string leaderboardId;
	public string playerId;
	public string displayName;
	public long value;
	public int rank;
}

public static class GPGManager
{
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;
	public static event Action licenseCheckFailedEvent;
	public static event Action<string> profileImageLoadedAtPathEvent;
	public static event Action userSignedOutEvent;
	public static event Action<string, string> submitScoreFailedEvent;
	public static event Action<string, Dictionary<string, object>> submitScoreSucceededEvent;
	public static event Action<string, string> loadScoresFailedEvent;
	public static event Action<List<GPGScore>> loadScoresSucceededEvent;

	internal static void RaiseAuthentication(bool ok, string text)
	{
		Action<string> e = ok ? authenticationSucceededEvent : authenticationFailedEvent;
		if (e != null) e(text);
	}

	internal static void RaiseLicenseCheckFailed()
	{
		if (licenseCheckFailedEvent != null) licenseCheckFailedEvent();
	}

	internal static void RaiseSubmitScore(string leaderboardId, string error, Dictionary<string, object> report)
	{
		if (error != null) { if (submitScoreFailedEvent != null) submitScoreFailedEvent(leaderboardId, error); }
		else if (submitScoreSucceededEvent != null) submitScoreSucceededEvent(leaderboardId, report);
	}

	internal static void RaiseLoadScores(string leaderboardId, string error, List<GPGScore> scores)
	{
		if (error != null) { if (loadScoresFailedEvent != null) loadScoresFailedEvent(leaderboardId, error); }
		else if (loadScoresSucceededEvent != null) loadScoresSucceededEvent(scores);
	}
}

public static class PlayGameServices
{
	public static readonly GPGPlayerInfo localPlayer = new GPGPlayerInfo { playerId = "local-player", name = "Player" };
	public static List<string> unlockedAchievements = new List<string>();

	static bool _initialized;
	static bool _signedIn;
	// Per board, each player's best score.
	static Dictionary<string, List<GPGScore>> _boards = new Dictionary<string, List<GPGScore>>();

	// The three options of the real service have nothing to set here.
	public static void init(string clientId, bool option1, bool option2, bool option3)
	{
		_initialized = true;
		// There is no licence key and no way to pass the check.
		GPGManager.RaiseLicenseCheckFailed();
	}

	public static void authenticate()
	{
		if (!_initialized)
		{
			GPGManager.RaiseAuthentication(false, "not initialized");
			return;
		}
		_signedIn = true;
		GPGManager.RaiseAuthentication(true, localPlayer.playerId);
	}

	public static bool isSignedIn()
	{
		return _signedIn;
	}

	public static GPGPlayerInfo getLocalPlayerInfo()
	{
		return _signedIn ? localPlayer : null;
	}

	public static void unlockAchievement(string achievementId, bool showNotification)
	{
		if (_signedIn && !unlockedAchievements.Contains(achievementId))
			unlockedAchievements.Add(achievementId);
	}

	public static void submitScore(string leaderboardId, long score)
	{
		if (!_signedIn)
		{
			GPGManager.RaiseSubmitScore(leaderboardId, "not signed in", null);
			return;
		}
		List<GPGScore> board;
		if (!_boards.TryGetValue(leaderboardId, out board))
			_boards[leaderboardId] = board = new List<GPGScore>();
		GPGScore mine = board.Find(s => s.playerId == localPlayer.playerId);
		bool newBest = mine == null || score > mine.value;
		if (mine == null)
			board.Add(mine = new GPGScore { leaderboardId = leaderboardId, playerId = localPlayer.playerId, displayName = localPlayer.name });
		if (newBest)
			mine.value = score;
		Dictionary<string, object> report = new Dictionary<string, object>();
		report["leaderboardId"] = leaderboardId;
		report["score"] = score;
		report["newBest"] = newBest;
		GPGManager.RaiseSubmitScore(leaderboardId, null, report);
	}

	// Every kept score is from the one local player of this session, so the time scope, the
	// friends-only scope and centring on the player all give the same list.
	public static void loadScoresForLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool isSocial, bool personalCentered)
	{
		if (!_signedIn)
		{
			GPGManager.RaiseLoadScores(leaderboardId, "not signed in", null);
			return;
		}
		List<GPGScore> board;
		List<GPGScore> ranked = new List<GPGScore>();
		if (_boards.TryGetValue(leaderboardId, out board))
			foreach (GPGScore s in board)
				ranked.Add(new GPGScore { leaderboardId = s.leaderboardId, playerId = s.playerId, displayName = s.displayName, value = s.value });
		ranked.Sort((a, b) => b.value.CompareTo(a.value));
		for (int i = 0; i < ranked.Count; i++)
			ranked[i].rank = i + 1;
		GPGManager.RaiseLoadScores(leaderboardId, null, ranked);
	}
}
