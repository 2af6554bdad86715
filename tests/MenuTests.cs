/*
 * Drives the main menu through the Player helpers, starting from the fresh game the base class
 * sets up, and checks what the menu, jukebox, analytics log, saved prefs and UI state machine show
 * afterwards. Tests that call Start again part-way check what survives a restart through saved
 * prefs. The small helpers look up live objects through the GameDirector singleton on each call,
 * so they see the scene as it stands at that moment. The last test adds a screen of its own to
 * drive the UIManager's pending-change rules directly.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest {
	/// <summary>
	/// Scans every AudioSource in the scene for the one holding the menu clip and returns null if
	/// none holds it, so a caller that reads its volume fails with a null reference rather than an
	/// assertion message.
	/// </summary>
	static AudioSource MenuMusic() {
		foreach (AudioSource a in Object.FindObjectsOfType(typeof(AudioSource)))
			if (a.clip == GameDirector.instance.menuMusic) return a;
		return null;
	}

	static SwipeDetector Swipes() {
		return GameDirector.instance.characters[0].GetComponent<SwipeDetector>();
	}

	[Fact]
	public void Job01_StartOpensMenuWithVersionMusicAnalyticsAndLicenceMessage() {
		UIManager ui = UIManager.instance;
		Assert.Equal(ui.mainMenuUIState, ui.currentState);
		Assert.Equal("v, 1.0.0", ui.mainMenuUIState.versionLabel.text);
		Assert.Equal(GameDirector.instance.menuMusic.name, Jukebox.currentClip);
		// The volume is read just after start and again two seconds later. An early value strictly
		// between 0.01 and 0.999, followed by exactly 1, shows that the menu music fades in rather
		// than starting at full volume.
		float early = MenuMusic().volume;
		Player.Wait(2f);
		Assert.InRange(early, 0.01f, 0.999f);
		Assert.Equal(1f, MenuMusic().volume);
		List<string> events = FlurryAndroid.events;
		// LastIndexOf finds the most recent session start, and the entry after it must be App
		// Started. If no session start was logged, the index is -1, so events[0] is checked
		// instead.
		Assert.Equal("App Started", events[events.LastIndexOf("onStartSession analytics-app") + 1]);
		Assert.Equal(SocialManager.SOCIAL_GOOGLE_PLAY, GameData.instance.social);
		// The licence message is up on every fresh start, which is why most tests click
		// MessageOkButton before reaching any other button.
		Assert.Equal(Localization.instance.Get("LicenseCheckFailed"), ui.messageUI.label.text);
		Assert.True(ui.messageUI.gameObject.active);
		// Once the clips are destroyed, no clip is current, so stopping finds nothing to stop.
		Jukebox.DestroyAll();
		Jukebox.Stop();
		Assert.Null(Jukebox.currentClip);
	}

	[Fact]
	public void Job02_OptionsChangeVolumesSensitivityTutorialAndBackSavesForNextStart() {
		// Dismisses the licence message that covers the menu at start.
		Player.Click("MessageOkButton");
		Player.Click("OptionsButton");
		Player.Slide("MusicSlider", 0.3f);
		Player.Slide("SoundSlider", 0.4f);
		Player.Slide("SensivitySlider", 0.5f);
		Player.Check("TutorialCheck", false);
		// The music slider sets the menu source's volume directly and the sound slider sets the
		// global listener volume. A sensitivity of 0.5 must give every character a swipe length of
		// 0.3, compared to four decimal places.
		Assert.Equal(0.3f, MenuMusic().volume);
		Assert.Equal(0.4f, AudioListener.volume);
		foreach (GameObject c in GameDirector.instance.characters)
			Assert.Equal(0.3f, c.GetComponent<SwipeDetector>().swipeLength, 4);
		// Unchecking the tutorial box marks the tutorial as done (1), so a later run skips the
		// lessons.
		Assert.Equal(1, GameData.instance.tutorialDone);
		Player.Click("OptionsBackButton");
		Assert.Equal(UIManager.instance.mainMenuUIState, UIManager.instance.currentState);

		// Restarts the game with the prefs file kept. These values can only come back from
		// storage, and the option controls must show them again when the screen reopens.
		Start();
		Assert.Equal(0.3f, MenuMusic().volume);
		Assert.Equal(0.4f, AudioListener.volume);
		Assert.Equal(1, GameData.instance.tutorialDone);
		Player.Click("OptionsButton");
		Assert.Equal(0.5f, UIManager.instance.optionsUIState.transform.FindChild("SensivitySlider").GetComponent<UISlider>().sliderValue);
		Assert.False(UIManager.instance.optionsUIState.transform.FindChild("TutorialCheck").GetComponent<UICheckbox>().isChecked);
	}

	[Fact]
	public void Job03_RestorePurchasesShowsLoadingThenTheStoresAnswer() {
		Player.Click("OptionsButton");
		GameObject loading = UIManager.instance.optionsUIState.loadingObject;
		// The probe is put in front of the store's success delegate; combining with + keeps the
		// existing handlers after it. The probe records whether the loading object is still
		// showing at the moment the store answers, before those handlers react.
		bool shownWhileAsking = false;
		System.Action whileAsking = () => shownWhileAsking = loading.active;
		StoreManager.instance.restorePurchaseSuccessCallback = whileAsking + StoreManager.instance.restorePurchaseSuccessCallback;
		Player.Click("RestorePurchasesButton");
		// By the time Click returns, the store has answered. So the indicator was shown during the
		// request and is hidden afterwards, and the result message replaces it.
		Assert.True(shownWhileAsking);
		Assert.False(loading.active);
		Assert.Equal(Localization.instance.Get("RestorePurchasesSuccessful"), UIManager.instance.messageUI.label.text);
		Assert.True(UIManager.instance.messageUI.gameObject.active);
	}

	[Fact]
	public void Job17_EscapeAsksAndOkQuitsLoggingAppClosed() {
		Player.Click("MessageOkButton");
		// Escape held for a single frame opens the quit confirmation instead of quitting.
		Player.Key(KeyCode.Escape, Player.frameLength);
		Assert.True(UIManager.instance.confirmUI.gameObject.active);
		Assert.Equal("Are you sure you want to quit?", UIManager.instance.confirmUI.label.text);
		Player.Click("ConfirmCancelButton");
		Assert.False(EngineHost.quitRequested);
		Assert.False(UIManager.instance.confirmUI.gameObject.active);

		// Only events logged after this count are searched, so an App Closed logged earlier cannot
		// satisfy the check.
		int before = FlurryAndroid.events.Count;
		Player.Key(KeyCode.Escape, Player.frameLength);
		Player.Click("ConfirmOkButton");
		Assert.True(EngineHost.quitRequested);
		Assert.Contains("App Closed", FlurryAndroid.events.GetRange(before, FlurryAndroid.events.Count - before));
	}

	[Fact]
	public void Job19_MedalsAdRewardAddsCoinsAndSaves() {
		int coins = GameData.instance.coins;
		// The gems reward is expected to add nothing, so coins rise by exactly the 50 from medals;
		// the restart then shows the sum was saved.
		Player.Reward("medals", 50);
		Player.Reward("gems", 70);
		Assert.Equal(coins + 50, GameData.instance.coins);
		Start();
		Assert.Equal(coins + 50, GameData.instance.coins);
	}

	[Fact]
	public void LanguageListOffersEveryLanguageAndChoosingOneSwitchesTexts() {
		Player.Click("MessageOkButton");
		Player.Click("OptionsButton");
		UIPopupList list = UIManager.instance.optionsUIState.transform.FindChild("Language").GetComponent<UIPopupList>();
		// The popup lists the languages in this order, with English chosen on a fresh start.
		Assert.Equal(new[] { "English", "Italian" }, list.items);
		Assert.Equal("English", list.selection);
		Player.Choose("Language", "Italian");
		Assert.Equal("Italian", Localization.instance.currentLanguage);
		Assert.Equal("Vuoi davvero uscire?", Localization.instance.Get("AreYouSure"));
		// Achievements built in English follow the switch when their screen opens.
		Player.Click("OptionsBackButton");
		Player.Click("SocialButton");
		Player.Click("AchievementsButton");
		// The first entry in the achievements grid is read after the screen opens, which is where
		// its name is expected to switch to Italian.
		UIAchievement first = UIManager.instance.achievementsUIState.grid.transform.GetChild(0).GetComponent<UIAchievement>();
		Assert.Equal("Primi passi", first.nameLabel.text);
	}

	// A screen whose open and close animations end only when told, as an animated screen does.
	class HeldState : UIState {
		/// <summary>
		/// Records the order in which the UIManager calls the four lifecycle hooks.
		/// </summary>
		public List<string> calls = new List<string>();
		public override void OnOpening() { calls.Add("opening"); }
		public override void OnOpen() { calls.Add("open"); }
		public override void OnClosing() { calls.Add("closing"); }
		public override void OnClosed() { calls.Add("closed"); }
		/// <summary>
		/// Empty animation overrides mean no animation ever ends by itself; the test sends
		/// OnOpenAnimationEnded and OnCloseAnimationEnded by hand.
		/// </summary>
		public override void PlayOpenAnimation() { }
		public override void PlayCloseAnimation() { }
	}

	[Fact]
	public void UIManagerIgnoresStateChangesWhileOneIsPendingAndRunsTheCallbacksInOrder() {
		UIManager ui = UIManager.instance;
		// The new screen is parented under the UIManager's parent and deactivated, so it starts
		// hidden like the built-in screens.
		HeldState held = new GameObject("Held").AddComponent<HeldState>();
		held.transform.parent = ui.transform.parent;
		held.gameObject.SetActiveRecursively(false);

		// Setting held opens it at once and hides the menu. While held's open animation is
		// pending, the request for options is dropped, not queued: currentState stays held and
		// options stays hidden.
		ui.currentState = held;
		Assert.False(ui.mainMenuUIState.gameObject.active);
		Assert.True(held.gameObject.active);
		ui.currentState = ui.optionsUIState;
		Assert.Equal(held, ui.currentState);
		Assert.False(ui.optionsUIState.gameObject.active);

		// Once the open animation has ended, the options request starts held's close. The social
		// request that follows arrives while that close is pending, so it is ignored.
		ui.SendMessage("OnOpenAnimationEnded");
		ui.currentState = ui.optionsUIState;
		ui.currentState = ui.socialUIState;
		Assert.Equal(held, ui.currentState);
		Assert.True(held.gameObject.active);

		// Ending the close animation completes the hook order, hides held and shows options;
		// social never opens.
		ui.SendMessage("OnCloseAnimationEnded");
		Assert.Equal(new[] { "opening", "open", "closing", "closed" }, held.calls);
		Assert.False(held.gameObject.active);
		Assert.Equal(ui.optionsUIState, ui.currentState);
		Assert.True(ui.optionsUIState.gameObject.active);
		Assert.False(ui.socialUIState.gameObject.active);
	}
}
