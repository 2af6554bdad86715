/*
 * Drive the shop screens by clicks and call GameData's buying methods directly, checking coins,
 * owned counts, levels, labels and the current UI state after each step. Shop slots are grid
 * children named by index, and expected messages come from the localization table instead of
 * literal strings.
 */
using UnityEngine;
using Xunit;

public class ShopTests : GameTest {
	/// <summary>
	/// Grid children are named by their index padded to five digits (1 gives "00001"), the same
	/// names that click paths such as "00000/Buy" use.
	/// </summary>
	static T Slot<T>(UIGrid grid, int index) where T : Component {
		return grid.transform.FindChild(index.ToString("D5")).GetComponent<T>();
	}

	static string Text(string key) {
		return Localization.instance.Get(key);
	}

	/// <summary>
	/// Bonus 0 costs 500 here: 800 coins buy one and leave 300, too few for a second, so the
	/// confirm box opens and its OK leads to the market. 1000 coins then buy two more, reaching the
	/// cap of 3, after which the price label shows MaxPrice and another buy only shows a message.
	/// </summary>
	[Fact]
	public void Job07_PreGameBonusShopSellsBonusesForCoins() {
		GameData data = GameData.instance;
		UIManager ui = UIManager.instance;
		Player.Click("MessageOkButton");
		Player.Click("PlayButton");
		data.coins = 800;

		Player.Click("00000/Buy");
		Assert.Equal(1, data.bonuses[0].owned);
		Assert.Equal(300, data.coins);
		Assert.Equal("1", Slot<UIShopItem>(ui.preGameUIState.grid, 0).ownedLabel.text);
		Player.Click("00000/Buy");
		Assert.Equal(Text("NotEnoughMoney"), ui.confirmUI.label.text);
		Player.Click("ConfirmOkButton");
		Assert.Same(ui.cashUIState, ui.currentState);
		Player.Click("MarketBackButton");
		Assert.Same(ui.preGameUIState, ui.currentState);

		data.coins = 1000;
		Player.Click("00000/Buy");
		Player.Click("00000/Buy");
		Assert.Equal(Text("MaxPrice"), Slot<UIShopItem>(ui.preGameUIState.grid, 0).priceLabel.text);
		Player.Click("00000/Buy");
		Assert.Equal(Text("MaxBonusReached"), ui.messageUI.label.text);
		Assert.Equal(3, data.bonuses[0].owned);
		Assert.Equal(0, data.coins);
	}

	/// <summary>
	/// The first level of upgrade 1 costs 250 and the label then shows 500 for the next. Cancel on
	/// the not-enough-money box keeps the shop open, unlike OK. A maxed upgrade is refused without
	/// charging, and each back button returns to the screen it was opened from.
	/// </summary>
	[Fact]
	public void Job08_UpgradesShopLevelsUpgradesUp() {
		GameData data = GameData.instance;
		UIManager ui = UIManager.instance;
		Player.Click("MessageOkButton");
		Player.Click("PlayButton");
		Player.Click("UpgradesButton");
		data.coins = 250;

		Player.Click("00001/Buy");
		Assert.Equal(1, data.upgrades[1].currentLevel);
		Assert.Equal(0, data.coins);
		UIUpgradeItem slot = Slot<UIUpgradeItem>(ui.shopUIState.grid, 1);
		Assert.True(slot.upgradeBarSlot_enabled[0].active);
		Assert.True(slot.upgradeBarSlot_disabled[1].active && !slot.upgradeBarSlot_enabled[1].active);
		Assert.Equal("500", slot.priceLabel.text);
		Player.Click("00001/Buy");
		Assert.Equal(Text("NotEnoughMoney"), ui.confirmUI.label.text);
		Player.Click("ConfirmCancelButton");
		Assert.Same(ui.shopUIState, ui.currentState);

		data.upgrades[3].currentLevel = data.upgrades[3].maxLevel;
		data.coins = 10000;
		Player.Click("00003/Buy");
		Assert.Equal(Text("MaxUpgradeItem"), ui.messageUI.label.text);
		Assert.Equal(10000, data.coins);
		Player.Click("MessageOkButton");

		Player.Click("MarketButton");
		Assert.Same(ui.cashUIState, ui.currentState);
		Player.Click("MarketBackButton");
		Assert.Same(ui.shopUIState, ui.currentState);
		Player.Click("ShopBackButton");
		Assert.Same(ui.preGameUIState, ui.currentState);
	}

