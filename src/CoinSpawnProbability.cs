/*
 * Pairs a rare coin prefab with its percentage share.
 */
using UnityEngine;

[System.Serializable]
public class CoinSpawnProbability {
	public GameObject coinTypePrefab;
	
	public float probability;
}
