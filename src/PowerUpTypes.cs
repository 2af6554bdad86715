/*
 * Power-up kinds, with None meaning no active power-up.
 */
using UnityEngine;

public enum PowerUpTypes {
	None,
	Shield,
	DoublesCoins,
	Magnet
}
