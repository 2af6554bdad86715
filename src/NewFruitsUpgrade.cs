/*
 * Returns the coin probability array for the current level; GameDirector.Reset passes it to
 * CoinManager on every reset.
 */
using UnityEngine;

[AddComponentMenu("Norreno Studios/Coins And Bonuses/Upgrades/New Fruits")]
public class NewFruitsUpgrade : Upgrade {
	
	public Prob[] probabilities;
	
	public float[] GetProbability()
	{
		return probabilities[currentLevel].probability;
	}
	
	[System.Serializable]
	public class Prob{
		public float[] probability;
	}
}
