/*
 * A bonus that adds nothing beyond the shop behaviour it inherits from Bonus.
 */
using UnityEngine;

[AddComponentMenu("Norreno Studios/Coins And Bonuses/Bonuses/Super Medals Bonus")]
public class SuperMedalsBonus : Bonus {

}
