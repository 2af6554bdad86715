// The engine's part of the player: input that a person gives on the device (taps on buttons, keys,
// swipes, sliders), time passing, and the screen as text. Used by the command loop and the tests.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Player {
	public const float frameLength = 1f / 30f;

	// Runs the game for the given time (at least one frame), frame by frame, until it quits.
	public static void Wait(float seconds) {
		float t = 0f;
		do {
			EngineHost.Frame(frameLength);
			t += frameLength;
		} while (t < seconds - 0.0001f && !EngineHost.quitRequested);
	}

	// Taps a visible button: an active object of that name (or PARENT/NAME) with an enabled collider.
	public static void Click(string name) {
		GameObject button = Find(name, go => go.collider != null && go.collider.enabled);
		if (button == null) throw new ArgumentException("No visible button " + name);
		button.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		button.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Wait(0.5f);
	}

	// Holds a key for the given time (at least one frame), then releases it.
	public static void Key(KeyCode key, float seconds) {
		EngineHost.HoldKey(key);
		Wait(seconds);
		EngineHost.ReleaseKey(key);
		Wait(frameLength);
	}

	// A finger moves across the screen in one frame and lifts.
	public static void Swipe(string direction) {
		Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 2f);
		Vector2 delta;
		switch (direction) {
			case "up": delta = new Vector2(0f, 200f); break;
			case "down": delta = new Vector2(0f, -200f); break;
			case "left": delta = new Vector2(-200f, 0f); break;
			case "right": delta = new Vector2(200f, 0f); break;
			default: throw new ArgumentException("No swipe " + direction);
		}
		Touch(TouchPhase.Began, start, Vector2.zero);
		Touch(TouchPhase.Moved, start + delta, delta);
		Touch(TouchPhase.Ended, start + delta, Vector2.zero);
		Wait(frameLength);
	}

	// One frame with finger 0 in the given phase at the given position.
	public static void Touch(TouchPhase phase, Vector2 position, Vector2 delta) {
		Touch touch = new Touch();
		touch.fingerId = 0;
		touch.phase = phase;
		touch.position = position;
		touch.deltaPosition = delta;
		EngineHost.SetTouches(touch);
		EngineHost.Frame(frameLength);
	}

	public static void Slide(string name, float value) {
		Get<UISlider>(name).sliderValue = value;
		Wait(frameLength);
	}

	public static void Check(string name, bool isChecked) {
		Get<UICheckbox>(name).isChecked = isChecked;
		Wait(frameLength);
	}

	public static void Choose(string name, string item) {
		UIPopupList list = Get<UIPopupList>(name);
		if (!list.items.Contains(item)) throw new ArgumentException(name + " has no item " + item);
		list.selection = item;
		Wait(frameLength);
	}

	// The ad service hands a reward to its receivers.
	public static void Reward(string name, int quantity) {
		PlayHaven.Reward reward = new PlayHaven.Reward();
		reward.name = name;
		reward.quantity = quantity;
		foreach (PlayHavenRewardsReceiver receiver in Object.FindObjectsOfType(typeof(PlayHavenRewardsReceiver)))
			receiver.SendMessage("OnPlayHavenRewardGiven", reward);
		Wait(frameLength);
	}

	static T Get<T>(string name) where T : Component {
		GameObject go = Find(name, o => o.GetComponent<T>() != null);
		if (go == null) throw new ArgumentException("No visible " + typeof(T).Name + " " + name);
		return go.GetComponent<T>();
	}

	static GameObject Find(string name, Predicate<GameObject> match) {
		foreach (GameObject go in Object.FindObjectsOfType(typeof(GameObject)))
			if ((string.Equals(go.name, name, StringComparison.OrdinalIgnoreCase) || string.Equals(PathName(go), name, StringComparison.OrdinalIgnoreCase)) && match(go))
				return go;
		return null;
	}

	// Slot buttons share their name; their slot's name tells them apart.
	static string PathName(GameObject go) {
		return go.transform.parent != null ? go.transform.parent.name + "/" + go.name : go.name;
	}

	// What the screen shows: the open state, its labels and buttons, the dialogs, the coin widget,
	// and the run's figures while a run goes on.
	public static string ScreenText() {
		StringBuilder text = new StringBuilder();
		UIManager ui = UIManager.instance;
		if (ui.currentState != null) Describe(text, "screen", ui.currentState.gameObject);
		if (ui.messageUI.gameObject.active) Describe(text, "message", ui.messageUI.gameObject);
		if (ui.confirmUI.gameObject.active) Describe(text, "confirm", ui.confirmUI.gameObject);
		if (ui.fruitWidget.gameObject.active) Describe(text, "coins", ui.fruitWidget.gameObject);
		if (ui.tutorialUI.gameObject.active) Describe(text, "tutorial", ui.tutorialUI.gameObject);
		GameObject credits = ui.transform.parent.FindChild("Credits").gameObject;
		if (credits.active) Describe(text, "credits", credits);
		InGameUIState inGame = ui.inGameUIState;
		foreach (GameObject overlay in new GameObject[] { inGame.fadeObject, inGame.noiseEffect, inGame.yearsAndPlace.gameObject })
			if (overlay.active) Describe(text, "overlay", overlay);
		MainCharacterController character = GameDirector.instance.mainCharacterController;
		if (ui.currentState == ui.inGameUIState || ui.currentState == ui.reviveUIState || ui.currentState == ui.pauseUIState)
			text.AppendFormat("run: distance {0:0} m, coins {1}, {2}, segment {3}\n", character.distance, character.coins,
				character.isAlive ? "alive" : "dead", character.currentSegment != null ? character.currentSegment.name : "-");
		return text.ToString();
	}

	static void Describe(StringBuilder text, string title, GameObject root) {
		List<string> labels = new List<string>();
		List<string> buttons = new List<string>();
		List<string> controls = new List<string>();
		foreach (UILabel label in root.GetComponentsInChildren<UILabel>())
			if (label.gameObject.active && label.enabled && !string.IsNullOrEmpty(label.text)) labels.Add(label.text.Replace("\n", " "));
		foreach (Collider col in root.GetComponentsInChildren<Collider>())
			if (col.gameObject.active && col.enabled && col.GetComponent<UIButtonMessage>() != null) buttons.Add(col.name == "Buy" ? PathName(col.gameObject) : col.name);
		foreach (UISlider slider in root.GetComponentsInChildren<UISlider>()) controls.Add(slider.name + " " + slider.sliderValue.ToString("0.00"));
		foreach (UICheckbox box in root.GetComponentsInChildren<UICheckbox>()) controls.Add(box.name + (box.isChecked ? " on" : " off"));
		foreach (UIPopupList list in root.GetComponentsInChildren<UIPopupList>()) controls.Add(list.name + " " + list.selection);
		if (title == "tutorial")
			foreach (Animation anim in root.GetComponentsInChildren<Animation>())
				foreach (AnimationState state in anim)
					if (anim.IsPlaying(state.name)) controls.Add("playing " + state.name);
		text.AppendFormat("[{0}] {1}\n", title, root.name);
		if (labels.Count > 0) text.AppendFormat("  labels: {0}\n", string.Join(" | ", labels));
		if (buttons.Count > 0) text.AppendFormat("  buttons: {0}\n", string.Join(", ", buttons));
		if (controls.Count > 0) text.AppendFormat("  controls: {0}\n", string.Join(", ", controls));
	}
}
