/*
 * Checks that progress and options are written to PlayerPrefs and read back into GameData, by
 * changing figures, restarting with Start and reading GameData.instance again. The base
 * constructor deletes the prefs file, so each test begins from defaults, while Start keeps the
 * file, so each restart shows what was saved. One test writes the prefs directly and checks that
 * each key lands in the matching field and that Save and SaveOptions write it back.
 */
using UnityEngine;
using Xunit;

public class ProgressTests : GameTest {
	[Fact]
	public void Job18_ProgressPersistsThroughPlayerPrefsUntilClearAll() {
		Player.Click("MessageOkButton");
		Player.Click("OptionsButton");
		Player.Slide("MusicSlider", 0.4f);
		Player.Click("OptionsBackButton");
		// From 1000 coins, buying bonus 00000 and upgrade 00002 leaves 250 after the restart, so
		// the two purchases cost 750 together.
		GameData.instance.coins = 1000;
		Player.Click("PlayButton");
		Player.Click("00000/Buy");
		Player.Click("UpgradesButton");
		Player.Click("00002/Buy");

		Start();
		GameData data = GameData.instance;
		Assert.Equal(250, data.coins);
		Assert.Equal(1, data.bonuses[0].owned);
		Assert.Equal(1, data.upgrades[2].currentLevel);
		Assert.Equal(0.4f, data.musicVolume, 4);

		// ClearAll zeroes coins at once, and its effect must survive a restart, with music volume
		// back at its default of 1.
		data.ClearAll();
		Assert.Equal(0, data.coins);
		Start();
		data = GameData.instance;
		Assert.Equal(0, data.coins);
		Assert.Equal(0, data.bonuses[0].owned);
		Assert.Equal(0, data.upgrades[2].currentLevel);
		Assert.Equal(1f, data.musicVolume);
	}

	/// <summary>
	/// These are the PlayerPrefs keys in the same order as the fields compared below. The i-th key
	/// is given i + 1, so coins gets 2 and Bonus1 gets 17.
	/// </summary>
	static readonly string[] intKeys = { "tutorialDone", "coins", "bestScore", "bestCoins", "bestDistance", "totalCoins", "totalPowerUps",
		"totalDistance", "totalJumps", "totalSlide", "totalChangeLane", "Upgr0", "Upgr1", "Upgr2", "Upgr3", "Bonus0", "Bonus1" };
	static readonly string[] floatKeys = { "musicVolume", "soundVolume", "controlSensivity" };

	[Fact]
	public void SaveWritesEveryFigureUnderTheKeyLoadReadsItFrom() {
		for (int i = 0; i < intKeys.Length; i++) PlayerPrefs.SetInt(intKeys[i], i + 1);
		// The float keys get 0.25, 0.5 and 0.75 in turn.
		for (int i = 0; i < floatKeys.Length; i++) PlayerPrefs.SetFloat(floatKeys[i], (i + 1) / 4f);
		PlayerPrefs.Save();
		Start();
		GameData data = GameData.instance;
		Assert.Equal(new long[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17 }, new long[] { data.tutorialDone, data.coins,
			data.bestScore, data.bestCoins, data.bestDistance, data.totalCoins, data.totalPowerUps, data.totalDistance, data.totalJumps,
			data.totalSlide, data.totalChangeLane, data.upgrades[0].currentLevel, data.upgrades[1].currentLevel, data.upgrades[2].currentLevel,
			data.upgrades[3].currentLevel, data.bonuses[0].owned, data.bonuses[1].owned });
		Assert.Equal(new[] { 0.25f, 0.5f, 0.75f }, new[] { data.musicVolume, data.soundVolume, data.controlSensivity });
		// The saved sound volume of 0.5 is applied to the global listener volume at start.
		Assert.Equal(0.5f, AudioListener.volume);

		// With storage wiped, Save and SaveOptions must write every figure back under the same
		// key. The key is put on both sides of the comparison, so a failure names it.
		PlayerPrefs.DeleteAll();
		data.Save();
		data.SaveOptions();
		for (int i = 0; i < intKeys.Length; i++) Assert.Equal(intKeys[i] + "=" + (i + 1), intKeys[i] + "=" + PlayerPrefs.GetInt(intKeys[i]));
		for (int i = 0; i < floatKeys.Length; i++) Assert.Equal((i + 1) / 4f, PlayerPrefs.GetFloat(floatKeys[i]));
	}

	// A saved control sensitivity, or the default without one, sets every character's swipe length at start.
	[Fact]
	public void SavedSensitivityReachesEveryCharacterAtStart() {
		// With no saved value the swipe length sits 0.375 of the way from swipeMin to swipeMax. A
		// saved 0.8 moves it to 0.8 of the way at the next start.
		float min = GameData.instance.swipeMin, max = GameData.instance.swipeMax;
		foreach (GameObject c in GameDirector.instance.characters)
			Assert.Equal(min + (max - min) * 0.375f, c.GetComponent<SwipeDetector>().swipeLength, 4);
		PlayerPrefs.SetFloat("controlSensivity", 0.8f);
		PlayerPrefs.Save();
		Start();
		foreach (GameObject c in GameDirector.instance.characters)
			Assert.Equal(min + (max - min) * 0.8f, c.GetComponent<SwipeDetector>().swipeLength, 4);
	}
}
