/*
 * A bonus whose reach grows with a distance upgrade and whose price falls by a discount upgrade's
 * percentage, rounded down.
 */
using UnityEngine;

[AddComponentMenu("Norreno Studios/Coins And Bonuses/Bonuses/Rolling Start")]
public class RollingStartBonus : Bonus {
	
	//PROPERTIES VISIBLE IN THE INSPECTOR:
	
	public float distance = 500f;
	public float speedMultiplier = 3f;

	public SuperRollingUpgrade distanceUpgrade;
	public RollingStartDiscountUpgrade discountUpgrade;

	public float currentDistance { get { return distance + distanceUpgrade.currentBonus; } }

	/// <summary>
	/// Example: price 1000 with a 15% discount gives floor(1000 − 150) = 850.
	/// </summary>
	public override float price {
		get { return Mathf.Floor(priceID - (priceID * discountUpgrade.currentDiscountPercentage) / 100f) ; }
	}

}
