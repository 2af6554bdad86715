/*
 * Play-through tests of how a run ends: dying in the first hole or against a tutorial obstacle,
 * the revive offer (paid for, unaffordable, or replaced by a bought second chance), the post-game
 * screen with its score, saved records, score report and achievements, and bought Super medals
 * bonuses. Each test drives the game with Player's waits, clicks and swipes, then checks which
 * UIManager state is current. DieInTheHole leaves the game with the revive offer just opened.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Seed 1: a run without the tutorial meets its first hole at z 100; the first run's tutorial
// segments end with two lanes blocked (lanes 1 and 2 on the third, at z 144).
public class DeathTests : GameTest {
	static UIManager ui { get { return UIManager.instance; } }

	static void WaitUntil(System.Func<bool> done) {
		// This steps at most 900 times by Player.frameLength. The Assert after the loop turns a
		// condition that never comes true into a test failure rather than an endless wait.
		for (int i = 0; i < 900 && !done(); i++) Player.Wait(Player.frameLength);
		Assert.True(done());
	}

	// Runs into the first hole and waits for what follows the death animation.
	static MainCharacterController DieInTheHole() {
		MainCharacterController c = RunTests.StartRun();
		WaitUntil(() => !c.isAlive);
		// 1.3 s is the 0.5 s plus 0.8 s after which Job12 first sees the revive offer, so callers
		// start with that offer open.
		Player.Wait(1.3f);
		return c;
	}

	[Fact]
	public void Job12_HoleKillsThenPaidReviveRunsOnAutopilot() {
		GameData.instance.coins = 1000;
		MainCharacterController c = RunTests.StartRun();
		WaitUntil(() => !c.isAlive);
		// A death in the hole plays the water splash, while the obstacle test checks that an
		// obstacle death does not.
		Assert.True(c.GetComponent<MainCharacterParticles>().waterSplashParticle.isPlaying);
		float died = c.distance;
		Player.Wait(0.5f);
		Assert.Equal(ui.inGameUIState, ui.currentState);
		Player.Wait(0.8f);
		Assert.Equal(ui.reviveUIState, ui.currentState);
		Assert.Equal(0f, Time.timeScale);
		int price = GameData.instance.GetPriceForRevive(died);
		Assert.Equal(price.ToString(), ui.reviveUIState.priceLabel.text);

		int coins = GameData.instance.coins;
		Player.Click("ReviveYesButton");
		Assert.Equal(ui.inGameUIState, ui.currentState);
		Assert.Equal(coins - price, PlayerPrefs.GetInt("coins"));
		Assert.True(c.autoDriving && c.invulnerable);
		Player.Wait(2.5f);
		Assert.True(c.isAlive);
		// After 2.5 s on autopilot the runner is alive and more than 5 past where it died, so the
		// revive resumes the same run.
		Assert.True(c.distance > died + 5f);
	}

	[Fact]
	public void Revive_NotEnoughCoinsOffersTheMarketThenTimesOut() {
		MainCharacterController c = DieInTheHole();
		Player.Wait(1f);
		// No coins are set in this test, and here the Yes click opens the confirm dialog instead
		// of paying.
		Player.Click("ReviveYesButton");
		Assert.True(ui.confirmUI.gameObject.active);
		string left = ui.reviveUIState.countdownLabel.text;
		Player.Wait(2f);
		// The label is unchanged after 2 s, so the countdown stands still while the dialog is
		// open.
		Assert.Equal(left, ui.reviveUIState.countdownLabel.text);
		Player.Click("ConfirmOkButton");
		Assert.Equal(ui.cashUIState, ui.currentState);
		Player.Click("MarketBackButton");
		Assert.Equal(ui.reviveUIState, ui.currentState);
		// Coming back from the market restarts the countdown at 8. The offer is still open after 7
		// s and gives way to the post-game screen by 8.5 s.
		Assert.Equal("8", ui.reviveUIState.countdownLabel.text);
		Player.Wait(7f);
		Assert.Equal(ui.reviveUIState, ui.currentState);
		Player.Wait(1.5f);
		Assert.Equal(ui.postGameUIState, ui.currentState);
		Assert.False(c.isAlive);
	}

	[Fact]
	public void Revive_SecondChanceRevivesByItselfOnce() {
		GameData.instance.coins = 500;
		MainCharacterController c = RunTests.StartRun(false, "00000/Buy");
		// Bonus0 is saved as 0 right after the start, which shows the bought second chance was
		// taken into the run.
		Assert.Equal(0, PlayerPrefs.GetInt("Bonus0"));
		WaitUntil(() => !c.isAlive);
		Player.Wait(1.5f);
		// 1.5 s after the first death the game screen is still shown and the runner drives itself,
		// so the bonus revived it without an offer.
		Assert.Equal(ui.inGameUIState, ui.currentState);
		Assert.True(c.autoDriving);
		WaitUntil(() => c.isAlive);
		WaitUntil(() => !c.isAlive);
		Player.Wait(1.5f);
		Assert.Equal(ui.reviveUIState, ui.currentState);
	}

	// The first run's tutorial: jump, slide and step left as the lessons ask, then step back right
	// into the blocked lane.
	[Fact]
	public void Obstacles_LowIsJumpedHighSlidUnderFullKillsWithParticlesAndShake() {
		MainCharacterController c = RunTests.StartRun(true);
		MainCharacterParticles particles = c.GetComponent<MainCharacterParticles>();
		foreach (string swipe in new[] { "up", "down", "left" }) {
			WaitUntil(() => ui.tutorialUI.gameObject.active);
			Player.Swipe(swipe);
		}
		Assert.True(c.isAlive);
		Player.Swipe("right");
		WaitUntil(() => !c.isAlive);
		Assert.True(particles.eyeCollisionParticle.isPlaying && particles.footCollisionParticle.isPlaying);
		Assert.False(particles.waterSplashParticle.isPlaying);
		// The camera rig eases back to z -7 after a death; a shake moves it off.
		Player.Wait(Player.frameLength);
		Assert.NotEqual(-7f, c._mcManager.transform.localPosition.z, 2);
	}

	[Fact]
	public void Job13_PostGameShowsTheRunSavesStatsAndReportsTheScore() {
		List<long> reported = new List<long>();
		System.Action<string, Dictionary<string, object>> onReport = (board, report) => reported.Add((long)report["score"]);
		// The handler is removed in finally, so a failing assert leaves no listener for later
		// tests.
		GPGManager.submitScoreSucceededEvent += onReport;
		try {
			MainCharacterController c = DieInTheHole();
			Player.Click("ReviveNoButton");
			Assert.Equal(ui.postGameUIState, ui.currentState);
			long score = GameData.instance.score;
			// The score is (distance + medals) × 1.5 cut to a whole number. For example, 100.4
			// meters and 3 medals give 155.1, which becomes 155.
			Assert.Equal((long)((c.distance + c.coins) * 1.5f), score);
			Assert.Equal(c.coins + " medals", ui.postGameUIState.coinValue.text);
			// The label floors the distance while bestDistance rounds it, so 100.6 shows as 100
			// meters but is stored as 101.
			Assert.Equal(Mathf.FloorToInt(c.distance) + " meters", ui.postGameUIState.distanceValue.text);
			Assert.Equal(score + " points", ui.postGameUIState.scoreValue.text);
			Assert.NotEqual("", ui.postGameUIState.quoteLabel.text);
			Assert.Equal(new List<long> { score }, reported);
			Assert.Equal(Mathf.RoundToInt(c.distance), PlayerPrefs.GetInt("bestDistance"));
			Assert.Equal(c.coins, PlayerPrefs.GetInt("totalCoins"));
			Assert.Equal((int)score, PlayerPrefs.GetInt("bestScore"));
		}
		finally {
			GPGManager.submitScoreSucceededEvent -= onReport;
		}
		Player.Click("TryAgainButton");
		Assert.Equal(ui.preGameUIState, ui.currentState);
		Player.Click("StartRunButton");
		Player.Wait(1f);
		Assert.True(GameDirector.instance.mainCharacterController.distance < 20f);
	}

	// The run's distance and medals are set while the revive offer is open.
	[Fact]
	public void PostGame_PlayGamesAchievementsAtDistanceAndCoinThresholds() {
		List<string> unlocked = PlayGameServices.unlockedAchievements;
		// These are distance and medal pairs just under and at each threshold. No achievements
		// unlock at 4999/999, runner and grabber unlock at 5000/1000 and 9999/4999, and all four
		// unlock at 10000/5000.
		int[][] runs = { new[] { 4999, 999 }, new[] { 5000, 1000 }, new[] { 9999, 4999 }, new[] { 10000, 5000 } };
		string[] both = { "ach-runner", "ach-grabber" };
		string[][] expected = { new string[0], both, both, new[] { "ach-runner", "ach-marathon", "ach-grabber", "ach-winner" } };
		MainCharacterController c = DieInTheHole();
		for (int i = 0; i < runs.Length; i++) {
			if (i > 0) {
				Player.Click("TryAgainButton");
				Player.Click("StartRunButton");
				WaitUntil(() => ui.currentState == ui.reviveUIState);
			}
			unlocked.Clear();
			c.GetComponent<MegaMovePlayer>().totalDistance = runs[i][0] * 2f;
			c.CollectCoin(runs[i][1] - c.coins);
			Player.Click("ReviveNoButton");
			unlocked.Remove("ach-beginner");
			Assert.Equal(expected[i], unlocked.ToArray());
		}
		Player.Click("MenuButton");
		Assert.Equal(ui.mainMenuUIState, ui.currentState);
	}

	// Two bought Super medals bonuses: each run started uses one; the reset behind Try again uses none.
	[Fact]
	public void SuperMedals_OneBonusIsUsedPerRunStarted() {
		GameData.instance.coins = 1000;
		RunTests.StartRun(false, "00001/Buy", "00001/Buy");
		Assert.Equal(1, GameData.instance.bonuses[1].owned);
		WaitUntil(() => ui.currentState == ui.reviveUIState);
		Player.Click("ReviveNoButton");
		Player.Click("TryAgainButton");
		Assert.Equal(1, GameData.instance.bonuses[1].owned);
		Player.Click("StartRunButton");
		Assert.Equal(0, GameData.instance.bonuses[1].owned);
		Assert.True(CoinManager.instance.onlyBonusCoin);
	}
}