	[Fact]
	public void Job09_MarketSellsMedalPacksOnlyWhenPaid() {
		GameData data = GameData.instance;
		UIManager ui = UIManager.instance;
		Player.Click("MessageOkButton");
		Player.Click("PlayButton");
		Player.Click("UpgradesButton");
		Player.Click("MarketButton");
		Assert.Equal("$0.99", Slot<UIStoreItem>(ui.cashUIState.grid, 0).priceLabel.text);
		// Cleared so the check below sees only the consumption made by the paid purchase.
		BillingService.consumed.Clear();

		// Until the product is marked paid, a purchase gives no coins. Once paid, it grants 1000
		// coins, saves them to PlayerPrefs and consumes the product once.
		Player.Click("00000/Buy");
		Assert.Equal("not paid", ui.messageUI.label.text);
		Assert.Equal(0, data.coins);
		Player.Click("MessageOkButton");
		BillingService.MarkPaid("medals.pack.small");
		Player.Click("00000/Buy");
		Assert.Equal(Text("PurchaseSuccedeed"), ui.messageUI.label.text);
		Assert.Equal(1000, data.coins);
		Assert.Equal(1000, PlayerPrefs.GetInt("coins"));
		Assert.Equal(new[] { "medals.pack.small" }, BillingService.consumed);
		Player.Click("MessageOkButton");

		Player.Click("MarketBackButton");
		Assert.Same(ui.shopUIState, ui.currentState);
	}

	[Fact]
	public void BuyUpgradeChargesEachLevelsPriceUntilMaxLevel() {
		GameData data = GameData.instance;
		Upgrade upgrade = data.upgrades[0];
		data.coins = 7749;

		// Level prices double from 250, so four levels cost 3750 and leave 3999. That is one short
		// of the fifth level's 4000; adding 1 buys it, leaves exactly 0 and saves level 5 under
		// "Upgr0".
		for (int level = 1; level <= 4; level++) Assert.Equal(GameData.ShopBuyResults.Ok, data.BuyUpgrade(0));
		Assert.Equal(7749 - 250 - 500 - 1000 - 2000, data.coins);
		Assert.Equal(GameData.ShopBuyResults.NoMoney, data.BuyUpgrade(0));
		Assert.Equal(4, upgrade.currentLevel);
		data.coins += 1;
		Assert.Equal(GameData.ShopBuyResults.Ok, data.BuyUpgrade(0));
		Assert.Equal(0, data.coins);
		Assert.Equal(5, PlayerPrefs.GetInt("Upgr0"));
		data.coins = 10000;
		Assert.Equal(GameData.ShopBuyResults.MaxReached, data.BuyUpgrade(0));
		Assert.Equal(5, upgrade.currentLevel);
		Assert.Equal(10000, data.coins);
	}

	[Fact]
	public void RevivePriceIsFourFifthsOfTheSecondChanceBonusPlusFifteenPercentOfTheDistance() {
		GameData data = GameData.instance;
		// With bonus 0's default priceID the price is 400 plus 15% of the distance: 123 adds
		// 18.45, giving 418. With priceID 1000 it is 800 + 150 = 950.
		Assert.Equal(400, data.GetPriceForRevive(0f));
		Assert.Equal(418, data.GetPriceForRevive(123f));
		data.bonuses[0].priceID = 1000f;
		Assert.Equal(950, data.GetPriceForRevive(1000f));
	}
}
