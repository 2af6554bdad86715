/*
 * Stats screen. On each enable it fills five labels from GameData's best and total values, so they
 * reflect the latest saved stats. It also asks an optional object for promotional content, and
 * Back returns to the social screen.
 */
using UnityEngine;

public class StatsUIState : UIState
{
    public UILabel bestCoinsValueLabel;
    public UILabel bestScoreValueLabel;
    public UILabel bestDistanceValueLabel;
    public UILabel totalCoinsValueLabel;
    public UILabel totalDistanceValueLabel;

    public GameObject playHavenCRStatsOpen;

	private void OnEnable()
	{
		GameData data = GameData.instance;
		bestCoinsValueLabel.text = data.bestCoins.ToString();
		bestScoreValueLabel.text = data.bestScore.ToString();
		bestDistanceValueLabel.text = data.bestDistance.ToString();
		totalCoinsValueLabel.text = data.totalCoins.ToString();
        totalDistanceValueLabel.text = data.totalDistance.ToString();

        if(playHavenCRStatsOpen != null)
        {
            playHavenCRStatsOpen.SendMessage("RequestPlayHavenContent");
        }

	}
	
	public void BackButtonPressed(GameObject btn)
	{
		UIManager.instance.currentState = UIManager.instance.socialUIState;
	}
	
	
}
