// The world half of the scene: managers, the track's segment prefabs, coins, the character and the
// camera rig, wired as the gameplay scripts' fields say. Art is blank: renderers hold a named material,
// clips a length and the events the code waits for. The track is flat at y 0 and runs along local z.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scene {
	// Layers (a mask is 1 << layer). Terrain: ground under the path, for the character's ground ray.
	// Trigger: what its line casts sweep (obstacles, holes, liana, tutorial and cutscene triggers).
	// Fork: forkIn and forkOut. Coin: coins. Character: its own trigger colliders, in no mask.
	public const int TerrainLayer = 9, TriggerLayer = 10, ForkLayer = 11, CoinLayer = 12, CharacterLayer = 13;
	// The UI's colliders: a touch over them is no swipe (SwipeDetector._uiLayers).
	public const int UILayer = 5;

	// Set here for BuildUI: the one playable character, the director and the game camera.
	public static GameObject character;
	public static GameDirector gameDirector;
	public static Camera mainCamera;

	const float Width = 8f, TileLength = 40f;
	static readonly float[] lanes = { -2.5f, 0f, 2.5f };
	static readonly Type AnimatedTexture = typeof(GameDirector).Assembly.GetType("AnimateTiledTexture");
	static PhysicMaterial _ground, _water;
	static List<PoolElement> _pooled;

	static void BuildWorld() {
		_ground = new PhysicMaterial("ground");
		_water = new PhysicMaterial("water");
		_pooled = new List<PoolElement>();

		// Managers. The director is also the character's timeManager (SetInGameTileScale).
		gameDirector = Make<GameDirector>("GameDirector", null);
		gameDirector.menuMusic = Sound("MenuMusic");
		gameDirector.inGameMusic = Sound("InGameMusic");
		MaterialImpactManager impacts = Make<MaterialImpactManager>("MaterialImpactManager", null);
		impacts.waterMaterial = _water;
		impacts.materials = new[] { Impact(_ground), Impact(_water) };
		Make("PowerUpManager", null, typeof(PowerUpManager));
		GameObjectPool pool = Make<GameObjectPool>("GameObjectPool", null);

		// CoinManager: its MegaShapeFollow is the probe the spawners move along splines to place coins.
		// Rare coins: one per entry of NewFruitsUpgrade's probabilities (Silver, Gold).
		CoinManager coins = Make<CoinManager>("CoinManager", null);
		coins.coinDistance = 2f;
		coins.basicCoinPrefab = Coin("coinBronze", CoinTypes.Bronze, 40);
		coins.rareCoins = new[] {
			new CoinSpawnProbability { coinTypePrefab = Coin("coinSilver", CoinTypes.Silver, 5) },
			new CoinSpawnProbability { coinTypePrefab = Coin("coinGold", CoinTypes.Gold, 5) } };
		coins.bonusCoinPrefab = Coin("coinBonus", CoinTypes.Gold, 20);
		coins.bonusPrefabs = new[] { Coin("powerUpMagnet", CoinTypes.PowerUpMagnet, 2), Coin("powerUpShield", CoinTypes.PowerUpShield, 2), Coin("powerUpDouble", CoinTypes.PowerUpDouble, 2) };

		// Segments. Every one is straight but the fork, so the background tiles line up with them.
		Segment plain = Straight("plain", null), high = Straight("obstacleHigh", s => {
			High(s, 22f);
			Coins(s, new[] { Line(0, 4f, 36f) }, new[] { Line(1, 4f, 16f), Line(1, 26f, 36f) });
		}), low = Straight("obstacleLow", s => { Low(s, 22f); Coins(s, new[] { Line(1, 14f, 34f, true) }); }),
			both = Straight("obstacleBoth", s => { Both(s, 22f, 0, 2); Coins(s, new[] { Line(1, 4f, 36f) }); }),
			hole = Straight("hole", s => Coins(s, new[] { Line(1, 16f, 34f, true) }), 40f, 20f, 26f),
			liana = LianaSegment(), branches = Straight("branches", Branches, 100f), interactive = Straight("interactive", Interactive);
		string[] lessons = { "TutorialJump", "TutorialSlide", "SwipeLeftTutorial", "SwipeRightTutorial" };
		Action<GameObject>[] obstacles = { s => Low(s, 18f), s => High(s, 18f), s => Both(s, 24f, 1, 2), s => Both(s, 24f, 0, 2) };
		Segment[] tutorial = new Segment[4];
		for (int i = 0; i < 4; i++)
			tutorial[i] = Straight("tutorial" + new[] { "Jump", "Slide", "Left", "Right" }[i], s => {
				Trigger("tutorialTrigger", s, 12f, -1f, 4f).AddComponent<TutorialTrigger>().tutorialID = lessons[i];
				obstacles[i](s);
			});

		// World: WorldDirector and BackgroundDirector on one object. The run starts in the background
		// environment (tiles, BackgroundDirector leads); its end tile changes to the basic one, from
		// which the world director leads the changes: stadium, basic, background again.
		GameObject world = Make("World", null, typeof(WorldDirector), typeof(BackgroundDirector));
		WorldDirector wd = world.GetComponent<WorldDirector>();
		wd.lanesOffsets = lanes;
		wd.visibleSegments = 6;
		wd.startingEnvironment = 1;
		wd.startingSegmentPrefab = Straight("start", s => Coins(s)).gameObject;
		wd.tutorialSegments = tutorial;
		wd.environments = new[] {
			Env(world, "basic", 5, 8, plain, high, low, both, hole, ForkSegment(), liana, branches, interactive),
			Env(world, "background", 4, 6, plain, high, low, both, hole),
			Env(world, "stadium", 4, 6, plain, high, low, hole, interactive) };
		BackgroundDirector bd = world.GetComponent<BackgroundDirector>();
		bd.visibleTiles = 4;
		bd.tilesPrefab = new[] { Tile("tile", false) };
		bd.endEnvironmenteTilesPrefab = new[] { Tile("tileEnd", true) };

		// Camera rig: the follower carries the camera's target pose, the camera eases to it.
		FollowCharacterSpline follow = Make<FollowCharacterSpline>("FollowCharacterSpline", null);
		MainCameraManager rig = Child("MainCameraManager", follow.transform, new Vector3(0f, 3.5f, -7f), typeof(MainCameraManager)).GetComponent<MainCameraManager>();
		rig.transform.localRotation = Quaternion.Euler(12f, 0f, 0f);
		rig.bouncingCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));
		rig.bouncingScale = 0.3f;
		rig.onDieLocalRotation = new Vector3(25f, 0f, 0f);
		rig.jumpingTargetAngle = new Vector3(6f, 0f, 0f);
		rig.crouchingLocalPosition = new Vector3(0f, 2.5f, -7f);
		rig.crouchingTargetAngle = new Vector3(16f, 0f, 0f);
		GameObject cam = Make("MainCamera", null, typeof(Camera), typeof(AudioListener), typeof(CameraManager));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 3.5f, -7f);
		cam.transform.rotation = rig.transform.rotation;
		mainCamera = wd.gameCamera = cam.camera;
		CameraManager cameraManager = cam.GetComponent<CameraManager>();
		cameraManager.followCharacter = follow;
		cameraManager.startingLerpSpeed = 2f;
		rig.mainCamera = cameraManager;
		SkyDome sky = Make<SkyDome>("SkyDome", null);
		Renders<MeshRenderer>(sky.gameObject, "sky");

		MainCharacterController mcc = Character(rig);
		rig.cameraTarget = mcc.cameraTarget;
		follow.mainCharController = bd.mainCharacter = mcc;
		MaincCharGfxTriggerCollision envTrigger = character.GetComponent<MaincCharGfxTriggerCollision>();
		envTrigger.worldDirector = wd;
		envTrigger.bkgDirector = bd;
		sky.mainCharacter = character.transform;
		gameDirector.characters = new[] { character };
		gameDirector.followCharacterSpline = follow;
		gameDirector.skyDome = sky;
		pool.poolElements = _pooled.ToArray();
	}

	// The character: controller, locomotion on the current segment's spline, input, sounds, particles,
	// power-up and bonus effects, shadow. Its colliders are trigger children (the Rigidbody on the root
	// gets their trigger messages): coinCollector picks coins up; magnet, off but while a magnet lasts,
	// pulls them. The magnet's box holds the collector's, so one of them meets a changeEnvTrigger first.
	// SwipeDetector updates first: a swipe is read in its own frame, so the tutorial's is applied once.
	static MainCharacterController Character(MainCameraManager rig) {
		character = Make("Character", null, typeof(SwipeDetector), typeof(MainCharacterController), typeof(MegaShapeFollow),
			typeof(AudioSource), typeof(MainCharacterSounds), typeof(MainCharacterParticles), typeof(MainCharacterPowerUpEffects),
			typeof(MainCharacterBonusEffects), typeof(ShadowDecal), typeof(CharacterInfos), typeof(MaincCharGfxTriggerCollision), typeof(Rigidbody));
		Transform t = character.transform;
		character.rigidbody.isKinematic = true;
		character.rigidbody.useGravity = false;
		MegaMovePlayer move = character.GetComponent<MegaMovePlayer>();
		move.follow = character.GetComponent<MegaShapeFollow>();
		move.raycastMask = 1 << TerrainLayer;
		move.gravity = 40f;
		SwipeDetector swipes = character.GetComponent<SwipeDetector>();
		swipes.swipeLength = 0.2f;
		swipes._uiLayers = 1 << UILayer;

		MainCharacterController mcc = character.GetComponent<MainCharacterController>();
		mcc.jumpSpeed = 12f;
		mcc.fromJumpToCrouchSpeed = -15f;
		mcc.speedIncrement = 0.3f;
		mcc.timeManager = gameDirector.gameObject;
		mcc._mcManager = rig;
		mcc.terrainTriggerLayer = 1 << TriggerLayer;
		mcc.autoDrivingObstacleCollisionMask = 1 << TriggerLayer;
		mcc.forkTriggerLayer = 1 << ForkLayer;
		mcc.coinTriggerLayer = 1 << CoinLayer;
		mcc.lianaAnchor = Child("lianaAnchor", t, new Vector3(0f, 2.2f, 0f)).transform;
		mcc.cameraTarget = Child("cameraTarget", t, new Vector3(0f, 1.2f, 3f)).transform;
		GameObject magnet = Child("magnet", t, new Vector3(0f, 1f, 0f));
		magnet.tag = "MaginiteEffectArea";
		mcc.magnetCollider = AddBox(magnet, new Vector3(0f, 0f, 3f), new Vector3(9f, 4f, 12f), CharacterLayer, true);
		GameObject collector = Child("coinCollector", t, new Vector3(0f, 1f, 0f));
		collector.tag = "CoinCollector";
		AddBox(collector, Vector3.zero, new Vector3(1.2f, 2f, 1.5f), CharacterLayer, true);

		MainCharacterSounds sounds = character.GetComponent<MainCharacterSounds>();
		sounds.audioSource = character.audio;
		sounds.changeLaneSounds = new[] { Sound("changeLane") };
		sounds.jumpSounds = new[] { Sound("jump") };
		sounds.hitSounds = new[] { Sound("hit") };
		sounds.splashSounds = new[] { Sound("splash") };
		sounds.coinCollected = Sound("coin");
		MainCharacterParticles particles = character.GetComponent<MainCharacterParticles>();
		particles.rightDirtParticle = Particle("rightDirt", t);
		particles.leftDirtParticle = Particle("leftDirt", t);
		particles.landingParticle = Particle("landing", t);
		particles.waterSplashParticle = Particle("waterSplash", t);
		particles.eyeCollisionParticle = Particle("eyeCollision", t);
		particles.footCollisionParticle = Particle("footCollision", t);
		// Its magnetUpgrade, shieldUpgrade and doubleMedalsUpgrade are GameData's upgrades: BuildUI sets them.
		MainCharacterPowerUpEffects powerUps = character.GetComponent<MainCharacterPowerUpEffects>();
		powerUps.magnetFeedbackEffect = Particle("magnetFeedback", t);
		powerUps.shieldFeedbackEffect = Mat("shield");
		powerUps.burstFeedbackEffect = Mat("burst");
		character.GetComponent<MainCharacterBonusEffects>().extraLifeFeedbackEffect = Mat("extraLife");
		CharacterInfos infos = character.GetComponent<CharacterInfos>();
		infos.nameID = "Runner";
		infos.storeItemID = "";
		infos.unlocked = true;

		GameObject gfx = Child("gfx", t, Vector3.zero, typeof(Animation), typeof(MainCharacterGraphicAnimationEventBroadcaster));
		Renders<SkinnedMeshRenderer>(Child("body", gfx.transform, Vector3.zero), "runner");
		mcc.gfx = gfx;
		mcc.animations = Clips(gfx.animation);
		MainCharacterGraphicAnimationEventBroadcaster events = gfx.GetComponent<MainCharacterGraphicAnimationEventBroadcaster>();
		events.mainCharController = mcc;
		events.mainCharParticle = particles;
		events.mainCharacterSounds = sounds;
		ShadowDecal shadow = character.GetComponent<ShadowDecal>();
		shadow.shadow = Child("shadow", t, Vector3.zero).transform;
		Renders<MeshRenderer>(shadow.shadow.gameObject, "shadow");
		shadow.characterBip = gfx.transform;
		return mcc;
	}

	// Blank clips on gfx; their events reach MainCharacterGraphicAnimationEventBroadcaster there.
	static Animations Clips(Animation animation) {
		Func<string, float, WrapMode, object[], AnimationClip> add = (name, length, wrap, events) => {
			AnimationClip clip = Clip(name, length, wrap, events);
			animation.AddClip(clip, name);
			return clip;
		};
		object[] none = new object[0], dead = { "OnDeadAnimationEnded", 1.2f }, land = { "JumpLandAnimationEnded", 0.3f };
		return new Animations {
			idleMenu = add("idle", 2f, WrapMode.Loop, none),
			startRun = add("startRun", 1f, WrapMode.Once, new object[] { "OnStartAnimationEnd", 1f }),
			run = add("run", 0.6f, WrapMode.Loop, new object[] { "EmitLeftStepParticle", 0.15f, "EmitRightStepParticle", 0.45f }),
			jump = new[] { add("jump", 0.6f, WrapMode.ClampForever, none), add("jumpTwist", 0.6f, WrapMode.ClampForever, none) },
			jumpLand = new[] { add("jumpLand", 0.3f, WrapMode.Once, land), add("jumpTwistLand", 0.3f, WrapMode.Once, land) },
			crouch = add("crouch", 0.8f, WrapMode.Once, new object[] { "OnCrouchAnimationEnded", 0.8f }),
			liana = add("liana", 1f, WrapMode.Loop, none),
			death = add("death", 1.2f, WrapMode.ClampForever, dead),
			deathStumble = add("deathStumble", 1.2f, WrapMode.ClampForever, dead),
			deathFall = add("deathFall", 1.2f, WrapMode.ClampForever, dead),
			selectionIn = add("selectionIn", 1f, WrapMode.Once, new object[] { "OnSelectionInAnimationEnd", 1f }),
			selectionOut = add("selectionOut", 1f, WrapMode.ClampForever, new object[] { "OnSelectionOutAnimationEnd", 1f }) };
	}

	static Environment Env(GameObject world, string name, int min, int max, params Segment[] straights) {
		Environment env = Make<Environment>(name, world.transform);
		env.minEnvironmentSegments = min;
		env.maxEnvironmentSegments = max;
		env.straightSegments = straights;
		env.cornerSegments = env.afterCornerSegments = new Segment[0];
		env.firstEnvironmentSegments = new[] { Straight(name + "First", null) };
		// The last one's changeEnvTrigger moves the character on to the next environment.
		env.lastEnvironmentSegments = new[] { Straight(name + "Last", s => {
			ChangeEnv(s, 24f);
			s.GetComponent<Segment>().isLastOfEnvironment = true;
		}) };
		return env;
	}

	// A straight segment prefab, pooled: ground with the given holes ([z0, z1) pairs), default coin lines,
	// then its features.
	static Segment Straight(string name, Action<GameObject> features, float length = 40f, params float[] holes) {
		GameObject seg = Seg(name, length, typeof(Segment));
		List<float> spans = new List<float> { 0f };
		for (int i = 0; i + 1 < holes.Length; i += 2) {
			spans.Add(holes[i]);
			spans.Add(holes[i + 1]);
			Hole(seg, holes[i], holes[i + 1]);
		}
		spans.Add(length);
		Ground(seg, spans.ToArray());
		Coins(seg, new[] { Line(1, 4f, length - 4f) }, new[] { Line(0, 4f, length / 2f), Line(2, length / 2f, length - 4f) });
		if (features != null) features(seg);
		return Pool(seg, 1).GetComponent<Segment>();
	}

	// Children "spline" (straight, local space) and "nextSpawn" at its end, where the next segment
	// joins; "cameraDummy", where the branches cutscene cuts to on the segment after it; a CoinSpawner
	// with one power-up placer.
	static GameObject Seg(string name, float length, Type type) {
		GameObject seg = Make(name, null, type, typeof(CoinSpawner));
		Spline("spline", seg.transform, Vector3.zero, new Vector3(0f, 0f, length));
		Child("nextSpawn", seg.transform, new Vector3(0f, 0f, length));
		GameObject dummy = Child("cameraDummy", seg.transform, new Vector3(6f, 5f, 8f));
		dummy.transform.localRotation = Quaternion.Euler(20f, 200f, 0f);
		seg.GetComponent<Segment>().cameraDummy = dummy.transform;
		seg.GetComponent<CoinSpawner>().powerUpPlacers = new[] { new PowerUpPlacer { lane = 1, dist = 8f, height = 1f } };
		return seg;
	}

	// A fork: lane 0 turns left, lane 2 right, lane 1 is a wall. The branch splines share the straight
	// part, turn a quarter circle of radius 10 and end on their nextSpawn targets.
	static Segment ForkSegment() {
		GameObject seg = Seg("fork", 20f, typeof(Fork));
		GameObject terrain = Ground(seg, 0f, 20f);
		AddBox(Child("ground", terrain.transform, Vector3.zero), new Vector3(0f, -0.5f, 27f), new Vector3(42f, 1f, 14f), TerrainLayer, false).sharedMaterial = _ground;
		Fork fork = seg.GetComponent<Fork>();
		fork.directions = new[] { Fork.Directions.Left, Fork.Directions.None, Fork.Directions.Right };
		fork.splines = new MegaShape[3];
		fork.nextSpawnTargets = new[] { null, seg.transform.FindChild("nextSpawn"), null };
		for (int side = -1; side <= 1; side += 2) {
			int lane = side < 0 ? 0 : 2;
			string way = side < 0 ? "Left" : "Right";
			List<Vector3> knots = new List<Vector3> { Vector3.zero, new Vector3(0f, 0f, 20f) };
			for (double a = Math.PI / 12; a < Math.PI / 2 + 0.01; a += Math.PI / 12)
				knots.Add(new Vector3(side * 10f * (1f - (float)Math.Cos(a)), 0f, 20f + 10f * (float)Math.Sin(a)));
			knots.Add(new Vector3(side * 20f, 0f, 30f));
			fork.splines[lane] = Spline("spline" + way, seg.transform, knots.ToArray());
			fork.nextSpawnTargets[lane] = Child("nextSpawn" + way, seg.transform, new Vector3(side * 20f, 0f, 30f)).transform;
			fork.nextSpawnTargets[lane].localRotation = Quaternion.Euler(0f, side * 90f, 0f);
			AddBox(Child("forkOut", seg.transform, new Vector3(side * 15f, 0f, 30f)), new Vector3(0f, 1.5f, 0f), new Vector3(0.5f, 5f, Width + 1f), ForkLayer, true);
		}
		Trigger("forkIn", seg, 12f, -1f, 4f, -1, ForkLayer);
		Coins(seg, new[] { Line(0, 2f, 10f), Line(2, 2f, 10f) });
		return Pool(seg, 1).GetComponent<Segment>();
	}

	// A liana over a long hole: "lianaIn" (slow motion, the liana's lane), the "liana" hanging from 24
	// up that the character's hand catches (its anchorPoint lifts the feet clear of the hole), "lianaOut".
	static Segment LianaSegment() {
		return Straight("liana", s => {
			Trigger("lianaIn", s, 5f, -1f, 4f).AddComponent<LianaInTrigger>().lianaLane = 1;
			GameObject liana = Child("liana", s.transform, new Vector3(lanes[1], 24f, 17f), typeof(Liana));
			liana.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
			AddBox(liana, new Vector3(0f, 0f, 21f), new Vector3(2.4f, 1f, 4.5f), TriggerLayer, true);
			Liana rope = liana.GetComponent<Liana>();
			rope.anchorPoint = Child("anchorPoint", liana.transform, new Vector3(0f, 0f, 22f)).transform;
			rope.deadAngle = 60f;
			Trigger("lianaOut", s, 58f, -1f, 30f);
			Coins(s, new[] { Line(1, 4f, 14f), Line(1, 40f, 60f) });
		}, 64f, 19f, 36f);
	}

	// The branches cutscene: a long jump up and a camera cut to the next segment's cameraDummy, input
	// locked until the camera follows again; then back down the same way.
	static void Branches(GameObject s) {
		string[] names = { "terrainToBranchesIn", "beginJump", "terrainToBranchesOut", "beginCameraLookAt", "beginCameraFollow",
			"branchesToTerrainIn", "beginJump", "branchesToTerrainOut", "beginCameraLookAt", "beginCameraFollow" };
		float[] at = { 4f, 8f, 40f, 48f, 56f, 62f, 66f, 76f, 84f, 92f };
		for (int i = 0; i < names.Length; i++) Trigger(names[i], s, at[i], -1f, 30f);
		Coins(s, new[] { Line(1, 60f, 96f) });
	}

	// A swept trigger that bursts particles (OnTriggerIn) and two props that sway one after another.
	static void Interactive(GameObject s) {
		GameObject trigger = Trigger("particleTrigger", s, 15f, -1f, 4f);
		trigger.AddComponent<OnTriggerEmitParticle>().pSystem = Particle("burst", trigger.transform);
		InteractiveSegmentPlayAnimation play = Child("props", s.transform, Vector3.zero, typeof(InteractiveSegmentPlayAnimation)).GetComponent<InteractiveSegmentPlayAnimation>();
		play.animationToPlay = "sway";
		play.playOnEnable = true;
		play.minDelayBetweenAnimation = 0.2f;
		play.maxDelayBetweenAnimation = 0.8f;
		play.objectToPlayAnimation = new Animation[2];
		for (int i = 0; i < 2; i++) {
			play.objectToPlayAnimation[i] = Child("prop" + i, play.transform, new Vector3(i == 0 ? -6f : 6f, 0f, 10f + 15f * i), typeof(Animation)).animation;
			play.objectToPlayAnimation[i].AddClip(Clip("sway", 1f, WrapMode.Once), "sway");
		}
	}

	// Background tiles chain along the track and scroll; one counts as used (BackgroundTile.OnTriggerEnter)
	// when the character's colliders reach the trigger on its far end. The end tile has a changeEnvTrigger.
	static GameObject Tile(string name, bool end) {
		GameObject go = Make(name, null, typeof(BackgroundTile));
		AddBox(go, new Vector3(0f, 2f, TileLength - 2f), new Vector3(30f, 8f, 2f), 0, true);
		Renders<MeshRenderer>(Child("terrain", go.transform, Vector3.zero), "backdrop");
		go.GetComponent<BackgroundTile>().nextSpawn = Child("nextSpawn", go.transform, new Vector3(0f, 0f, TileLength)).transform;
		if (end) ChangeEnv(go, TileLength / 2f);
		return Pool(go, 2);
	}

	// A coin: trigger collider, spinning gfx, and a particle child shown when collected.
	static GameObject Coin(string name, CoinTypes type, int count) {
		GameObject go = Make(name, null, typeof(Coin));
		AddBox(go, Vector3.zero, Vector3.one, CoinLayer, true);
		Coin coin = go.GetComponent<Coin>();
		coin.type = type;
		coin.canBeAttracetd = type < CoinTypes.PowerUpMagnet;
		coin.gfx = new[] { Renders<MeshRenderer>(Child("gfx", go.transform, Vector3.zero), name) };
		Particle("particle", go.transform);
		return Pool(go, count);
	}

	// "terrain": the renderer a segment watches and ground boxes on the terrain layer, one per [z0, z1)
	// span, top at y 0.
	static GameObject Ground(GameObject seg, params float[] spans) {
		GameObject terrain = Child("terrain", seg.transform, Vector3.zero);
		Renders<MeshRenderer>(terrain, "ground");
		for (int i = 0; i + 1 < spans.Length; i += 2)
			AddBox(i == 0 ? terrain : Child("ground", terrain.transform, Vector3.zero), new Vector3(0f, -0.5f, (spans[i] + spans[i + 1]) / 2f),
				new Vector3(Width, 1f, spans[i + 1] - spans[i]), TerrainLayer, false).sharedMaterial = _ground;
		return terrain;
	}

	// A "holeTrigger" filling the hole up to just above the path, with the water material, and its water.
	static void Hole(GameObject seg, float z0, float z1) {
		GameObject hole = Child("holeTrigger", seg.transform, new Vector3(0f, 0f, (z0 + z1) / 2f));
		AddBox(hole, new Vector3(0f, -1.35f, 0f), new Vector3(Width, 3.3f, z1 - z0), TriggerLayer, true).sharedMaterial = _water;
		GameObject water = Child("water", hole.transform, new Vector3(0f, -1f, 0f));
		Renders<MeshRenderer>(water, "water");
		water.AddComponent(AnimatedTexture);
	}

	// Obstacles, named "obstacleTrigger": a high one is slid under, a low one jumped, "both" ones avoided.
	static void High(GameObject s, float z) { Trigger("obstacleTrigger", s, z, 1f, 3.5f); }
	static void Low(GameObject s, float z) { Trigger("obstacleTrigger", s, z, -0.3f, 0.8f); }
	static void Both(GameObject s, float z, params int[] onLanes) { foreach (int lane in onLanes) Trigger("obstacleTrigger", s, z, -0.3f, 3.5f, lane); }

	// Touched by the character's colliders (MaincCharGfxTriggerCollision), not swept: default layer.
	static void ChangeEnv(GameObject s, float z) {
		AddBox(Child("changeEnvTrigger", s.transform, new Vector3(0f, 0f, z)), new Vector3(0f, 2f, 0f), new Vector3(Width + 4f, 6f, 1f), 0, true);
	}

	// A thin trigger box across the track (lane -1) or on one lane, at local z, from height y0 to y1.
	static GameObject Trigger(string name, GameObject s, float z, float y0, float y1, int lane = -1, int layer = TriggerLayer) {
		GameObject go = Child(name, s.transform, new Vector3(lane < 0 ? 0f : lanes[lane], 0f, z));
		AddBox(go, new Vector3(0f, (y0 + y1) / 2f, 0f), new Vector3(lane < 0 ? Width : 2f, y1 - y0, 0.5f), layer, true);
		return go;
	}

	// Coin patterns, one picked at random per spawn; lines are given in the character's lanes. The
	// spawner offsets coins by Vector3.left * lanesOffsets[lane], so its lanes count from the other side.
	static void Coins(GameObject s, params CoinLine[][] patterns) {
		s.GetComponent<CoinSpawner>().coinPatterns = Array.ConvertAll(patterns, p => new CoinPattern { coinLines = p });
	}

	static CoinLine Line(int lane, float start, float end, bool jump = false) {
		return new CoinLine { lane = lanes.Length - 1 - lane, start = start, end = end, jumpLine = jump };
	}

	static MegaShape Spline(string name, Transform parent, params Vector3[] knots) {
		MegaShape shape = Child(name, parent, Vector3.zero, typeof(MegaShape)).GetComponent<MegaShape>();
		MegaSpline spline = new MegaSpline();
		spline.knots.AddRange(knots);
		shape.splines.Add(spline);
		return shape;
	}

	static GameObject Child(string name, Transform parent, Vector3 at, params Type[] components) {
		GameObject go = Make(name, parent, components);
		go.transform.localPosition = at;
		go.transform.localRotation = Quaternion.identity;
		return go;
	}

	static BoxCollider AddBox(GameObject go, Vector3 center, Vector3 size, int layer, bool trigger) {
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
		go.layer = layer;
		return box;
	}

	static ParticleSystem Particle(string name, Transform parent) {
		GameObject go = Child(name, parent, Vector3.zero, typeof(ParticleSystem));
		Renders<MeshRenderer>(go, name);
		return go.particleSystem;
	}

	static T Renders<T>(GameObject go, string material) where T : Renderer {
		T r = go.AddComponent<T>();
		r.sharedMaterial = Mat(material);
		return r;
	}

	static Material Mat(string name) {
		Material m = new Material("");
		m.name = name;
		return m;
	}

	static AudioClip Sound(string name) {
		AudioClip clip = new AudioClip();
		clip.name = name;
		clip.length = 1f;
		return clip;
	}

	static MaterialImpactManager.MaterialImpact Impact(PhysicMaterial surface) {
		string n = surface.name;
		return new MaterialImpactManager.MaterialImpact { physicMaterial = surface, playerFootstepSounds = new[] { Sound(n + "Step") },
			playerLandingSounds = new[] { Sound(n + "Land") }, playerSlideSounds = new[] { Sound(n + "Slide") },
			playerFootstepParticleMaterial = new[] { Mat(n + "Dust") } };
	}

	// Makes the tree a prefab asset and lists it in the pool with that many copies made on Awake.
	static GameObject Pool(GameObject prefab, int count) {
		_pooled.Add(new PoolElement { prefab = Prefab(prefab), allocCount = count });
		return prefab;
	}
}
