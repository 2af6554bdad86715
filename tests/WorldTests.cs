using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The track as a test sets it up before or during a run: runs start in the background environment
// (1); the basic one (0) holds every straight segment prefab of the scene.
static class Track {
	public static WorldDirector world { get { return WorldDirector.instance; } }
	public static MainCharacterController runner { get { return GameDirector.instance.mainCharacterController; } }
	public static CameraManager camera { get { return Scene.mainCamera.GetComponent<CameraManager>(); } }

	public static Segment Prefab(string name) {
		return Array.Find(world.environments[0].straightSegments, s => s.name == name);
	}

	// The environment's next straight segments are picked from these.
	public static void Ahead(int env, params string[] names) {
		world.environments[env].straightSegments = names.Select(Prefab).ToArray();
		world.environments[env].GenerateDictionaries();
	}

	// A run without the tutorial, started as a player starts it.
	public static void Run() {
		GameData.instance.tutorialDone = 1;
		Player.Click("MessageOkButton");
		Player.Click("PlayButton");
		Player.Click("StartRunButton");
	}

	public static void Until(Func<bool> done, float seconds = 10f) {
		for (float t = 0f; !done(); t += Player.frameLength) {
			Assert.True(t < seconds, "timed out at " + runner.currentSegment.name + " " + runner.transform.position + (runner.isAlive ? " alive" : " dead"));
			Player.Wait(Player.frameLength);
		}
	}

	public static void RunTo(string segment) { Until(() => runner.currentSegment.name == segment); }

	// The spawned chain from a segment on, at most count long.
	public static List<Segment> Chain(Segment from, int count) {
		List<Segment> chain = new List<Segment>();
		for (Segment s = from; s != null && s.gameObject.active && chain.Count < count; s = s.nextSegment) chain.Add(s);
		return chain;
	}
}

public class WorldTests : GameTest {
	static MainCharacterController runner { get { return Track.runner; } }

	[Fact]
	public void Job16_TrackFeatures_ForkLianaBranchesCutsceneAndTriggers() {
		// One segment ahead: each next one is picked from the list when the runner leaves a segment.
		Track.world.visibleSegments = 1;
		Track.Ahead(1, "fork");
		Track.Run();
		CameraManager cam = Track.camera;

		// The left lane of the fork turns left; the track goes on from that branch.
		Track.Ahead(1, "liana");
		Track.RunTo("fork");
		Player.Key(KeyCode.LeftArrow, 0.1f);
		Track.Until(() => runner.turning);
		Track.Ahead(1, "branches");
		Track.RunTo("liana");
		Assert.True(runner.isAlive);
		Assert.True(runner.transform.forward.x < -0.99f);

		// On the liana's lane the hand catches it and time slows; Up lets go, over the hole.
		Player.Key(KeyCode.RightArrow, 0.1f);
		Track.Until(() => runner.transform.position.y > 3f);
		Assert.Equal(0.5f, Time.timeScale);
		Player.Key(KeyCode.UpArrow, 0.1f);
		Track.Ahead(1, "interactive");
		Track.RunTo("branches");
		Assert.True(runner.isAlive);
		Assert.Equal(1f, Time.timeScale);

		// Branches: input locked, the camera in cutscene, then held while the long jump goes up, cut to
		// the next segment's camera dummy, looking at the runner, and following again.
		Track.Until(() => runner.inputLocked);
		Assert.Equal(CameraManager.State.Cutscene, cam.state);
		Track.Until(() => cam.state == CameraManager.State.Holded);
		Vector3 held = cam.transform.position;
		Track.Until(() => runner.transform.position.y > 10f);
		Assert.Equal(held, cam.transform.position);
		Transform dummy = runner.currentSegment.nextSegment.cameraDummy;
		Track.Until(() => cam.transform.position == dummy.position);
		Track.Until(() => cam.state == CameraManager.State.Intro);
		Player.Wait(Player.frameLength);
		Assert.True(Vector3.Dot(cam.transform.forward, (runner.cameraTarget.position - cam.transform.position).normalized) > 0.999f);
		Track.Until(() => !runner.inputLocked);
		Assert.Equal(CameraManager.State.Game, cam.state);
		// Back down the same way: locked and held again, cut to the next dummy, then following, unlocked.
		Track.Until(() => runner.inputLocked);
		Track.Until(() => cam.state == CameraManager.State.Holded);
		Track.Until(() => cam.transform.position == dummy.position);
		Track.Until(() => !runner.inputLocked);
		Assert.Equal(CameraManager.State.Game, cam.state);

		// The interactive segment's trigger bursts its particles as the runner passes it; the next
		// one, just spawned, has its props sway one after the other.
		Track.RunTo("interactive");
		ParticleSystem burst = runner.currentSegment.GetComponentInChildren<OnTriggerEmitParticle>().pSystem;
		Assert.False(burst.isPlaying);
		InteractiveSegmentPlayAnimation play = runner.currentSegment.nextSegment.GetComponentInChildren<InteractiveSegmentPlayAnimation>();
		Animation[] props = play.objectToPlayAnimation;
		Player.Wait(Player.frameLength); // its first frame
		Assert.True(props[0].IsPlaying("sway"));
		Assert.False(props[1].IsPlaying("sway"));
		Track.Until(() => props[1].IsPlaying("sway"), 1f);
		// An interaction after the whole sequence has played does nothing.
		play.playOnEnable = false;
		play.InteractionDone();
		Track.Until(() => burst.isPlaying, 2f);
		Assert.True(runner.isAlive);
	}

