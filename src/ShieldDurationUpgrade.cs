/*
 * Returns the shield duration for the upgrade's current level, one array entry per level.
 */
using UnityEngine;

[AddComponentMenu("Norreno Studios/Coins And Bonuses/Upgrades/Shield Duration")]
public class ShieldDurationUpgrade : Upgrade 
{
	public float[] durations;
	
	public float currentDuration{get{return durations[currentLevel];}}
}
