/*
 * Returns the power-up probability for the upgrade's current level, one array entry per level.
 */
using UnityEngine;

[AddComponentMenu("Norreno Studios/Coins And Bonuses/Upgrades/PowerUps Probability")]
public class PowerUpsProbabilityUpgrade : Upgrade 
{
	public float[] probabilities;
	
	public float currentProbability{get{return probabilities[currentLevel];}}
}
