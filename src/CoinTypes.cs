/*
 * Pickup kinds: three coin grades, and three power-ups numbered from 10001.
 */
using UnityEngine;

public enum CoinTypes{
	Bronze = 1,
	Silver = 2,
	Gold = 5,
	PowerUpMagnet = 10001,
	PowerUpShield = 10002,
	PowerUpDouble = 10003
	}
