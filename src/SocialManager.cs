using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Scene singleton routing achievements to the local platform and scores to the service chosen in
/// GameData.instance.social.
/// </summary>
public class SocialManager : MonoBehaviour {

	public const int SOCIAL_LOCAL = 0;
	public const int SOCIAL_GAME_CENTER = 1;
	public const int SOCIAL_GOOGLE_PLAY = 2;
	public GameObject playHavenCRGameLaunch;

	private static SocialManager _instance = null;
	
	/// <summary>
	/// Falls back to a scene search when Awake has not run yet; still null, with an error logged,
	/// if no SocialManager exists.
	/// </summary>
	public static SocialManager instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(SocialManager)) as SocialManager;
			}
			
			if (_instance == null) {
				Debug.LogError("Could not locate an SocialManager object");
			}
			
			return _instance;
		}
	}
	
	/// <summary>
	/// Only true once an instance has been assigned; the getter above is not consulted.
	/// </summary>
	public static bool ThereIsAnActiveInstance() {
		return _instance != null && _instance.gameObject != null;
	}

	private bool onStart;

	public AchievementInfos[] achievementInfos;
	private Dictionary<string, AchievementInfos> _achievementInfosFromLocalID;

	private LocalSocialPlatform _localSocialPlatform;

	private bool _initalized;
	private string _achievementsLastUsedLocalization;

	/// <summary>
	/// Raises the awake event.
	/// </summary>
	private void Awake () {
		// Assigned before any other work so the instance is reachable from the rest of Awake.
		_instance = this;
		if (!_initalized) {
			CreateLocalAchievements();
		}
	}

	private void Start () {
		// Options are loaded before authentication because the sign-in handlers overwrite and save
		// the social setting.
		GameData.instance.LoadOptions();
		Init();
		// Set before Authenticate so the first sign-in result, success or failure, triggers the
		// launch content request once.
		onStart = true;
		Authenticate();
	}

	private void OnEnable () {
		OnEnableGooglePlay();
	}

	private void OnDisable () {
		OnDisableGooglePlay();
	}

	private void Init () {
		// Handlers must be attached before init and authenticate, or the first result events would
		// be missed; the _googleEnabled flag prevents adding them twice with OnEnable.
		OnEnableGooglePlay();
		PlayGameServices.init(PluginsIDManager.instance.googlePlayApplicationID + ".apps.googleusercontent.com", true, true, true);
	}

	/// <summary>
	/// Authenticate with the current social manager.
	/// </summary>
	public void Authenticate() {
		AuthenticateGooglePlay();
	}

	/// <summary>
	/// Determines whether this instance is signed in.
	/// </summary>
	/// <returns><c>true</c> if this instance is signed in; otherwise, <c>false</c>.</returns>
	public bool IsSignedIn() {
		return PlayGameServices.isSignedIn();
	}

	/// <summary>
	/// Creates the local achievements.
	/// </summary>
	private void CreateLocalAchievements() {
		// Descriptions and achievements share indices with achievementInfos; the refresh callback
		// relies on this order.
		LocalAchievementDescription[] desc = new LocalAchievementDescription[achievementInfos.Length];
		LocalAchievement[] achievements = new LocalAchievement[achievementInfos.Length];

		Localization lang = Localization.instance;
		_localSocialPlatform = new LocalSocialPlatform();
		_achievementInfosFromLocalID = new Dictionary<string, AchievementInfos>();

		AchievementInfos ai;

		string achieved, unachieved;
		for(int i = 0; i < achievementInfos.Length; i++) {
			ai = achievementInfos[i];
			// A duplicate localID throws here and stops the build part way through.
			_achievementInfosFromLocalID.Add(ai.localID, ai);

			// Grouped achievements share the group's texts, and %amount% makes them differ, e.g.
			// numericValue "50" turns "Collect %amount% coins" into "Collect 50 coins".
			if (ai.useGroupDescription) {
				unachieved = lang.Get(ai.achievementGroup + "_unachieved").Replace("%amount%", ai.numericValue);
				achieved = lang.Get(ai.achievementGroup + "_achieved").Replace("%amount%", ai.numericValue);
			} else {
				unachieved = lang.Get(ai.localID + "_unachieved").Replace("%amount%", ai.numericValue);
				achieved = lang.Get(ai.localID + "_achieved").Replace("%amount%", ai.numericValue);
			}

			desc[i] = new LocalAchievementDescription(ai.localID, lang.Get(ai.localID), achieved, unachieved, ai.hidden, 0);
			achievements[i] = new LocalAchievement(ai.localID, 0, ai.hidden);
		}

		_localSocialPlatform.SetAchievementDescriptions(desc);
		_localSocialPlatform.SetAchievements(achievements);
		// Remembers the language used so RefreshLocalizedStringsIfNeeded can skip work when
		// nothing changed.
		_achievementsLastUsedLocalization = lang.currentLanguage;
	}

	/// <summary>
	/// Refreshs the localized strings if needed.
	/// </summary>
	public void RefreshLocalizedStringsIfNeeded() {

		if (_achievementsLastUsedLocalization != Localization.instance.currentLanguage) {
			RefreshLocalizedStrings();
		}
	}

	/// <summary>
	/// Refreshs the localized strings.
	/// </summary>
	public void RefreshLocalizedStrings() {
		// The local platform calls back synchronously, so the texts are already updated when the
		// language is recorded on the next line.
		_localSocialPlatform.LoadAchievementDescriptions(RefreshLocalizedStringsCallBack);
		_achievementsLastUsedLocalization = Localization.instance.currentLanguage;
	}

	/// <summary>
	/// Refreshs the localized strings call back.
	/// </summary>
	/// <param name="achievementDescriptions">Achievement descriptions.</param>
	private void RefreshLocalizedStringsCallBack (IAchievementDescription[] achievementDescriptions) {
		Localization lang = Localization.instance;

		AchievementInfos ai;
		string achieved, unachieved;
		LocalAchievementDescription lad;
		for (int i = 0; i < achievementInfos.Length; i++) {
			ai = achievementInfos[i];
			// Assumes the array is still in achievementInfos order and holds
			// LocalAchievementDescription objects; any other type gives null and throws below.
			lad = achievementDescriptions[i] as LocalAchievementDescription;
			if (ai.useGroupDescription) {
				unachieved = lang.Get(ai.achievementGroup + "_unachieved").Replace("%amount%", ai.numericValue);
				achieved = lang.Get(ai.achievementGroup + "_achieved").Replace("%amount%", ai.numericValue);
			} else {
				unachieved = lang.Get(ai.localID + "_unachieved").Replace("%amount%", ai.numericValue);
				achieved = lang.Get(ai.localID + "_achieved").Replace("%amount%", ai.numericValue);
			}

			lad.SetLocalizedStrings(lang.Get(ai.localID), achieved, unachieved);
		}
	}

	/// <summary>
	/// Gets the achievement infos.
	/// </summary>
	/// <returns>The achievement infos.</returns>
	/// <param name="achievementID">Achievement I.</param>
	public AchievementInfos GetAchievementInfos(string achievementID) {
		// Throws KeyNotFoundException for an unknown id.
		return _achievementInfosFromLocalID[achievementID];
	}

	/// <summary>
	/// Gets the reward of the specified achievement.
	/// </summary>
	/// <returns>The achievemen reward.</returns>
	/// <param name="achievementID">Achievement identifier.</param>
	public float GetAchievementReward(string achievementID) {
		return _achievementInfosFromLocalID[achievementID].rewardValue;
	}

	/// <summary>
	/// Refreshes the achievements.
	/// </summary>
	public void LoadAchievementDescriptions(System.Action<IAchievementDescription[]> callback) {
		_localSocialPlatform.LoadAchievementDescriptions(callback);
	}
	
	/// <summary>
	/// Loads the achievements.
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void LoadAchievements(System.Action<IAchievement[]> callback) {
		_localSocialPlatform.LoadAchievements(callback);
	}

	/// <summary>
	/// Gets the local achievement.
	/// </summary>
	/// <returns>The local achievement.</returns>
	/// <param name="achievementID">Achievement I.</param>
	public IAchievement GetLocalAchievement(string achievementID) {
		return _localSocialPlatform.GetLocalAchievement(achievementID);
	}
	
	/// <summary>
	/// Reports the achievement progress.
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="progress">Progress.</param>
	public void ReportProgress(string id, double progress) {

		_localSocialPlatform.ReportProgress(id, progress, LocalReportProgressCallback);
	}
	
	/// <summary>
	/// Callback sent when the report progress method completes.
	/// </summary>
	/// <param name="res">If set to <c>true</c> res.</param>
	private void LocalReportProgressCallback (bool res) {
	}

	/// <summary>
	/// Syncs the score to GameCenter.
	/// </summary>
	private void SyncScore() {
	}

	
	/// <summary>
	/// Authenticates the game center.
	/// </summary>
	public void AuthenticateAppleGameCenter() {
	}
	
	/// <summary>
	/// Gets the users description.
	/// </summary>
	/// <param name="usersID">Users I.</param>
	/// <param name="callback">Callback.</param>
	public void GetUsersDescription(string[] usersID, System.Action<IUserProfile[]> callback) {
		Social.LoadUsers(usersID, (IUserProfile[] users) => {
			callback(users);
		});
	}

	/// <summary>
	/// Authenticates the google play.
	/// </summary>
	public void AuthenticateGooglePlay() {
		PlayGameServices.authenticate();
	}

	/// <summary>
	/// Callback sent when attempting to login to Game Center.
	/// </summary>
	private void AppleGameCenterLoggeIn(bool success) {
		if (success) {
			Debug.Log("INFO - AppleGameCenter: Authentication successful");
			GameData.instance.social = SOCIAL_GAME_CENTER;
			GameData.instance.SaveOptions();
			AnalyticsManager.instance.LogEvent("Game center login");
		} else {
			Debug.Log("WARNING! - AppleGameCenter: Authentication failed");

			// The failure branch also records the platform, so later score calls still go to this
			// service.
			GameData.instance.social = SOCIAL_GAME_CENTER;
			GameData.instance.SaveOptions();
		}
	}

	/// <summary>
	/// Sets the callback listeners for various Google Play events.
	/// </summary>
	private bool _googleEnabled;
	/// <summary>
	/// Idempotent guard, since both OnEnable and Init call this method.
	/// </summary>
	private void OnEnableGooglePlay() {

		if (!_googleEnabled) {
			GPGManager.authenticationSucceededEvent += GooglePlayauthenticationSucceededEvent;
			GPGManager.authenticationFailedEvent += GooglePlayauthenticationFailedEvent;
			GPGManager.licenseCheckFailedEvent += GooglePlaylicenseCheckFailedEvent;
			GPGManager.userSignedOutEvent += GooglePlayuserSignedOutEvent;
			
			GPGManager.submitScoreFailedEvent += GooglePlaysubmitScoreFailedEvent;
			GPGManager.submitScoreSucceededEvent += GooglePlaysubmitScoreSucceededEvent;
			
			GPGManager.loadScoresFailedEvent += GooglePlayloadScoresFailedEvent;
			GPGManager.loadScoresSucceededEvent += GooglePlayloadScoresSucceededEvent;
			_googleEnabled = true;
		}
	}


	/// <summary>
	/// Removes the callback listeners for various Google Play events.
	/// </summary>
	private void OnDisableGooglePlay() {

		GPGManager.authenticationSucceededEvent -= GooglePlayauthenticationSucceededEvent;
		GPGManager.authenticationFailedEvent -= GooglePlayauthenticationFailedEvent;
		GPGManager.licenseCheckFailedEvent -= GooglePlaylicenseCheckFailedEvent;
		// This handler is never attached; removing an unattached delegate has no effect.
		GPGManager.profileImageLoadedAtPathEvent -= GooglePlayprofileImageLoadedAtPathEvent;
		GPGManager.userSignedOutEvent -= GooglePlayuserSignedOutEvent;
		
		GPGManager.submitScoreFailedEvent -= GooglePlaysubmitScoreFailedEvent;
		GPGManager.submitScoreSucceededEvent -= GooglePlaysubmitScoreSucceededEvent;
		
		GPGManager.loadScoresFailedEvent -= GooglePlayloadScoresFailedEvent;
		GPGManager.loadScoresSucceededEvent -= GooglePlayloadScoresSucceededEvent;
		// Cleared so that a later OnEnable attaches the handlers again.
		_googleEnabled = false;
	}

	private void GooglePlayauthenticationSucceededEvent(string param) {
		Debug.Log("INFO - GooglePlay: Authentication successful: " + param);
		GameData.instance.social = SOCIAL_GOOGLE_PLAY;
		GameData.instance.SaveOptions();
		AnalyticsManager.instance.LogEvent("Game center login");
		ShowAdsOnStart();
	}

	private void GooglePlayauthenticationFailedEvent(string error) {
		Debug.Log("WARNING! - GooglePlay: Authentication failed : " + error);
		// The platform is recorded even after a failure, so ReportScore keeps checking sign-in
		// status for this service.
		GameData.instance.social = SOCIAL_GOOGLE_PLAY;
		GameData.instance.SaveOptions();
		// The launch content waits until the player closes the error message.
		UIManager.instance.messageUI.Show(Localization.instance.Get("LoginGenericError"), ShowAdsOnStart);
	}

	private void ShowAdsOnStart() {
		// Runs only on the first sign-in result after Start; onStart is then cleared so later
		// sign-ins never request it again.
		if (onStart && playHavenCRGameLaunch != null) {
			playHavenCRGameLaunch.SendMessage("RequestPlayHavenContent");
		}
		onStart = false;
	}

	private void GooglePlaylicenseCheckFailedEvent() {
		Debug.Log("licenseCheckFailedEvent");
		UIManager.instance.messageUI.Show(Localization.instance.Get("LicenseCheckFailed"));
	}
	
	private void GooglePlayprofileImageLoadedAtPathEvent(string path) {
		Debug.Log("profileImageLoadedAtPathEvent: " + path);
	}
	
	private void GooglePlayuserSignedOutEvent() {
		Debug.Log("userSignedOutEvent");
	}
	
	private void GooglePlaysubmitScoreFailedEvent(string leaderboardId, string error) {
		Debug.Log("submitScoreFailedEvent. leaderboardId: " + leaderboardId + ", error: " + error );
		UIManager.instance.messageUI.Show(Localization.instance.Get("SubmitScoreFailed"));
	}
	
	private void GooglePlaysubmitScoreSucceededEvent(string leaderboardId, Dictionary<string,object> scoreReport) {
		Debug.Log("submitScoreSucceededEvent");
		Prime31.Utils.logObject(scoreReport);
	}
	
	private void GooglePlayloadScoresFailedEvent(string leaderboardId, string error) {
		Debug.Log("loadScoresFailedEvent. leaderboardId: " + leaderboardId + ", error: " + error);
		UIManager.instance.messageUI.Show(Localization.instance.Get("LoadScoresFailed"));
	}
	
	private void GooglePlayloadScoresSucceededEvent(List<GPGScore> scores) {
		Debug.Log("loadScoresSucceededEvent");
		// Used to pick out the player's own entry among the returned scores.
		GPGPlayerInfo playerInfo = PlayGameServices.getLocalPlayerInfo();
		LocalScore myScore = null;
		LocalScore[] l_scores = new LocalScore[scores.Count];
		int scoreIndex = 0;
		foreach (var score in scores) {
			// Indexes by scoreIndex, which advances with the loop, so it matches the foreach item;
			// values must fit in long and int or Convert throws.
			l_scores[scoreIndex] = new LocalScore(scores[scoreIndex].leaderboardId, System.Convert.ToInt64(scores[scoreIndex].value), scores[scoreIndex].playerId, scores[scoreIndex].displayName, System.Convert.ToInt32(scores[scoreIndex].rank));

			// myScore stays null when the player is not among the loaded scores.
			if (scores[scoreIndex].playerId == playerInfo.playerId) {
				myScore = l_scores[scoreIndex];
			}

			scoreIndex++;
		}

		// Only one callback is held; a second load request before this event replaces the earlier
		// caller's callback, and it is null if no load was requested first.
		_googlePlayloadScoresSucceededEventCallback(l_scores, myScore);
	}

	/// <summary>
	/// Reports the score to the specified leaderboard.
	/// </summary>
	/// <param name="score">Score.</param>
	/// <param name="board">Board.</param>
	public void ReportScore(long score, string board) {
		// Does nothing unless the stored platform matches and the player is signed in; the score
		// is not kept for a later retry.
		if (GameData.instance.social == SOCIAL_GAME_CENTER) { // Apple GameCenter
			if (Social.localUser.authenticated) {
				Social.Active.ReportScore(score, board, (bool success) => {

				});
			}
		} else if (GameData.instance.social == SOCIAL_GOOGLE_PLAY) { // Google Play
			if (PlayGameServices.isSignedIn()) {
				PlayGameServices.submitScore(board, score);
			}
		}
	}

	#region Load scores

	private System.Action<LocalScore[], LocalScore> _googlePlayloadScoresSucceededEventCallback;
	
	/// <summary>
	/// Loads the scores within ranges.
	/// </summary>
	/// <param name="leaderboardID">Leaderboard I.</param>
	/// <param name="range">Range.</param>
	/// <param name="userScope">User scope.</param>
	/// <param name="timeScope">Time scope.</param>
	/// <param name="callback">Callback.</param>
	public void LoadScoresWithinRanges (string leaderboardID, Range range, UserScope userScope, TimeScope timeScope, System.Action<LocalScore[], LocalScore> callback) {
		if (GameData.instance.social == SOCIAL_GAME_CENTER) { // Apple GameCenter
			if (Social.localUser.authenticated) {
			}
		} else if (GameData.instance.social == SOCIAL_GOOGLE_PLAY) { // Google Play
			if (PlayGameServices.isSignedIn()) {
				// Stored for the success event; on failure that callback is never invoked, only a
				// message is shown.
				_googlePlayloadScoresSucceededEventCallback = callback;

				// The range and timeScope arguments are ignored: the request always covers all
				// time, and only FriendsOnly changes the scope.
				PlayGameServices.loadScoresForLeaderboard(leaderboardID, GPGLeaderboardTimeScope.AllTime, userScope == UserScope.FriendsOnly, false);
			}
		}
	}
	
	/// <summary>
	/// Does the delay for the empty outcomes.
	/// </summary>
	/// <returns>The wait and callback.</returns>
	/// <param name="callback">Callback.</param>
	/// <param name="fakeScores">Fake scores.</param>
	/// <param name="fakeUserScore">Fake user score.</param>
	/// <param name="maxRange">Max range.</param>
	private IEnumerator FakeWaitAndCallback (System.Action<IScore[], IScore, uint> callback, IScore[] fakeScores, IScore fakeUserScore, uint maxRange) { // this is only to skip errors if we are testing
		// Waits one second before the callback, which is skipped when null.
		yield return new WaitForSeconds(1f);
		if (callback != null) {
			callback(fakeScores, fakeUserScore, maxRange);
		}
	}

	#endregion
}
