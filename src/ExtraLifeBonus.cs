using UnityEngine;

[AddComponentMenu("Norreno Studios/Coins And Bonuses/Bonuses/Extra Life")]
public class ExtraLifeBonus : Bonus {
	
	//PROPERTIES VISIBLE IN THE INSPECTOR:
	
	public float inGamePrice;
	
	// PROPERTIES
	public float currentInGamePrice { get { return Mathf.Floor(this.inGamePrice); } }
	
}
