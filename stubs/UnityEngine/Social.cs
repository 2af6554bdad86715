// Stand-in for the engine's Social API and UnityEngine.SocialPlatforms; not the real engine.
// The device's own platform has nobody signed in and no users, scores or achievements.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public enum UserScope { Global = 0, FriendsOnly = 1 }
	public enum TimeScope { Today = 0, Week = 1, AllTime = 2 }
	/// <summary>
	/// Unity's UserState also has Online, OnlineAndAway, OnlineAndBusy and Offline.
	/// </summary>
	public enum UserState { Playing }

	public struct Range
	{
		public int from;
		public int count;
	}

	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
		bool isFriend { get; }
		UserState state { get; }
		Texture2D image { get; }
	}

	public interface ILocalUser
	{
		bool authenticated { get; }
	}

	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
		bool hidden { get; }
		DateTime lastReportedDate { get; }
		void ReportProgress(Action<bool> callback);
	}

	public interface IAchievementDescription
	{
		string id { get; set; }
		string title { get; }
		Texture2D image { get; }
		string achievedDescription { get; }
		string unachievedDescription { get; }
		bool hidden { get; }
		int points { get; }
	}

	public interface IScore
	{
		string leaderboardID { get; set; }
		long value { get; set; }
		DateTime date { get; }
		string formattedValue { get; }
		string userID { get; }
		int rank { get; }
		void ReportScore(Action<bool> callback);
	}

	public interface ILeaderboard { }

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		IAchievement CreateAchievement();
		void ReportScore(long score, string board, Action<bool> callback);
		void LoadScores(string leaderboardID, Action<IScore[]> callback);
		ILeaderboard CreateLeaderboard();
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
		void Authenticate(ILocalUser user, Action<bool> callback);
		void LoadFriends(ILocalUser user, Action<bool> callback);
		void LoadScores(ILeaderboard board, Action<bool> callback);
		bool GetLoading(ILeaderboard board);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		/// <summary>
		/// Active is read-only here, whereas Unity's Social.Active has a setter so that another
		/// platform can replace the default.
		/// </summary>
		public static ISocialPlatform Active { get; } = new DevicePlatform();

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) { Active.LoadUsers(userIDs, callback); }

		class DeviceUser : ILocalUser
		{
			public bool authenticated { get { return false; } }
		}

		// Nobody signs in, so every request fails or comes back empty.
		class DevicePlatform : ISocialPlatform
		{
			private readonly DeviceUser _user = new DeviceUser();

			public ILocalUser localUser { get { return _user; } }
			public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) { if (callback != null) callback(new IUserProfile[0]); }
			public void ReportProgress(string achievementID, double progress, Action<bool> callback) { if (callback != null) callback(false); }
			public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) { if (callback != null) callback(new IAchievementDescription[0]); }
			public void LoadAchievements(Action<IAchievement[]> callback) { if (callback != null) callback(new IAchievement[0]); }
			public IAchievement CreateAchievement() { return null; }
			public void ReportScore(long score, string board, Action<bool> callback) { if (callback != null) callback(false); }
			public void LoadScores(string leaderboardID, Action<IScore[]> callback) { if (callback != null) callback(new IScore[0]); }
			public ILeaderboard CreateLeaderboard() { return null; }
			public void ShowAchievementsUI() { }
			public void ShowLeaderboardUI() { }
			/// <summary>
			/// Sign-in always fails here, whereas Unity's built-in Local platform authenticates its
			/// user and reports success.
			/// </summary>
			public void Authenticate(ILocalUser user, Action<bool> callback) { if (callback != null) callback(false); }
			public void LoadFriends(ILocalUser user, Action<bool> callback) { if (callback != null) callback(false); }
			public void LoadScores(ILeaderboard board, Action<bool> callback) { if (callback != null) callback(false); }
			public bool GetLoading(ILeaderboard board) { return false; }
		}
	}
}
