// The scene's managers (data, social, store, localization) and its UI: every screen, dialog and slot
// prefab, wired as the scripts' fields say. Buttons are named so a player can type `click NAME`.
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Scene {
	// Objects hidden once built: the screens and dialogs until opened, the run's overlays, the credits.
	static List<GameObject> _hidden = new List<GameObject>();

	/// <summary>
	/// Needs BuildWorld to have run first: BuildManagers looks up its CoinManager and WireUpgrades
	/// reads gameDirector.characters. Each screen and dialog is added to _hidden while built and
	/// switched off at the end.
	/// </summary>
	static void BuildUI() {
		// Clearing keeps a second build from switching off objects listed by an earlier one.
		_hidden.Clear();
		BuildManagers();

		GameObject root = Make("UI Root", null, typeof(UIRoot), typeof(UIRatioResizerVerticalCut));
		root.GetComponent<UIRatioResizerVerticalCut>().referenceRatio = new Vector2(480f, 800f);
		Transform ui = root.transform;
		Camera uiCamera = Make("UICamera", ui, typeof(Camera), typeof(UICamera)).camera;
		// An orthographic size is half the view's height, so 400 shows 800 units, the reference
		// ratio's height.
		uiCamera.orthographicSize = 400f;
		// In front of the UI: a touch's ray starts at the camera, and a ray from inside a collider misses it.
		uiCamera.transform.localPosition = new Vector3(0f, 0f, -10f);
		// The character preview's viewport follows two markers of the menu.
		UIViewport viewport = Make("PreviewCamera", ui, typeof(Camera), typeof(UIViewport)).GetComponent<UIViewport>();
		viewport.sourceCamera = uiCamera;
		viewport.topLeft = Make("PreviewTopLeft", ui).transform;
		// The two markers span 400 by 400 UI units: x from -200 to 200, y from 300 down to -100.
		viewport.topLeft.localPosition = new Vector3(-200f, 300f, 0f);
		viewport.bottomRight = Make("PreviewBottomRight", ui).transform;
		viewport.bottomRight.localPosition = new Vector3(200f, -100f, 0f);

		UIManager m = Make<UIManager>("UIManager", ui);
		m.backgroundPanel = Make<UIPanel>("Background", ui);

		m.mainMenuUIState = State<MainMenuUIState>(ui, "MainMenu", null);
		MainMenuUIState menu = m.mainMenuUIState;
		menu.topUI = Make("Top", menu.transform);
		Label(menu.topUI.transform, "Title", "Main menu");
		menu.versionLabel = Label(menu.topUI.transform, "Version", "");
		menu.bottomUI = Make("Bottom", menu.transform);
		// The buttons sit under Bottom, so the menu's object is named as their target; a null
		// target would send to Bottom.
		Buttons(menu.bottomUI, menu.gameObject, "PlayButton", "PlayButtonPressed", "OptionsButton", "OptionsButtonPressed",
			"SocialButton", "SocialButtonPressed");
		// Credits: a menu button shows them, their own button hides them again.
		GameObject credits = Make("Credits", ui);
		Label(credits.transform, "Text", "A lane runner. Made with blank placeholders for art.");
		// No handler: UIButtonActivate on the button does the work, showing credits here and
		// hiding them with the close button.
		Activate(Button(menu.bottomUI.transform, "CreditsButton", null, null), credits, true);
		Activate(Button(credits.transform, "CreditsCloseButton", null, null), credits, false);
		_hidden.Add(credits);

		m.optionsUIState = Options<OptionsUIState>(ui, "Options", "OptionsBackButton");
		// The language list has no collider; Player.Choose finds it anyway, since Get only needs
		// the component.
		Make("Language", m.optionsUIState.transform, typeof(UIPopupList), typeof(LanguageSelection));
		// The checkbox reports to its parent, here the options screen.
		Check(m.optionsUIState.transform, "TutorialCheck", "OnTutorialCheckPressed");
		Buttons(m.optionsUIState.gameObject, null, "RestorePurchasesButton", "RestorePurchasesButtonPressed");

		m.socialUIState = State<SocialUIState>(ui, "Social", "Social");
		Buttons(m.socialUIState.gameObject, null, "AchievementsButton", "AchievementsButtonPressed", "StatsButton", "StatsButtonPressed",
			"LeaderboardButton", "LeaderboardButtonPressed", "GooglePlayButton", "GamePlayButtonPressed");
		Back(m.socialUIState, "SocialBackButton");

		StatsUIState stats = m.statsUIState = State<StatsUIState>(ui, "Stats", "Stats");
		// Each caption label gets a child "Value" label; the five values go to the fields in
		// caption order, index 0 to bestCoinsValueLabel through 4 to totalDistanceValueLabel.
		UILabel[] values = new UILabel[5];
		string[] captions = { "Best medals:", "Best score:", "Best distance:", "Total medals:", "Total distance:" };
		for (int i = 0; i < values.Length; i++)
			values[i] = Label(Label(stats.transform, "Stat" + i, captions[i]).transform, "Value", "");
		stats.bestCoinsValueLabel = values[0];
		stats.bestScoreValueLabel = values[1];
		stats.bestDistanceValueLabel = values[2];
		stats.totalCoinsValueLabel = values[3];
		stats.totalDistanceValueLabel = values[4];
		Back(stats, "StatsBackButton");

		AchievementsUIState achievements = m.achievementsUIState = State<AchievementsUIState>(ui, "Achievements", "Achievements");
		achievements.grid = Grid(achievements.transform);
		achievements.uiAchievementPrefab = AchievementPrefab();
		Back(achievements, "AchievementsBackButton");

		LeaderboardsUIState board = m.leaderboardsUIState = State<LeaderboardsUIState>(ui, "Leaderboard", "Leaderboard");
		// The grid sits inside the draggable panel, so the rows it holds scroll with it.
		board.panel = Make<UIDraggablePanel>("ScrollPanel", board.transform);
		board.grid = Grid(board.panel.transform);
		board.loadingObject = Label(board.transform, "Loading", "Loading...").gameObject;
		board.uiLeaderboardItemPrefab = LeaderboardRowPrefab();
		// Both scroll rows are prefabs built as buttons with no target.
		board.uiLeaderboardNextItemPrefab = ScrollRowPrefab("LeaderboardNext", "Next", "NextButtonPressed");
		board.uiLeaderboardPrevItemPrefab = ScrollRowPrefab("LeaderboardPrev", "Previous", "PrevButtonPressed");
		// Five checkboxes: the first event of each (at the screen's first opening) is ignored.
		foreach (string scope in new[] { "Daily", "Weekly", "Overall", "Global", "Friends" })
			Check(board.transform, scope + "Check", "On" + scope + "ButtonPressed");
		Back(board, "LeaderboardBackButton");

		// The bonus slot is a plain UIShopItem slot, made a prefab for the grid to copy.
		PreGameUIState preGame = m.preGameUIState = State<PreGameUIState>(ui, "PreGame", "Bonuses for the next run");
		preGame.grid = Grid(preGame.transform);
		preGame.uiSingleSlotPrefab = Prefab(Slot<UIShopItem>("BonusSlot").gameObject);
		// The same handler name as the menu's PlayButton, but sent to this screen's object.
		Buttons(preGame.gameObject, null, "StartRunButton", "PlayButtonPressed", "UpgradesButton", "ShopButtonPressed");
		Back(preGame, "PreGameBackButton");

		ShopUIState shop = m.shopUIState = State<ShopUIState>(ui, "Shop", "Upgrades");
		// The panel is a component on the screen's own object, not a child.
		shop.panel = shop.gameObject.AddComponent<UIPanel>();
		shop.grid = Grid(shop.transform);
		shop.uiSingleSlotPrefab = UpgradePrefab();
		Buttons(shop.gameObject, null, "MarketButton", "NextPageButtonPressed");
		Back(shop, "ShopBackButton");

		CashUIState cash = m.cashUIState = State<CashUIState>(ui, "Market", "Market");
		cash.grid = Grid(cash.transform);
		cash.uiSingleSlotPrefab = Prefab(Slot<UIStoreItem>("MarketSlot").gameObject);
		// Back from the market goes to the main menu.
		cash.uiToGoWhenBackIsPressed = menu;
		Back(cash, "MarketBackButton");

		InGameUIState inGame = m.inGameUIState = State<InGameUIState>(ui, "InGame", null);
		// P on the keyboard presses the pause button too; the tutorial reuses this same object.
		GameObject pause = Button(inGame.transform, "PauseButton", inGame.gameObject, "PauseButtonPressed", KeyCode.P);
		// Near the top right of the 480 by 800 reference, whose half sizes are 240 and 400.
		pause.transform.localPosition = new Vector3(200f, 350f, 0f);
		// The run's overlays sit outside the screen's object: opening it again must not show them.
		inGame.fadeObject = Make<UISprite>("Fade", ui).gameObject;
		inGame.noiseEffect = Make<UISprite>("Noise", ui).gameObject;
		inGame.yearsAndPlace = Make<YearsAndPlace>("YearsAndPlace", ui);
		Label(inGame.yearsAndPlace.transform, "Text", "Olympic stadium, 1896");
		_hidden.AddRange(new[] { inGame.fadeObject, inGame.noiseEffect, inGame.yearsAndPlace.gameObject });

		m.pauseUIState = State<PauseUIState>(ui, "Pause", "Paused");
		Buttons(m.pauseUIState.gameObject, null, "ResumeButton", "ResumeButtonPressed", "PauseOptionsButton", "OptionsButtonPressed",
			"ExitButton", "ExitButtonPressed");
		// In-game options are a second options screen with its own back button name, so each can
		// be clicked by name.
		m.inGameOptionsUIState = Options<InGameOptionsUIState>(ui, "InGameOptions", "InGameOptionsBackButton");

		m.resumeGameCountdownUIState = State<ResumeGameCountdownUIState>(ui, "ResumeCountdown", "Get ready");
		// Empty until the countdown screen fills it.
		m.resumeGameCountdownUIState.countdownLabel = Label(m.resumeGameCountdownUIState.transform, "Countdown", "");

		ReviveUIState revive = m.reviveUIState = State<ReviveUIState>(ui, "Revive", "Keep running? Medals to pay:");
		// Price and countdown start empty, filled by the revive screen.
		revive.priceLabel = Label(revive.transform, "Price", "");
		revive.countdownLabel = Label(revive.transform, "Countdown", "");
		Buttons(revive.gameObject, null, "ReviveYesButton", "YesButtonPressed", "ReviveNoButton", "NoButtonPressed");

		PostGameUIState post = m.postGameUIState = State<PostGameUIState>(ui, "PostGame", "Run over");
		post.coinValue = Label(post.transform, "Medals", "");
		post.distanceValue = Label(post.transform, "Distance", "");
		post.scoreValue = Label(post.transform, "Score", "");
		post.quoteLabel = Label(post.transform, "Quote", "");
		post.quotesCount = 5;
		Buttons(post.gameObject, null, "TryAgainButton", "TryAgainButtonPressed", "MenuButton", "MainMenuButtonPressed");

		// Neither screen has a title or buttons, only its hidden object.
		m.adsUIState = State<InterstitialAdsUIState>(ui, "InterstitialAds", null);
		m.gameOverCountdownUIState = State<GameOverCountdownUIState>(ui, "GameOverCountdown", null);

		// Built through State so the dialog starts hidden; ScreenText shows it only while active.
		m.messageUI = State<MessageUI>(ui, "Message", null);
		m.messageUI.label = Label(m.messageUI.transform, "Text", "");
		Buttons(m.messageUI.gameObject, null, "MessageOkButton", "OkButtonPressed");
		m.confirmUI = State<ConfirmUI>(ui, "Confirm", null);
		m.confirmUI.label = Label(m.confirmUI.transform, "Text", "");
		Buttons(m.confirmUI.gameObject, null, "ConfirmOkButton", "OkButtonPressed", "ConfirmCancelButton", "CancelButtonPressed");

		// Not a screen, so it is added to _hidden here by hand.
		m.fruitWidget = Make<CoinWidget>("CoinWidget", ui);
		m.fruitWidget.coinsLabel = Label(m.fruitWidget.transform, "Coins", "");
		_hidden.Add(m.fruitWidget.gameObject);

		TutorialUI tutorial = m.tutorialUI = State<TutorialUI>(ui, "Tutorial", "Swipe as the arrow shows");
		tutorial.arrow = Make<Animation>("Arrow", tutorial.transform);
		foreach (string dir in new[] { "Up", "Down", "Left", "Right" })
			tutorial.arrow.AddClip(Clip("ArrowSwipe" + dir, 1f, WrapMode.Loop), "ArrowSwipe" + dir);
		tutorial.pauseButton = pause;

		m.startingState = menu;
		// Switching off comes last, so the children made under these objects above are switched
		// off with them.
		foreach (GameObject o in _hidden) o.SetActiveRecursively(false);
		// The UI lives far from the track, so its colliders never meet the world's. It moves there
		// once built, because an object parented to it keeps its world position.
		root.transform.position = new Vector3(0f, 5000f, 0f);
	}

	static void BuildManagers() {
		Localization loc = Make<Localization>("Localization", null);
		// Every language file beside the host, by name (English first); the first is the default.
		string[] files = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Languages"), "*.txt");
		// An ordinal sort gives the same order on every file system and culture.
		Array.Sort(files, StringComparer.Ordinal);
		loc.languages = new TextAsset[files.Length];
		for (int i = 0; i < files.Length; i++) {
			loc.languages[i] = new TextAsset(File.ReadAllText(files[i]));
			// The name is the file name without ".txt".
			loc.languages[i].name = Path.GetFileNameWithoutExtension(files[i]);
		}

		Make<AnalyticsManager>("AnalyticsManager", null);
		Make<PlayHavenRewardsReceiver>("PlayHavenRewardsReceiver", null);
		PluginsIDManager ids = Make<PluginsIDManager>("PluginsIDManager", null);
		ids.googlePlayApplicationID = "lanerunner-app";
		ids.googlePlayLeaderboardID = "board-best-score";
		ids.flurryAppIDAndroid = ids.flurryAppIDiPhone = "analytics-app";
		ids.googlePlayAchievementBeginner = "ach-beginner";
		ids.googlePlayAchievementRunner = "ach-runner";
		ids.googlePlayAchievementMarathon = "ach-marathon";
		ids.googlePlayAchievementGrabber = "ach-grabber";
		ids.googlePlayAchievementWinner = "ach-winner";
		Make<VersionNumber>("VersionNumber", null).versionNumberString = "1.0.0";

		SocialManager social = Make<SocialManager>("SocialManager", null);
		social.achievementInfos = new[] {
			new AchievementInfos { localID = "FirstRun", rewardValue = 100 },
			new AchievementInfos { localID = "Collector500", achievementGroup = "Collector", useGroupDescription = true, numericValue = "500", rewardValue = 250 },
			new AchievementInfos { localID = "Marathon", rewardValue = 500 },
		};

		StoreManager store = Make<StoreManager>("StoreManager", null);
		// The three arrays line up by index: i = 1 gives localID "medals_2", store IDs
		// "medals.pack.big", nameID "MedalsPackBig", 5000 medals and price "$3.99".
		string[] packs = { "Small", "Big", "Huge" };
		int[] medals = { 1000, 5000, 12000 };
		store.storeItemInfos = new StoreItemInfo[packs.Length];
		// A new product list on each build; each product's id is the pack's googleStoreID, which
		// ties a price to its pack.
		BillingService.products = new List<BillingProduct>();
		for (int i = 0; i < packs.Length; i++) {
			store.storeItemInfos[i] = new StoreItemInfo { localID = "medals_" + (i + 1), googleStoreID = "medals.pack." + packs[i].ToLower(),
				appleStoreID = "medals.pack." + packs[i].ToLower(), nameID = "MedalsPack" + packs[i], descriptionID = "MedalsPack_desc",
				iconNameID = "medals_" + packs[i].ToLower(), maxOwnable = 1, coinToAssignWhenPurchased = medals[i] };
			BillingService.products.Add(new BillingProduct { productId = store.storeItemInfos[i].googleStoreID, price = new[] { "$0.99", "$3.99", "$7.99" }[i], currency = "USD" });
		}

		GameData data = Make<GameData>("GameData", null);
		ExtraLifeBonus life = data.gameObject.AddComponent<ExtraLifeBonus>();
		// The extra life has an in-run price as well, beside the list price set in the loop below.
		life.inGamePrice = 500f;
		// Bonus order matters: bonusNames and bonusPrices are read by the same index.
		data.bonuses = new Bonus[] { life, data.gameObject.AddComponent<SuperMedalsBonus>() };
		string[] bonusNames = { "SecondChance", "SuperMedals" };
		float[] bonusPrices = { 500f, 300f };
		for (int i = 0; i < data.bonuses.Length; i++) {
			Bonus b = data.bonuses[i];
			b.nameID = bonusNames[i];
			b.descriptionID = bonusNames[i] + "_desc";
			b.iconNameID = bonusNames[i].ToLower();
			b.priceID = bonusPrices[i];
			b.maxPermitted = 3;
		}
		// Six durations and, below, six prices: one more entry than maxLevel 5.
		float[] durations = { 0f, 1f, 2f, 3f, 4f, 5f };
		DoubleDurationUpgrade doubles = data.gameObject.AddComponent<DoubleDurationUpgrade>();
		MagnetDurationUpgrade magnet = data.gameObject.AddComponent<MagnetDurationUpgrade>();
		NewFruitsUpgrade rare = data.gameObject.AddComponent<NewFruitsUpgrade>();
		ShieldDurationUpgrade shield = data.gameObject.AddComponent<ShieldDurationUpgrade>();
		doubles.durations = magnet.durations = shield.durations = durations;
		// One probability (in percent) per rare coin of the coin manager, rising with the level.
		int rareCount = ((CoinManager)Object.FindObjectOfType(typeof(CoinManager))).rareCoins.Length;
		rare.probabilities = new NewFruitsUpgrade.Prob[durations.Length];
		for (int l = 0; l < durations.Length; l++) {
			rare.probabilities[l] = new NewFruitsUpgrade.Prob { probability = new float[rareCount] };
			// Level l gives coin c a chance of (2 + 2l) / (c + 1): level 0 gives 2 and 1, level 5
			// gives 12 and 6, so the first rare coin is always twice as likely as the second.
			for (int c = 0; c < rareCount; c++) rare.probabilities[l].probability[c] = (2f + 2f * l) / (c + 1);
		}
		// WireUpgrades casts by index, so this order must stay: 0 double, 1 magnet, 3 shield.
		data.upgrades = new Upgrade[] { doubles, magnet, rare, shield };
		string[] upgradeNames = { "DoubleUpgrade", "MagnetUpgrade", "MedalsUpgrade", "ShieldUpgrade" };
		for (int i = 0; i < data.upgrades.Length; i++) {
			Upgrade u = data.upgrades[i];
			u.nameID = upgradeNames[i];
			u.descriptionID = upgradeNames[i] + "_desc";
			u.iconNameID = upgradeNames[i].ToLower();
			u.maxLevel = 5;
			// Six prices, the last two both 4000.
			u.prices = new[] { 250f, 500f, 1000f, 2000f, 4000f, 4000f };
		}
		WireUpgrades(data);
	}

	// The characters' power-up effects use the upgrades GameData sells.
	static void WireUpgrades(GameData data) {
		// Runs over every character BuildWorld listed; it lists one.
		foreach (GameObject c in gameDirector.characters) {
			MainCharacterPowerUpEffects fx = c.GetComponent<MainCharacterPowerUpEffects>();
			// A reordered upgrades array makes these casts throw InvalidCastException.
			fx.doubleMedalsUpgrade = (DoubleDurationUpgrade)data.upgrades[0];
			fx.magnetUpgrade = (MagnetDurationUpgrade)data.upgrades[1];
			fx.shieldUpgrade = (ShieldDurationUpgrade)data.upgrades[3];
		}
	}

	// A screen: hidden until UIManager opens it.
	static T State<T>(Transform parent, string name, string title) where T : UIState {
		T state = Make<T>(name, parent);
		// A null title adds no label.
		if (title != null) Label(state.transform, "Title", title);
		_hidden.Add(state.gameObject);
		return state;
	}

	static T Options<T>(Transform parent, string name, string back) where T : OptionsUIState {
		// Every options screen has the title "Options".
		T options = State<T>(parent, name, "Options");
		options.loadingObject = Label(options.transform, "Loading", "Please wait...").gameObject;
		foreach (string slider in new[] { "Music", "Sound", "Sensivity" }) {
			UISlider s = Make<UISlider>(slider + "Slider", options.transform);
			s.eventReceiver = options.gameObject;
			// "Music" gives handler "OnMusicSliderChange", sent to the options screen as the
			// slider's receiver.
			s.functionName = "On" + slider + "SliderChange";
		}
		Back(options, back);
		return options;
	}

	static void Activate(GameObject button, GameObject target, bool state) {
		// The component shows (state true) or hides (false) target when the button is clicked.
		UIButtonActivate activate = button.AddComponent<UIButtonActivate>();
		activate.target = target;
		activate.state = state;
	}

	static UILabel Label(Transform parent, string name, string text) {
		UILabel label = Make<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	// A button sending functionName(button) to target (itself when null) when clicked.
	static GameObject Button(Transform parent, string name, GameObject target, string functionName, KeyCode key = KeyCode.None) {
		// The enabled collider is what Player.Click needs to find a button, and UIButtonMessage is
		// what ScreenText lists as one.
		GameObject go = Make(name, parent, typeof(BoxCollider), typeof(UISprite), typeof(UIButton), typeof(UIButtonMessage));
		// On the UI layer, a touch on the button is not read as a swipe.
		go.layer = UILayer;
		UIButtonMessage msg = go.GetComponent<UIButtonMessage>();
		msg.target = target;
		msg.functionName = functionName;
		// KeyCode.None adds no key binding.
		if (key != KeyCode.None) go.AddComponent<UIButtonKeyBinding>().keyCode = key;
		return go;
	}

	// Pairs of button name and handler, each sent to target (the parent's screen when null).
	static void Buttons(GameObject parent, GameObject target, params string[] namesAndHandlers) {
		// Reads pairs; a last name with no handler is skipped.
		for (int i = 0; i + 1 < namesAndHandlers.Length; i += 2)
			Button(parent.transform, namesAndHandlers[i], target ?? parent, namesAndHandlers[i + 1]);
	}

	// Back buttons also answer the Backspace key.
	static void Back(UIState state, string name) {
		// Sends BackButtonPressed to the screen's own object.
		Button(state.transform, name, state.gameObject, "BackButtonPressed", KeyCode.Backspace);
	}

	static void Check(Transform parent, string name, string functionName) {
		// A collider but no UIButtonMessage, so ScreenText lists it among controls, not buttons.
		UICheckbox check = Make(name, parent, typeof(BoxCollider), typeof(UICheckbox)).GetComponent<UICheckbox>();
		check.gameObject.layer = UILayer;
		check.eventReceiver = parent.gameObject;
		check.functionName = functionName;
	}

	static UIGrid Grid(Transform parent) {
		UIGrid grid = Make<UIGrid>("Grid", parent);
		grid.arrangement = UIGrid.Arrangement.Vertical;
		return grid;
	}

	// A shop slot: icon, texts, owned count and its Buy button (the slot's buyButtonMessage).
	static T Slot<T>(string name) where T : UIShopItem {
		// No parent: the slot is a root object, made a prefab by its caller.
		T slot = Make<T>(name, null);
		Transform t = slot.transform;
		slot.icon = Make<UISprite>("Icon", t);
		slot.nameLabel = Label(t, "Name", "");
		slot.descriptionLabel = Label(t, "Description", "");
		slot.priceLabel = Label(t, "Price", "");
		slot.quantityBkg = Make<UISprite>("QuantityBkg", t);
		slot.ownedLabel = Label(slot.quantityBkg.transform, "Owned", "");
		// Every slot's button is named "Buy", so Player finds and lists it as SLOT/Buy, by its
		// parent's name.
		slot.buyButtonMessage = Button(t, "Buy", null, null).GetComponent<UIButtonMessage>();
		return slot;
	}

	// An upgrade slot with a five-step level bar: "#" for a level bought, "-" for one to buy.
	static GameObject UpgradePrefab() {
		UIUpgradeItem slot = Slot<UIUpgradeItem>("UpgradeSlot");
		// Five steps, Level0 to Level4, each with both an "On" and an "Off" label in the same
		// grid.
		slot.upgradeBarSlotGrid = Make<UIGrid>("LevelBar", slot.transform);
		slot.upgradeBarSlot_enabled = new GameObject[5];
		slot.upgradeBarSlot_disabled = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			slot.upgradeBarSlot_enabled[i] = Label(slot.upgradeBarSlotGrid.transform, "Level" + i + "On", "#").gameObject;
			slot.upgradeBarSlot_disabled[i] = Label(slot.upgradeBarSlotGrid.transform, "Level" + i + "Off", "-").gameObject;
		}
		return Prefab(slot.gameObject);
	}

	// UIAchievement.Awake looks up its "Icon" and "Background" children.
	static GameObject AchievementPrefab() {
		UIAchievement row = Make<UIAchievement>("AchievementRow", null);
		// The Icon and Background children are kept in no field; only their names let Awake find
		// them.
		Make<UISprite>("Icon", row.transform);
		Make<UITiledSprite>("Background", row.transform);
		row.nameLabel = Label(row.transform, "Name", "");
		row.descriptionLabel = Label(row.transform, "Description", "");
		row.normalIcoSprite = "achievement";
		row.disabledIcoSprite = "achievement_off";
		row.normalBkgSprite = "row";
		row.disabledBkgSprite = "row_off";
		return Prefab(row.gameObject);
	}

	static GameObject LeaderboardRowPrefab() {
		UILeaderboardItem row = Make<UILeaderboardItem>("LeaderboardRow", null);
		row.positionLabel = Label(row.transform, "Position", "");
		row.nicknameLabel = Label(row.transform, "Nickname", "");
		row.scoreLabel = Label(row.transform, "Score", "");
		return Prefab(row.gameObject);
	}

	// The leaderboard's next and previous rows are buttons; the screen sets their target.
	static GameObject ScrollRowPrefab(string name, string text, string functionName) {
		// No parent, so the row is a root prefab; it still gets the UI layer and a collider as
		// every Button does.
		GameObject row = Button(null, name, null, functionName);
		Label(row.transform, "Text", text);
		return Prefab(row);
	}
}
