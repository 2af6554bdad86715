/*
 * Runs a social platform entirely in memory, using the arrays the caller hands in. SetAchievements
 * also builds an id-to-achievement dictionary, and both GetLocalAchievement and ReportProgress
 * rely on it, so SetAchievements must run before either of them. The load methods pass the stored
 * arrays to their callbacks synchronously. The score, user, UI and authentication methods do
 * nothing and never call back, and localUser and CreateLeaderboard return null.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public class LocalSocialPlatform: ISocialPlatform {
	private IAchievementDescription[] _achievementDescriptions;
	private IAchievement[] _achievements;
	private Dictionary<string, IAchievement> _achievementFromLocalID;

	ILocalUser ISocialPlatform.localUser {
		get {
			return null;
		}
	}

	public IAchievement GetLocalAchievement(string id) {
		// Throws KeyNotFoundException for an unknown id, and NullReferenceException if
		// SetAchievements has not run yet.
		return _achievementFromLocalID[id];
	}

	public void SetAchievementDescriptions (IAchievementDescription[] desc) {
		_achievementDescriptions = desc;
	}

	public void SetAchievements (IAchievement[] achievements) {
		_achievements = achievements;
		// Rebuilt on every call, so old entries are dropped. A duplicate id makes Add throw after
		// _achievements has already been replaced.
		_achievementFromLocalID = new Dictionary<string, IAchievement>();
		for (int a = 0; a < _achievements.Length; a++ ) {
			_achievementFromLocalID.Add(_achievements[a].id, _achievements[a]);
		}
	}

	public IAchievement CreateAchievement () {
		// The new achievement is not added to the lookup, so ReportProgress cannot find it by id.
		return new LocalAchievement(string.Empty);
	}
	
	public ILeaderboard CreateLeaderboard () {
		return null;
	}
	
	public void LoadAchievementDescriptions (System.Action<IAchievementDescription[]> callback) {
		// Passes the stored array instance itself, so changes made to its elements inside the
		// callback persist. It is null if SetAchievementDescriptions was never called.
		callback(_achievementDescriptions);
	}

	public void ReportProgress(string id, double progress, System.Action<bool> callback) {
		// Progress is stored before reporting, so completed already reflects it when the callback
		// fires; for example, 100 marks the achievement completed.
		_achievementFromLocalID[id].percentCompleted = progress;
		_achievementFromLocalID[id].ReportProgress(callback);
	}

	public void LoadAchievements (System.Action<IAchievement[]> callback) {
		callback(_achievements);
	}
	
	/// <summary>
	/// Does nothing and never invokes the callback, so a caller waiting on it gets no result.
	/// </summary>
	public void ReportScore (long score, string board, System.Action<bool> callback) {
	}
	
	public void LoadScores (string leaderboardID, System.Action<UnityEngine.SocialPlatforms.IScore[]> callback) {
	}
	
	public void LoadUsers (string[] userIds, System.Action<IUserProfile[]> callback) {	
	}
	
	public void ShowAchievementsUI () {
	}
	
	public void ShowLeaderboardUI () {
	}

	public void Authenticate (ILocalUser user, System.Action<bool> callback) {
	}
	
	public void LoadFriends (ILocalUser user, System.Action<bool> callback) {
	}
	
	public void LoadScores (ILeaderboard board, System.Action<bool> callback) {
	}
	
	public bool GetLoading (ILeaderboard board) {
		// Always reports that nothing is loading.
		return false;
	}
}
