/*
 * Social hub. It shows the fruit widget while active and hides it on Back to the main menu. It
 * also switches to the achievements, stats or leaderboard screens and starts sign-in with the
 * platform services.
 */
using UnityEngine;

public class SocialUIState : UIState
{
	private void OnEnable()
	{
		UIManager.instance.fruitWidget.Show();
	}
	
	public void AchievementsButtonPressed(GameObject btn)
	{
		UIManager.instance.currentState = UIManager.instance.achievementsUIState;
	}
	
	public void StatsButtonPressed(GameObject btn)
	{
		UIManager.instance.currentState = UIManager.instance.statsUIState;
	}
	
	public void LeaderboardButtonPressed(GameObject btn)
	{
	    // When not signed in, this starts authentication and stays on this screen, so the player
	    // must press again to open the leaderboard.
	    if(SocialManager.instance.IsSignedIn())
	    {
			UIManager.instance.currentState = UIManager.instance.leaderboardsUIState;
	    }
	    else
	    {
			SocialManager.instance.Authenticate();
	    }
	}

	public void BackButtonPressed(GameObject btn)
	{
		UIManager.instance.currentState = UIManager.instance.mainMenuUIState;
		UIManager.instance.fruitWidget.Hide();
	}
	
	public void FacebookButtonPressed(GameObject btn)
	{
	}
	
	public void GameCenterButtonPressed(GameObject btn)
	{
	    AnalyticsManager.instance.LogEvent("Game center button checked");
		SocialManager.instance.AuthenticateAppleGameCenter();
    }
	
	public void GamePlayButtonPressed(GameObject btn)
	{
	    AnalyticsManager.instance.LogEvent("Google play button checked");
		SocialManager.instance.AuthenticateGooglePlay();
    }
}
