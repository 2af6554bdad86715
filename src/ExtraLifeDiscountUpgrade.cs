/*
 * Returns the discount percentage for the upgrade's current level by indexing discountsPercentage,
 * one entry per level.
 */
using UnityEngine;

[AddComponentMenu("Norreno Studios/Coins And Bonuses/Upgrades/Extra Life Discount")]
public class ExtraLifeDiscountUpgrade : Upgrade
{
	public float[] discountsPercentage;
	
	public float currentDiscount {get{return discountsPercentage[currentLevel];}}
}
