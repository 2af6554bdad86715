/*
 * Inspector-set data for one playable character: price, sale route and unlock state.
 */
using UnityEngine;

[AddComponentMenu("Norreno Studios/Actors/Character Infos")]
public class CharacterInfos : MonoBehaviour {
	public string nameID;
	public int coinPrice;
	public SellMode sellMode;
	public string storeItemID;
	public bool unlocked;
}
