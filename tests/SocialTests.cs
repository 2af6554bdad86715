/*
 * Check the social screens: stats and coins read from PlayerPrefs, achievements from the local
 * social platform, and a leaderboard filled from scores raised through GPGManager. In the
 * leaderboard tests, OpenLeaderboard reaches the screen and ServiceAnswers fakes a service reply.
 * Rows and HasScrollRow then inspect the rebuilt grid, telling score rows from the Next and
 * Previous scroll rows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

public class SocialTests : GameTest {
	static string Board { get { return PluginsIDManager.instance.googlePlayLeaderboardID; } }

	/// <summary>
	/// Only score rows carry UILeaderboardItem, so the scroll rows are left out.
	/// </summary>
	static List<UILeaderboardItem> Rows() {
		List<UILeaderboardItem> rows = new List<UILeaderboardItem>();
		foreach (Transform child in UIManager.instance.leaderboardsUIState.grid.transform)
			if (child.GetComponent<UILeaderboardItem>() != null) rows.Add(child.GetComponent<UILeaderboardItem>());
		return rows;
	}

	/// <summary>
	/// Looks at the first UILabel under each grid child; callers pass "Next" or "Previous" as the
	/// text.
	/// </summary>
	static bool HasScrollRow(string prefabName) {
		foreach (Transform child in UIManager.instance.leaderboardsUIState.grid.transform)
			if (child.GetComponentInChildren<UILabel>().text == prefabName) return true;
		return false;
	}

	// The service answers a load with the given number of players, the local one at playerRank (0: absent).
	static void ServiceAnswers(int count, int playerRank) {
		// Ranks run from 1 to count with value 10000 - rank, so scores fall as rank rises. For
		// example, count 40 with playerRank 3 puts the local player's id at rank 3 and "p1", "p2",
		// "p4" and so on elsewhere.
		List<GPGScore> scores = new List<GPGScore>();
		for (int r = 1; r <= count; r++)
			scores.Add(new GPGScore { leaderboardId = Board, playerId = r == playerRank ? PlayGameServices.localPlayer.playerId : "p" + r,
				displayName = "Runner " + r, value = 10000 - r, rank = r });
		GPGManager.RaiseLoadScores(Board, null, scores);
		// The wait lets the grid rebuild from the raised scores before the caller inspects it.
		Player.Wait(Player.frameLength);
	}

	static void OpenLeaderboard() {
		Player.Click("MessageOkButton");
		Player.Click("SocialButton");
		Player.Click("LeaderboardButton");
	}

	[Fact]
	public void Job04_SocialShowsCoinsAndStatsShowsSavedBestAndTotals() {
		string[] keys = { "coins", "bestCoins", "bestScore", "bestDistance", "totalCoins", "totalDistance" };
		// Keys get 100 to 105 in order, so coins shows 100 and the five stats labels, matching
		// keys 1 to 5, show 101 to 105. Start() comes after the save so these values are in place
		// when it runs.
		for (int i = 0; i < keys.Length; i++) PlayerPrefs.SetInt(keys[i], 100 + i);
		PlayerPrefs.Save();
		Start();
		Player.Click("SocialButton");
		UIManager ui = UIManager.instance;
		// The coin widget shows on the social screen and is hidden again on return to the main
		// menu.
		Assert.True(ui.fruitWidget.gameObject.active);
		Assert.Equal("100", ui.fruitWidget.coinsLabel.text);
		Player.Click("StatsButton");
		StatsUIState stats = ui.statsUIState;
		UILabel[] labels = { stats.bestCoinsValueLabel, stats.bestScoreValueLabel, stats.bestDistanceValueLabel, stats.totalCoinsValueLabel, stats.totalDistanceValueLabel };
		for (int i = 0; i < labels.Length; i++) Assert.Equal((101 + i).ToString(), labels[i].text);
		Player.Click("StatsBackButton");
		Assert.Equal(ui.socialUIState, ui.currentState);
		Player.Click("SocialBackButton");
		Assert.Equal(ui.mainMenuUIState, ui.currentState);
		Assert.False(ui.fruitWidget.gameObject.active);
	}

	[Fact]
	public void Job05_AchievementsListLocalizedTextsAchievedOrNot() {
		SocialManager.instance.ReportProgress("FirstRun", 100);
		Player.Click("SocialButton");
		Player.Click("AchievementsButton");
		Transform grid = UIManager.instance.achievementsUIState.grid.transform;
		Assert.Equal(3, grid.GetChildCount());
		// Only FirstRun was reported at 100, so the first entry is achieved at full alpha while
		// the second is dimmed to 0.5 with the off icon.
		UIAchievement done = grid.GetChild(0).GetComponent<UIAchievement>();
		UIAchievement open = grid.GetChild(1).GetComponent<UIAchievement>();
		Assert.Equal("First steps", done.nameLabel.text);
		Assert.Equal("You finished your first run.", done.descriptionLabel.text);
		Assert.Equal(1f, done.nameLabel.alpha);
		Assert.Equal("Collector", open.nameLabel.text);
		Assert.Equal("Collect 500 medals in one run.", open.descriptionLabel.text);
		Assert.Equal(0.5f, open.descriptionLabel.alpha);
		Assert.Equal("achievement_off", open.transform.FindChild("Icon").GetComponent<UISprite>().spriteName);
		Player.Click("AchievementsBackButton");
		// Reopening must give the same three entries, not a second set.
		Player.Click("AchievementsButton");
		Assert.Equal(3, grid.GetChildCount());
	}

	[Fact]
	public void Job06_LeaderboardListsLoadedScoresByRankWithThePlayersRowTinted() {
		// A score reported before opening is the only entry, shown at rank 1 under "Player" as
		// "<value> points" in the player's tint.
		SocialManager.instance.ReportScore(1, Board);
		OpenLeaderboard();
		LeaderboardsUIState board = UIManager.instance.leaderboardsUIState;
		Assert.Equal(board, UIManager.instance.currentState);
		Assert.False(board.loadingObject.active);
		UILeaderboardItem row = Assert.Single(Rows());
		Assert.Equal("1", row.positionLabel.text);
		Assert.Equal("Player", row.nicknameLabel.text);
		Assert.EndsWith(" points", row.scoreLabel.text);
		Assert.True(long.Parse(row.scoreLabel.text.Split(' ')[0]) >= 1);
		Assert.Equal(row.playerColor, row.scoreLabel.color);
		Player.Click("LeaderboardBackButton");
		Assert.Equal(UIManager.instance.socialUIState, UIManager.instance.currentState);
	}

	[Fact]
	public void LeaderboardPagesNextAndPreviousTintsOnlyThePlayerAndKeepsThePage() {
		SocialManager.instance.ReportScore(1, Board);
		OpenLeaderboard();
		// Forty scores with the local player third: rows are named by rank, and only that row
		// takes the player's colour.
		ServiceAnswers(40, 3);
		List<UILeaderboardItem> rows = Rows();
		Assert.Equal(40, rows.Count);
		Assert.Equal("00003", rows[2].name);
		Assert.Equal(rows[2].playerColor, rows[2].positionLabel.color);
		Assert.Equal(rows[2].playerColor, rows[2].nicknameLabel.color);
		Assert.Equal(Color.white, rows[3].positionLabel.color);
		Assert.True(HasScrollRow("Next"));
		Assert.False(HasScrollRow("Previous"));

		// The next row is named after the last row of the page (from 1, 25 rows: 27).
		Player.Click("00027");
		Assert.True(HasScrollRow("Previous"));
		Assert.False(HasScrollRow("Next"));
		// The page stays when the screen is left and opened again.
		Player.Click("LeaderboardBackButton");
		Player.Click("LeaderboardButton");
		Assert.True(HasScrollRow("Previous"));
		Player.Click("00001");
		Assert.False(HasScrollRow("Previous"));

		// Reused rows (all pooled ones) lose the player's tint; 26 scores from row 1 give no next row.
		ServiceAnswers(41, 0);
		foreach (UILeaderboardItem r in Rows())
			Assert.Equal(new[] { Color.white, Color.white, Color.white }, new[] { r.positionLabel.color, r.nicknameLabel.color, r.scoreLabel.color });
		ServiceAnswers(26, 0);
		Assert.False(HasScrollRow("Next"));
	}

	[Fact]
	public void LeaderboardScopeCheckboxesReloadOnlyWhenCheckedAfterTheFirstFiveEvents() {
		OpenLeaderboard();
		ServiceAnswers(30, 0);
		// Six toggles, the last one unchecking Weekly, keep the 30 loaded rows; checking Friends
		// afterwards reloads with fewer rows.
		foreach (string[] e in new[] { new[] { "DailyCheck", "on" }, new[] { "DailyCheck", "off" }, new[] { "WeeklyCheck", "on" },
				new[] { "OverallCheck", "on" }, new[] { "GlobalCheck", "on" }, new[] { "WeeklyCheck", "off" } })
			Player.Check(e[0], e[1] == "on");
		Assert.Equal(30, Rows().Count);
		Player.Check("FriendsCheck", true);
		Assert.True(Rows().Count < 30);
	}

	[Fact]
	public void LocalSocialPlatformDescribesAchievementsAndCompletesThemAt100() {
		SocialManager social = SocialManager.instance;
		IAchievementDescription[] descriptions = null;
		// The test relies on the callback running before the call returns, since descriptions is
		// read right after it. The ids come back as FirstRun, Collector500, Marathon.
		social.LoadAchievementDescriptions(d => descriptions = d);
		Assert.Equal(new[] { "FirstRun", "Collector500", "Marathon" }, System.Array.ConvertAll(descriptions, d => d.id));
		Assert.Equal("Collector", descriptions[1].title);
		Assert.Equal("You collected 500 medals in one run.", descriptions[1].achievedDescription);

		// 99.9 leaves the achievement open and exactly 100 completes it with percentCompleted 100.
		// FirstRun stays incomplete here, and an unknown id throws KeyNotFoundException.
		social.ReportProgress("Collector500", 99.9);
		Assert.False(social.GetLocalAchievement("Collector500").completed);
		social.ReportProgress("Collector500", 100);
		IAchievement[] achievements = null;
		social.LoadAchievements(a => achievements = a);
		Assert.True(achievements[1].completed);
		Assert.Equal(100, achievements[1].percentCompleted);
		Assert.False(achievements[0].completed);
		Assert.Throws<KeyNotFoundException>(() => social.ReportProgress("NoSuchAchievement", 100));
	}
}
