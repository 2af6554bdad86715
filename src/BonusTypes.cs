/*
 * Names the two kinds of bonus the game can grant.
 */
using UnityEngine;

public enum BonusTypes {
	SecondChance,
	SuperMedals
}
