/*
 * How an item is offered: free, for in-game coins, or for real money.
 */
using UnityEngine;

public enum SellMode{
	Free,
	BuyableWithInGameCoins,
	BuyableWithRealMoney
}
