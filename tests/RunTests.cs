/*
 * Plays runs started from the main menu with simulated keys, swipes and touches, and checks
 * movement, coin pickups, power-ups, pausing and the tutorial. StartRun walks through the menus
 * and returns the active character. RunUntil advances one frame at a time and watches the coin
 * pool, logging each coin whose graphics have just gone hidden. Run and CollectedValue build on
 * that log, and tests compare its value with the coins held by the character and by GameData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class RunTests : GameTest {
	// The character, after the player starts a run from the main menu (tutorial done unless asked),
	// having clicked the given buttons of the pre-game screen first.
	internal static MainCharacterController StartRun(bool tutorial = false, params string[] preGame) {
		// Marking the tutorial done skips the lesson segments. Passing true keeps the fresh-start
		// value, so the run begins with the lessons.
		if (!tutorial) GameData.instance.tutorialDone = 1;
		Player.Click("MessageOkButton");
		Player.Click("PlayButton");
		foreach (string button in preGame) Player.Click(button);
		Player.Click("StartRunButton");
		return GameDirector.instance.mainCharacterController;
	}

	/// <summary>
	/// Follows nextSegment links to the farthest active segment, the far end of the track built so
	/// far.
	/// </summary>
	static Segment Last(Segment s) {
		while (s.nextSegment != null && s.nextSegment.gameObject.active) s = s.nextSegment;
		return s;
	}

	// The coins the runner picked up (their gfx hidden) while the game ran until the condition held.
	readonly List<Coin> _collected = new List<Coin>();
	/// <summary>
	/// These are the coins whose graphics were hidden at the previous frame. A coin is logged only
	/// on the frame its graphics first go hidden, so a coin that stays hidden for many frames
	/// counts once.
	/// </summary>
	HashSet<Coin> _hidden = new HashSet<Coin>();

	void RunUntil(Func<bool> done) {
		Transform pool = ((GameObjectPool)Object.FindObjectOfType(typeof(GameObjectPool))).transform;
		for (int i = 0; !done(); i++) {
			// The message takes 900 frames to be 30 s of game time.
			Assert.True(i < 900, "Still waiting after 30 s");
			Player.Wait(Player.frameLength);
			HashSet<Coin> hidden = new HashSet<Coin>();
			foreach (Transform t in pool) {
				Coin coin = t.GetComponent<Coin>();
				// A coin counts when it is still active in the pool but its first graphic is
				// hidden. hidden.Add keeps a coin seen twice in one frame from counting twice, and
				// _hidden excludes coins that were already hidden a frame earlier.
				if (coin != null && coin.gameObject.active && !coin.gfx[0].gameObject.active && hidden.Add(coin) && !_hidden.Contains(coin)) _collected.Add(coin);
			}
			_hidden = hidden;
		}
	}

	void Run(float seconds) {
		float end = Time.time + seconds;
		// The 1 ms of slack keeps float rounding in Time.time from adding an extra frame.
		RunUntil(() => Time.time >= end - 0.001f);
	}

	int CollectedValue() {
		int value = 0;
		// Each coin's enum value is its worth; types past Gold add nothing to the sum.
		foreach (Coin coin in _collected) if (coin.type <= CoinTypes.Gold) value += (int)coin.type;
		return value;
	}

	[Fact]
	public void Job10_RunStartsThenKeysAndSwipesMoveTheRunner() {
		Assert.Equal("MenuMusic", Jukebox.currentClip);
		MainCharacterController c = StartRun();
		// Input stays locked just after the start, so the left arrow changes no lane; after a
		// second the lock lifts and the run music has taken over.
		Assert.True(c.inputLocked);
		Player.Key(KeyCode.LeftArrow, 0.1f);
		Assert.Equal(0, c.lanesChanged);
		Player.Wait(1f);
		Assert.False(c.inputLocked);
		Assert.Equal("InGameMusic", Jukebox.currentClip);
		// The far end of the track is recorded so that the last check can show more track was
		// built ahead.
		Vector3 ahead = Last(c.currentSegment).transform.position;

		// The lanes are 2.5 apart: left moves to -2.5 and a right swipe returns to 0.
		Player.Key(KeyCode.LeftArrow, 0.6f);
		Assert.Equal(-2.5f, c.transform.position.x, 1);
		Player.Swipe("right");
		Player.Wait(0.6f);
		Assert.Equal(0f, c.transform.position.x, 1);
		// A touch that begins on the pause button and leaves it by less than a swipe is no swipe.
		Player.Touch(TouchPhase.Began, new Vector2(440f, 750f), Vector2.zero);
		Player.Touch(TouchPhase.Moved, new Vector2(440f, 700f), new Vector2(0f, -50f));
		Player.Touch(TouchPhase.Ended, new Vector2(440f, 700f), Vector2.zero);
		Assert.Equal(0, c.jumps);
		Player.Swipe("up");
		Assert.True(c.jumping);
		Player.Wait(1f);
		Player.Key(KeyCode.DownArrow, 0.1f);
		Assert.True(c.crouching);
		// Two lane changes, one jump and one slide, while the touch on the pause button counted as
		// nothing.
		Assert.Equal(new[] { 2, 1, 1 }, new[] { c.lanesChanged, c.jumps, c.slides });
		float distance = c.distance;
		// In 0.3 s the runner covers 3 to 3.3 units, about 10 to 11 per second, and by now it runs
		// faster than its start speed.
		Player.Wait(0.3f);
		Assert.InRange(c.distance - distance, 3f, 3.3f);
		Assert.True(c.speed > c.startSpeed);
		Assert.True(Last(c.currentSegment).transform.position.z > ahead.z);
	}

	// The first plain segment has coin lines on both side lanes (a silver and a gold among them on the
	// right); the hole after it has a jump arc over the hole: the runner jumps where it starts.
	[Fact]
	public void Job11_CoinsInLinesAndJumpArcsPayTheirValues() {
		MainCharacterController c = StartRun();
		// Moves left for the left coin line, back to the centre, right for the line with the
		// silver and gold, then back to the centre before the hole.
		Run(1f);
		Player.Key(KeyCode.LeftArrow, 0.1f);
		Run(0.5f);
		Player.Key(KeyCode.RightArrow, 0.1f);
		Run(0.3f);
		Player.Key(KeyCode.RightArrow, 0.1f);
		Run(1f);
		Player.Key(KeyCode.LeftArrow, 0.1f);
		// The start of the jump arc is the nearest active coin higher than 1.5. The runner waits
		// until it is one coin spacing short of that coin and then jumps.
		float arc = float.MaxValue;
		foreach (Coin k in Object.FindObjectsOfType(typeof(Coin)))
			if (k.gameObject.active && k.transform.position.y > 1.5f) arc = Mathf.Min(arc, k.transform.position.z);
		RunUntil(() => c.transform.position.z >= arc - CoinManager.instance.coinDistance);
		Player.Swipe("up");
		Run(1f);

		Assert.True(c.isAlive);
		Assert.Contains(_collected, k => k.type == CoinTypes.Silver);
		Assert.Contains(_collected, k => k.type == CoinTypes.Gold);
		// A coin collected higher than 2.5 shows that the jump went through the arc.
		Assert.Contains(_collected, k => k.transform.position.y > 2.5f);
		Assert.Equal(CollectedValue(), c.coins);
		Assert.Equal(c.coins, GameData.instance.coins);

		// A collected coin that the pool hands out again is shown, its particles hidden.
		Coin used = _collected.Find(k => k.gameObject.active);
		GameObjectPool.DeSpawnObject(used.gameObject);
		// Spawns repeatedly until the pool hands back this exact object.
		while (GameObjectPool.SpawnObject(used.gameObject) != used.gameObject) { }
		Assert.True(used.gfx[0].gameObject.active);
		Assert.False(used.transform.FindChild("particle").gameObject.active);
	}

	// Cheat keys: V shield, B magnet, N double coins.
	[Fact]
	public void PowerUps_MagnetPullsCoinsFromTheSideLanesForItsTime() {
		MainCharacterController c = StartRun();
		Player.Wait(1f);
		Player.Key(KeyCode.B, 0.1f);
		// Without useCheatKeys the B key does nothing; once they are enabled, the same key turns
		// on the magnet collider.
		Assert.False(c.magnetCollider.enabled);
		c.GetComponent<MainCharacterPowerUpEffects>().useCheatKeys = true;
		Player.Key(KeyCode.B, 0.1f);
		Assert.True(c.magnetCollider.enabled);
		RunUntil(() => c.transform.position.z >= 96f);
		// A gold coin was collected with no lane change, so the magnet pulled it in from a side
		// lane.
		Assert.Contains(_collected, k => k.type == CoinTypes.Gold);
		Assert.Equal(0, c.lanesChanged);
		Assert.Equal(CollectedValue(), c.coins);
		Player.Swipe("up");
		Run(2f);
		Assert.False(c.magnetCollider.enabled);
	}

	// The hole ahead is jumped with no input.
	[Fact]
	public void PowerUps_ShieldProtectsAndDrivesForItsTime() {
		MainCharacterController c = StartRun();
		c.GetComponent<MainCharacterPowerUpEffects>().useCheatKeys = true;
		Player.Wait(1f);
		Player.Key(KeyCode.V, 0.1f);
		// The shield turns on invulnerability, autopilot and the magnet together. After 4.8 s the
		// runner is alive and has jumped the hole once by itself; 0.2 s later all three are off.
		Assert.True(c.invulnerable && c.autoDriving && c.magnetCollider.enabled);
		Run(4.8f);
		Assert.True(c.isAlive);
		Assert.Equal(1, c.jumps);
		Run(0.2f);
		Assert.False(c.invulnerable || c.autoDriving || c.magnetCollider.enabled);
	}

	[Fact]
	public void PowerUps_DoubleCoinsDoublesEachCoinsValue() {
		MainCharacterController c = StartRun();
		c.GetComponent<MainCharacterPowerUpEffects>().useCheatKeys = true;
		Player.Wait(1f);
		Player.Key(KeyCode.N, 0.1f);
		Player.Key(KeyCode.RightArrow, 0.1f);
		RunUntil(() => c.transform.position.z >= 90f);
		Assert.Contains(_collected, k => k.type == CoinTypes.Silver);
		// Every collected coin is paid at twice its value, and GameData holds the same total.
		Assert.Equal(2 * CollectedValue(), c.coins);
		Assert.Equal(c.coins, GameData.instance.coins);
	}

	// The bought level (1 s at level 1) adds its time to the manager's base time.
	[Fact]
	public void PowerUps_DoubleCoinsLastsItsBaseTimePlusTheBoughtUpgrade() {
		GameData.instance.upgrades[0].currentLevel = 1;
		PowerUpManager.instance.doubleCoinsBaseDuration = 0.5f;
		MainCharacterController c = StartRun();
		c.GetComponent<MainCharacterPowerUpEffects>().useCheatKeys = true;
		Player.Wait(1f);
		Player.Key(KeyCode.N, 0.1f);
		// Base 0.5 s plus 1 s for level 1 gives about 1.5 s: the multiplier is still 2 one second
		// after the key and is back to 1 half a second later.
		Player.Wait(1f);
		Assert.Equal(2, c.coinValueMultiplier);
		Player.Wait(0.5f);
		Assert.Equal(1, c.coinValueMultiplier);
	}

	[Fact]
	public void SuperMedals_TheRunSpawnsOnlyBonusCoins() {
		GameData.instance.coins = 300;
		// 300 coins buy bonus 00001 on the pre-game screen. During the run its owned count is 0,
		// and every collected coin is a coinBonus worth 5.
		MainCharacterController c = StartRun(false, "00001/Buy");
		Player.Wait(1f);
		Player.Key(KeyCode.RightArrow, 0.1f);
		RunUntil(() => c.transform.position.z >= 80f);
		Assert.Equal(0, GameData.instance.bonuses[1].owned);
		Assert.NotEmpty(_collected);
		Assert.All(_collected, k => Assert.Equal("coinBonus", k.name));
		Assert.Equal(5 * _collected.Count, c.coins);
	}

	// Every call counts as a lane change, also one past the side lanes.
	[Fact]
	public void Lanes_TheRunnerStopsAtTheSideLanes() {
		MainCharacterController c = StartRun();
		Player.Wait(1f);
		// Two lefts stop at -2.5. Three rights from there reach 2.5, the third pushing against the
		// edge, and all five calls are counted. One left from the right edge returns to 0.
		Player.Key(KeyCode.LeftArrow, 0.3f);
		Player.Key(KeyCode.LeftArrow, 0.3f);
		Assert.Equal(-2.5f, c.transform.position.x, 2);
		for (int i = 0; i < 3; i++) Player.Key(KeyCode.RightArrow, 0.3f);
		Player.Wait(0.3f);
		Assert.Equal(2.5f, c.transform.position.x, 2);
		Assert.Equal(5, c.lanesChanged);
		Player.Key(KeyCode.LeftArrow, 0.5f);
		Assert.Equal(0f, c.transform.position.x, 2);
	}

	// The tutorial's third lesson leaves the runner in lane 1 with lanes 1 and 2 blocked ahead: on
	// the shield's autopilot it steps to lane 0, not into lane 2.
	[Fact]
	public void Autopilot_StepsToTheNearestFreeLane() {
		MainCharacterController c = StartRun(true);
		c.GetComponent<MainCharacterPowerUpEffects>().useCheatKeys = true;
		// Each lesson is answered with its key when its prompt appears. A right press before the
		// third prompt moves the runner to lane 2, and that lesson's left brings it back to lane
		// 1, giving two lane changes.
		foreach (KeyCode key in new[] { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow }) {
			if (key == KeyCode.LeftArrow) Player.Key(KeyCode.RightArrow, 0.1f);
			RunUntil(() => UIManager.instance.tutorialUI.gameObject.active);
			Player.Key(key, Player.frameLength);
		}
		Assert.Equal(2, c.lanesChanged);
		Player.Key(KeyCode.V, 0.1f);
		// The shield's autopilot makes one more lane change, to -2.5.
		RunUntil(() => c.transform.position.z >= 152f);
		Assert.Equal(-2.5f, c.transform.position.x, 1);
		Assert.Equal(3, c.lanesChanged);
	}

	[Fact]
	public void Job14_PauseFreezesResumeCountsDownExitSavesAndLeaves() {
		UIManager ui = UIManager.instance;
		MainCharacterController c = StartRun();
		Player.Wait(1.5f);
		Player.Click("PauseButton");
		Assert.Equal(ui.pauseUIState, ui.currentState);
		float distance = c.distance;
		// The music volume changed from the pause options is saved to prefs at once, and going
		// back returns to the pause screen.
		Player.Click("PauseOptionsButton");
		Player.Slide("MusicSlider", 0.3f);
		Player.Click("InGameOptionsBackButton");
		Assert.Equal(ui.pauseUIState, ui.currentState);
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("musicVolume"), 3);

		Player.Click("ResumeButton");
		List<string> counts = new List<string>();
		// Collects each distinct non-empty countdown label in the order it appears, until the
		// in-game screen takes over.
		RunUntil(() => {
			string label = ui.resumeGameCountdownUIState.countdownLabel.text;
			if (label != "" && !counts.Contains(label)) counts.Add(label);
			return ui.currentState == ui.inGameUIState;
		});
		Assert.Equal(new[] { "3", "2", "1", Localization.instance.Get("CountdownEnd") }, counts);
		// No distance is covered during the pause or the countdown.
		Assert.Equal(distance, c.distance);
		Player.Wait(0.5f);
		Assert.True(c.distance > distance + 4f);

		Player.Click("PauseButton");
		Player.Click("ExitButton");
		// Exit first asks for confirmation and stays on the pause screen. OK returns to the menu
		// with time scale restored and saves the run's rounded distance as the total, since the
		// prefs started empty.
		Assert.Equal(ui.pauseUIState, ui.currentState);
		distance = c.distance;
		Player.Click("ConfirmOkButton");
		Assert.Equal(ui.mainMenuUIState, ui.currentState);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(Mathf.RoundToInt(distance), PlayerPrefs.GetInt("totalDistance"));
	}

	[Fact]
	public void Job15_TutorialLessonsPauseUntilTheExpectedInput() {
		UIManager ui = UIManager.instance;
		MainCharacterController c = StartRun(true);
		// Starting a run with the tutorial marks it done straight away.
		Assert.Equal(1, GameData.instance.tutorialDone);
		string[] lessons = { "tutorialJump", "tutorialSlide", "tutorialLeft", "tutorialRight" };
		// The four lesson segments follow the current one in this order.
		Segment s = c.currentSegment.nextSegment;
		for (int i = 0; i < lessons.Length; i++, s = s.nextSegment) Assert.Equal(lessons[i], s.name);

		// At a lesson, time stops. A down swipe and a left key are ignored and the distance stays
		// frozen; only the expected up swipe closes the prompt, resumes time and makes the jump.
		RunUntil(() => ui.tutorialUI.gameObject.active);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(ui.tutorialUI.arrow.IsPlaying("ArrowSwipeUp"));
		float distance = c.distance;
		Player.Swipe("down");
		Player.Key(KeyCode.LeftArrow, 0.5f);
		Assert.True(ui.tutorialUI.gameObject.active);
		Assert.Equal(distance, c.distance);
		Assert.False(c.crouching);
		Player.Swipe("up");
		Assert.False(ui.tutorialUI.gameObject.active);
		Assert.Equal(1f, Time.timeScale);
		Player.Wait(0.2f);
		Assert.True(c.transform.position.y > 1f);

		RunUntil(() => ui.tutorialUI.gameObject.active);
		Assert.True(ui.tutorialUI.arrow.IsPlaying("ArrowSwipeDown"));
		Player.Key(KeyCode.DownArrow, 0.1f);
		Assert.True(c.crouching);

		RunUntil(() => ui.tutorialUI.gameObject.active);
		Assert.True(ui.tutorialUI.arrow.IsPlaying("ArrowSwipeLeft"));
		Player.Swipe("left");
		Player.Wait(1f);
		Assert.True(c.isAlive);
		Assert.Equal(-2.5f, c.transform.position.x, 2);
		// One jump, one slide and one lane change, one for each lesson answered.
		Assert.Equal(new[] { 1, 1, 1 }, new[] { c.jumps, c.slides, c.lanesChanged });
	}
}
