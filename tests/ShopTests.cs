using UnityEngine;
using Xunit;

public class ShopTests : GameTest {
	[Fact]
	public void BuyBonusGivesOkThenNoMoneyThenMaxReached() {
		GameData data = GameData.instance;
		Bonus bonus = data.bonuses[0];
		data.coins = (int)bonus.price * bonus.maxPermitted - 1;

		Assert.Equal(GameData.ShopBuyResults.Ok, data.BuyBonus(0));
		Assert.Equal(1, bonus.owned);
		Assert.Equal(GameData.ShopBuyResults.Ok, data.BuyBonus(0));
		Assert.Equal(GameData.ShopBuyResults.NoMoney, data.BuyBonus(0));
		data.coins += 1;
		Assert.Equal(GameData.ShopBuyResults.Ok, data.BuyBonus(0));
		Assert.Equal(0, data.coins);
		data.coins = 10000;
		Assert.Equal(GameData.ShopBuyResults.MaxReached, data.BuyBonus(0));
		Assert.Equal(10000, data.coins);
	}
}
