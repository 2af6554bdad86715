/*
 * Coin lines that are spawned together as one pattern.
 */
using UnityEngine;

[System.Serializable]
public class CoinPattern {
	public CoinLine[] coinLines;
}
