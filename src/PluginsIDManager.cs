/*
 * Holds per-platform plugin IDs and keys set in the inspector, plus leaderboard and achievement
 * IDs, and exposes them through a scene singleton that is found on first use.
 */
using UnityEngine;

public class PluginsIDManager : MonoBehaviour
{
	public string androidMarketLicensingPublicKey = "";
	public string innerActiveAppIDiPhone = "Unity_Test";
	public string innerActiveAppIDAndroid = "Unity_Test";
	
	public string flurryAppIDiPhone = "";
	public string flurryAppIDAndroid = "";
	
	public string gameCenterLeaderboardID = "";
	
	public string googlePlayLeaderboardID = "";
	public string googlePlayApplicationID = "";
	
	public string googlePlayAchievementBeginner = "";
	public string googlePlayAchievementRunner = "";
	public string googlePlayAchievementGrabber = "";
	public string googlePlayAchievementWinner = "";
	public string googlePlayAchievementMarathon = "";
	
	private static PluginsIDManager _instance = null;
	
	public static PluginsIDManager instance
	{
		get{
			// No Awake assigns _instance here, so ThereIsAnActiveInstance stays false until this
			// getter has been read once and has found the object.
			if(_instance == null)
				_instance = FindObjectOfType(typeof(PluginsIDManager)) as PluginsIDManager;
			if (_instance == null)
				Debug.LogError("Could not locate an InnerActiveManager object");
			return _instance;
		}
	}
	
	public static bool ThereIsAnActiveInstance()
	{
		return _instance != null && _instance.gameObject != null;
	}
}
