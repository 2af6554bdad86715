/*
 * Returns the magnet duration for the upgrade's current level, one array entry per level.
 */
using UnityEngine;

[AddComponentMenu("Norreno Studios/Coins And Bonuses/Upgrades/Magnet Duration")]
public class MagnetDurationUpgrade : Upgrade 
{
	public float[] durations;
	
	public float currentDuration{get{return durations[currentLevel];}}
}
