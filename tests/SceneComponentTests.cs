using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SceneComponentTests : GameTest {
	// The camera eases after the rig, then locks on it; the sky dome (within a frame's run) and the
	// shadow go with the runner, the shadow on the ground, smaller while the runner is up in a jump.
	[Fact]
	public void Job20_SceneComponents_CameraSkyDomeAndShadowFollowTheRunner() {
		Track.Ahead(1, "plain");
		Track.Run();
		MainCharacterController runner = Track.runner;
		CameraManager cam = Track.camera;
		Transform rig = runner._mcManager.transform;
		Assert.Equal(CameraManager.State.Game, cam.state);
		Assert.True((cam.transform.position - rig.position).magnitude > 1f);
		Track.Until(() => cam.transform.position == rig.position, 3f);
		Assert.Equal(rig.rotation, cam.transform.rotation);

		Transform sky = GameDirector.instance.skyDome.transform;
		Func<float> skyOff = () => (sky.position - new Vector3(runner.transform.position.x, -5f, runner.transform.position.z)).magnitude;
		Assert.True(skyOff() < 1f);
		ShadowDecal decal = runner.GetComponent<ShadowDecal>();
		Assert.Equal(Vector3.one * 1.2f, decal.shadow.localScale);
		Player.Key(KeyCode.UpArrow, 0.3f);
		Assert.True(runner.transform.position.y > 1f);
		Assert.True(decal.shadow.localScale.x < 0.8f);
		Vector3 bip = decal.characterBip.position;
		Assert.Equal(new Vector3(bip.x, runner.terrainY + 0.02f, bip.z), decal.shadow.position);
		Assert.True(skyOff() < 1f);
	}

	// A disabled button turns grey and can't be tapped, and comes back; Backspace taps the open Back
	// button; the credits button shows the credits and their close button hides them.
	[Fact]
	public void ButtonsDisableKeysTapBackAndActivateTheCredits() {
		Player.Click("MessageOkButton");
		UIButton play = UIManager.instance.mainMenuUIState.bottomUI.transform.FindChild("PlayButton").GetComponent<UIButton>();
		UISprite sprite = play.GetComponent<UISprite>();
		play.isEnabled = false;
		Player.Wait(0.2f);
		Assert.Equal(play.disabledColor, sprite.color);
		Assert.Throws<ArgumentException>(() => Player.Click("PlayButton"));
		play.OnPress(true);
		play.OnPress(false);
		Player.Wait(0.2f);
		Assert.Equal(play.disabledColor, sprite.color);
		play.isEnabled = true;
		Player.Wait(0.2f);
		Assert.Equal(play.defaultColor, sprite.color);

		Player.Click("OptionsButton");
		Player.Key(KeyCode.Backspace, 0.1f);
		Assert.Equal(UIManager.instance.mainMenuUIState, UIManager.instance.currentState);

		GameObject credits = play.transform.parent.FindChild("CreditsButton").GetComponent<UIButtonActivate>().target;
		Player.Click("CreditsButton");
		Assert.True(credits.active);
		Assert.Contains("[credits] Credits", Player.ScreenText());
		Assert.Contains("CreditsCloseButton", Player.ScreenText());
		Player.Click("CreditsCloseButton");
		Assert.False(credits.active);
	}

	// The preview camera's viewport spans its two markers as the UI camera (400 half-height on a
	// 480 x 800 screen) sees them; the root's height fits a screen wider than its reference ratio.
	[Fact]
	public void ViewportFollowsItsMarkersAndTheRootFitsTheScreenRatio() {
		UIViewport viewport = (UIViewport)UnityEngine.Object.FindObjectOfType(typeof(UIViewport));
		Camera preview = viewport.camera;
		AssertRect(40f / 480f, 300f / 800f, 400f / 480f, 0.5f, preview.rect);
		Assert.Equal(0.5f, preview.orthographicSize);
		viewport.bottomRight.localPosition = new Vector3(200f, -300f, 0f);
		Player.Wait(Player.frameLength);
		AssertRect(40f / 480f, 100f / 800f, 400f / 480f, 0.75f, preview.rect);
		Assert.Equal(0.75f, preview.orthographicSize);

		UIRatioResizerVerticalCut scene = (UIRatioResizerVerticalCut)UnityEngine.Object.FindObjectOfType(typeof(UIRatioResizerVerticalCut));
		Assert.Equal(800, scene.refHeight);
		Assert.Equal(480, scene.refWidth);
		GameObject wide = new GameObject("WideRoot");
		wide.active = false;
		wide.AddComponent<UIRoot>();
		UIRatioResizerVerticalCut resizer = wide.AddComponent<UIRatioResizerVerticalCut>();
		resizer.referenceRatio = new Vector2(400f, 800f);
		wide.active = true;
		Player.Wait(Player.frameLength);
		Assert.Equal(666, resizer.refHeight);
		Assert.Equal(399, resizer.refWidth);
	}

	static void AssertRect(float x, float y, float width, float height, Rect rect) {
		Assert.Equal(new[] { x, y, width, height }, new[] { rect.x, rect.y, rect.width, rect.height }, (a, b) => Math.Abs(a - b) < 1e-4f);
	}

	// The water of a hole steps through its 2 x 2 sheet, frame after frame in order, 10 a second.
	[Fact]
	public void WaterTextureStepsThroughItsSheet() {
		Track.world.visibleSegments = 1;
		Track.Ahead(1, "hole");
		Track.Run();
		Material water = Track.world.startingSegment.nextSegment.transform.FindChild("holeTrigger").FindChild("water").renderer.sharedMaterial;
		Assert.Equal(new Vector2(0.5f, 0.5f), water.GetTextureScale("_MainTex"));
		Vector2[] sheet = { new Vector2(0f, 0f), new Vector2(0.5f, 0f), new Vector2(0f, 0.5f), new Vector2(0.5f, 0.5f) };
		List<int> frames = new List<int>();
		for (int i = 0; i < 30; i++) {
			int frame = Array.IndexOf(sheet, water.GetTextureOffset("_MainTex"));
			Assert.True(frame >= 0);
			if (frames.Count == 0 || frames[frames.Count - 1] != frame) frames.Add(frame);
			Player.Wait(Player.frameLength);
		}
		Assert.InRange(frames.Count, 10, 11);
		for (int i = 1; i < frames.Count; i++) Assert.Equal((frames[i - 1] + 1) % 4, frames[i]);
	}

	// The spline kit's walk sample, added to an object as a caller would: W walks on, S back.
	[Fact]
	public void MegaMovePlayerWalkMovesTheLoftWithWAndS() {
		GameObject walker = new GameObject("Walker");
		MegaWalkLoft loft = walker.AddComponent<MegaWalkLoft>();
		MegaMovePlayerWalk walk = walker.AddComponent<MegaMovePlayerWalk>();
		walk.speed = 2f;
		Player.Key(KeyCode.W, 1f);
		Assert.Equal(MegaWalkMode.Distance, loft.mode);
		Assert.Equal(2f, walk.distance, 1);
		Player.Key(KeyCode.S, 0.5f);
		Assert.Equal(1f, walk.distance, 1);
		Assert.Equal(walk.distance, loft.distance);
	}
}
