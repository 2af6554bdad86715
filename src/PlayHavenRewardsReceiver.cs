/*
 * Adds the quantity of each reward named medals to GameData's coins and saves at once; other
 * rewards are ignored.
 */
using UnityEngine;
using PlayHaven;

public class PlayHavenRewardsReceiver : MonoBehaviour
{
	void OnPlayHavenRewardGiven(Reward reward)
	{
		//Medals reward
		if (reward.name == "medals")
		{
			GameData.instance.coins += reward.quantity;
			GameData.instance.Save();
		}
	}
}
