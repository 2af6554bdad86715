/*
 * Returns the distance bonus for the upgrade's current level, one array entry per level.
 */
using UnityEngine;

[AddComponentMenu("Norreno Studios/Coins And Bonuses/Upgrades/Super Rolling")]
public class SuperRollingUpgrade : Upgrade {
	
	public float[] distanceBonus;
	
	public float currentBonus {get {return distanceBonus[currentLevel];}}
}
