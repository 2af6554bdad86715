/*
 * Game-over screen. On enable it plays menu music, fills the coin, distance and score labels from
 * the character controller and GameData, and unlocks distance and coin achievements when signed
 * in. It also reports the score, picks a random quote, and saves stats. The buttons switch to the
 * main menu or to pre-game and then reset GameDirector.
 */
using System;
using P31RestKit;
using UnityEngine;
using Object = UnityEngine.Object;

public class PostGameUIState : UIState
{
    public int quotesCount;
    
    public UILabel coinValue;
	public UILabel distanceValue;
	public UILabel scoreValue;
	public UILabel quoteLabel;

	public GameObject playHavenCRGameOverOpen;

	public static AndroidJavaClass ia;
	public static AndroidJavaObject currentActivity, iaInstance;
	public static AndroidJavaClass jc = null;
	private static void _showFullScreenAd(string identifier) {
		//attaching thread for unity
		AndroidJNI.AttachCurrentThread();
		//creating AndroidJavaClass object
		if (jc == null) jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		//getting current activity from JavaClass object
		currentActivity = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		//creating ia AndroidJavaClass object
		if (ia == null) ia = new AndroidJavaClass("com.inneractive.InneractiveAdPlugin");
		//calling static method with 2 parameters
		ia.CallStatic("requestInneractiveAd", currentActivity,identifier);
		//getting InneractiveAdPlugin instance
		iaInstance = ia.CallStatic<AndroidJavaObject> ("getInneractiveAdInstance");
		// making calls to plugins methods
		iaInstance.Call ("setAdType", 1);
		iaInstance.Call ("setPosition", 0, 0);
		iaInstance.Call ("displayAd");
	
	}

	private void OnEnable()
	{
        
		AnalyticsManager.instance.LogEvent("Game Over Screen");

		Jukebox.PlayWithFade(GameDirector.instance.menuMusic.name, 4.0f);
		
		MainCharacterController ctrl = GameDirector.instance.mainCharacter.GetComponent<MainCharacterController>();
		
		coinValue.text = ctrl.coins + " " + Localization.instance.Get("Medals");
		// Distance is floored for display, so 1234.9 shows as 1234.
		distanceValue.text = Mathf.FloorToInt(ctrl.distance) + " " + Localization.instance.Get("Meters");
		scoreValue.text = GameData.instance.score + " " + Localization.instance.Get("Points");

		quoteLabel.text = String.Empty;

		if(PlayGameServices.isSignedIn())
		{
			// The thresholds are cumulative. A 12000 m run passes both checks, unlocking Runner
			// again alongside Marathon, and 6000 coins unlocks both Grabber and Winner.
			if(ctrl.distance >= 5000.0f)
			{
				PlayGameServices.unlockAchievement(PluginsIDManager.instance.googlePlayAchievementRunner, true);
			}
			
			if(ctrl.distance >= 10000.0f)
			{
				PlayGameServices.unlockAchievement(PluginsIDManager.instance.googlePlayAchievementRunner, true);
				PlayGameServices.unlockAchievement(PluginsIDManager.instance.googlePlayAchievementMarathon, true);
			}
			
			if(ctrl.coins >= 1000)
			{
				PlayGameServices.unlockAchievement(PluginsIDManager.instance.googlePlayAchievementGrabber, true);
			}
			
			if(ctrl.coins >= 5000)
			{
				PlayGameServices.unlockAchievement(PluginsIDManager.instance.googlePlayAchievementGrabber, true);
				PlayGameServices.unlockAchievement(PluginsIDManager.instance.googlePlayAchievementWinner, true);
			}
		}

		string leaderboard = PluginsIDManager.instance.googlePlayLeaderboardID;

        if(SocialManager.instance.IsSignedIn())
		{
			SocialManager.instance.ReportScore(GameData.instance.score, leaderboard);
		}

		// Random.Range with integers excludes its upper bound, so quotesCount 3 picks quote_1 to
		// quote_3. If quotesCount is zero, the label stays empty.
		if(quotesCount > 0)
			quoteLabel.text = Localization.instance.Get("quote_" + UnityEngine.Random.Range(1, quotesCount + 1));

		// Stats are only refreshed and saved when a GameData instance exists.
		if(GameData.ThereIsAnActiveInstance())
		{
			GameData.instance.RefreshStats();
			GameData.instance.Save();
		}

		if(playHavenCRGameOverOpen != null)
		{
			playHavenCRGameOverOpen.SendMessage("RequestPlayHavenContent");
		}

	    UIManager.instance.backgroundPanel.gameObject.SetActiveRecursively(true);
	}
	

	
	public void MainMenuButtonPressed(GameObject btn)
	{
		// The state switch happens before GameDirector.Reset.
		UIManager.instance.currentState = UIManager.instance.mainMenuUIState;
		GameDirector.instance.Reset();
	}
	
	public void TryAgainButtonPressed(GameObject btn)
	{
		AnalyticsManager.instance.LogEvent("Restart game");
		
		UIManager.instance.currentState = UIManager.instance.preGameUIState;
		GameDirector.instance.Reset();
	}

		

}
