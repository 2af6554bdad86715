/*
 * Returns the discount percentage for the upgrade's current level by indexing discountsPercentage,
 * one entry per level.
 */
using UnityEngine;

[AddComponentMenu("Norreno Studios/Coins And Bonuses/Upgrades/Rolling Start Discount")]
public class RollingStartDiscountUpgrade : Upgrade {
	
	public float[] discountsPercentage;
	
	public float currentDiscountPercentage {get {return discountsPercentage[currentLevel];}}
}