	// The fork's middle lane is a wall; a liana not let go swings past its dead angle and drops the
	// runner, and time runs at its pace again.
	[Fact]
	public void ForkWallLaneKillsAndALianaHeldTooLongDrops() {
		Track.Ahead(1, "fork");
		Track.Run();
		Track.Until(() => !runner.isAlive);
		Assert.Equal("fork", runner.currentSegment.name);

		Start();
		Track.Ahead(1, "liana");
		Track.Run();
		Track.Until(() => Time.timeScale == 0.5f && runner.transform.position.y > 2f);
		Liana liana = runner.currentSegment.GetComponentInChildren<Liana>();
		Track.Until(() => !runner.isAlive);
		Assert.True(liana.angle > liana.deadAngle);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void SegmentsJoinAtTheNextSpawnAndAForkWaitsForItsBranch() {
		Track.world.visibleSegments = 4;
		Track.Ahead(1, "fork");
		Track.Run();
		List<Segment> chain = Track.Chain(Track.world.startingSegment, 10);
		Assert.Equal(new[] { "start", "fork" }, chain.Select(s => s.name));
		AssertJoined(chain);

		Track.Ahead(1, "plain");
		Track.RunTo("fork");
		Player.Key(KeyCode.RightArrow, 0.1f);
		Track.Until(() => runner.turning);
		Fork fork = (Fork)runner.currentSegment;
		chain = Track.Chain(fork, 10);
		Assert.Equal(5, chain.Count);
		Assert.Equal(fork.nextSpawnTargets[2].position, chain[1].transform.position);
		Assert.Equal(fork.nextSpawnTargets[2].rotation, chain[1].transform.rotation);
		AssertJoined(chain);
	}

	static void AssertJoined(List<Segment> chain) {
		for (int i = 0; i + 1 < chain.Count; i++) {
			Assert.Equal(chain[i].GetNextSpawnTransform().position, chain[i + 1].transform.position);
			Assert.Equal(chain[i].GetNextSpawnTransform().rotation, chain[i + 1].transform.rotation);
		}
	}

	[Fact]
	public void CornersComeAfterMinToMaxStraights() {
		WorldDirector world = Track.world;
		world.minStraightSegments = 2;
		world.maxStraightSegments = 4;
		world.visibleSegments = 24;
		Track.Ahead(1, "plain");
		world.environments[1].cornerSegments = new[] { Track.Prefab("hole") };
		world.environments[1].GenerateDictionaries();
		Track.Run();
		string track = string.Join(" ", Track.Chain(world.startingSegment, 25).Skip(1).Select(s => s.name));
		string[] straights = track.Split("hole").Select(r => r.Trim()).ToArray();
		Assert.True(straights.Length > 5);
		foreach (string run in straights.Take(straights.Length - 1)) Assert.InRange(run.Split(' ').Length, 2, 3);
		Assert.Contains(straights, r => r.Split(' ').Length == 2);
		Assert.Contains(straights, r => r.Split(' ').Length == 3);
	}

	[Fact]
	public void TutorialSegmentsComeFirstOnTheFirstRun() {
		Track.Ahead(1, "plain");
		Player.Click("MessageOkButton");
		Player.Click("PlayButton");
		Player.Click("StartRunButton");
		Assert.Equal(new[] { "start", "tutorialJump", "tutorialSlide", "tutorialLeft", "tutorialRight", "plain", "plain" },
			Track.Chain(Track.world.startingSegment, 10).Select(s => s.name));
		Assert.Equal(1, GameData.instance.tutorialDone);
	}

	// Background (tiles, left through the end tile) -> basic -> stadium -> basic -> background: each
	// change fades; the stadium has the noise and, for a while, the years-and-place caption.
	[Fact]
	public void EnvironmentsCycleThroughTheBasicOneWithFadeTilesAndStadiumEffects() {
		WorldDirector world = Track.world;
		world.visibleSegments = 2;
		world.GetComponent<BackgroundDirector>().visibleTiles = 1;
		for (int e = 0; e < 3; e++) {
			Track.Ahead(e, "plain");
			world.environments[e].minEnvironmentSegments = 1;
			world.environments[e].maxEnvironmentSegments = 2;
		}
		InGameUIState ui = UIManager.instance.inGameUIState;
		Track.Run();
		Assert.NotEmpty(Tiles());

		Track.RunTo("basicFirst");
		Assert.True(ui.fadeObject.active);
		Assert.Empty(Tiles());
		Track.Until(() => !ui.fadeObject.active, 1f);

		Track.RunTo("basicLast");
		Track.RunTo("stadiumFirst");
		Assert.True(ui.noiseEffect.active);
		Assert.True(ui.yearsAndPlace.gameObject.active);
		Track.Until(() => !ui.yearsAndPlace.gameObject.active, 4f);
		Assert.True(ui.noiseEffect.active);

		Track.RunTo("stadiumLast");
		Track.RunTo("basicFirst");
		Assert.False(ui.noiseEffect.active);
		Track.RunTo("basicLast");
		Track.RunTo("backgroundFirst");
		Assert.NotEmpty(Tiles());
		Assert.Equal(1, world.currentEnvironmentIndex);
		Assert.True(runner.isAlive);
	}

	static BackgroundTile[] Tiles() { return UnityEngine.Object.FindObjectsOfType(typeof(BackgroundTile)).Cast<BackgroundTile>().ToArray(); }

	// The jump line of the low obstacle: coins every 2 m from 14 to 34 on the arc of a jump at the
	// start speed 20 with jump speed 12 and gravity 40, h = 0.6 d - 0.05 d^2, above the coin height 1.
	[Fact]
	public void JumpLineCoinsFollowTheJumpArc() {
		Track.Ahead(1, "obstacleLow");
		Track.Run();
		Segment low = Track.world.startingSegment.nextSegment;
		float[] expected = { 1f, 2f, 2.6f, 2.8f, 2.6f, 2f, 1f, 1f, 1f, 1f };
		Vector3[] coins = Coins().Select(c => low.transform.InverseTransformPoint(c.transform.position))
			.Where(p => p.z >= 0f && p.z < 40f).OrderBy(p => p.z).ToArray();
		Assert.Equal(expected.Length, coins.Length);
		for (int i = 0; i < coins.Length; i++) {
			Assert.Equal(14f + 2f * i, coins[i].z, 3);
			Assert.Equal(0f, coins[i].x, 3);
			Assert.Equal(expected[i], coins[i].y, 3);
		}
	}

	static Coin[] Coins() { return UnityEngine.Object.FindObjectsOfType(typeof(Coin)).Cast<Coin>().ToArray(); }

	// At level 5 the rare coins' bands are 12 (silver) then 6 (gold) of 100; the rest is bronze.
	// A bonus waits a whole interval (5 s), goes on the segment's power-up placer (lane 1, 8 m on,
	// 1 m up), and then comes at most once an interval.
	[Fact]
	public void RareCoinBandsFollowTheUpgradeAndBonusesComeOnceAnInterval() {
		GameData.instance.upgrades[2].currentLevel = 5;
		Track.world.changeEnvironmentEnabled = false;
		Track.Ahead(1, "plain");
		Track.Run();
		CoinManager manager = CoinManager.instance;
		Dictionary<string, int> drawn = new Dictionary<string, int> { { "coinBronze", 0 }, { "coinSilver", 0 }, { "coinGold", 0 } };
		for (int i = 0; i < 2000; i++) {
			GameObject coin = manager.InstantiateCoin(Vector3.down * 100f, Quaternion.identity);
			drawn[coin.name]++;
			GameObjectPool.DeSpawnObject(coin);
		}
		Assert.InRange(drawn["coinSilver"], 190, 290);
		Assert.InRange(drawn["coinGold"], 85, 155);

		// Bonuses spawn with segments; a new one is one not there the frame before.
		float start = Time.time;
		List<float> times = new List<float>();
		List<Coin> before = Bonuses().ToList();
		Assert.Empty(before);
		while (times.Count < 2) {
			Assert.True(Time.time - start < 14f, "timed out");
			Player.Wait(Player.frameLength);
			List<Coin> now = Bonuses().ToList();
			foreach (Coin bonus in now.Except(before)) {
				if (times.Count == 0)
					Assert.Contains(Track.Chain(runner.currentSegment, 10), s => s.transform.InverseTransformPoint(bonus.transform.position) == new Vector3(0f, 1f, 8f));
				times.Add(Time.time);
			}
			before = now;
		}
		Assert.True(times[0] - start > 4.5f);
		Assert.True(times[1] - times[0] >= 5f);
	}

	static Coin[] Bonuses() { return Coins().Where(c => c.type >= CoinTypes.PowerUpMagnet).ToArray(); }
}
