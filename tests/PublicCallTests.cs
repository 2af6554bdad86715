/*
 * Calls the game's public methods directly, instead of clicking through menus, to unlock and swap
 * characters and to drive the jukebox's fades. It then advances simulated time and checks coins,
 * prefs, animations and audio sources. The character test clones the first character so that there
 * is a second one to buy and select. The music helper finds sources by GameObject name.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PublicCallTests : GameTest {
	[Fact]
	public void Job21_PublicCallsUnlockAndSwapTheCharacterWithSelectionAnimations() {
		GameDirector director = GameDirector.instance;
		GameObject first = director.characters[0];
		// Replaces the director's list with the original and a clone, so there is a locked
		// character to buy and switch to.
		GameObject second = (GameObject)Object.Instantiate(first);
		director.characters = new[] { first, second };
		MainCharacterController firstController = first.GetComponent<MainCharacterController>();
		MainCharacterController secondController = second.GetComponent<MainCharacterController>();
		CharacterInfos infos = second.GetComponent<CharacterInfos>();
		infos.unlocked = false;
		// 2000 coins minus the 1500 price leaves 500, and the purchase writes that to PlayerPrefs
		// at once.
		infos.coinPrice = 1500;
		GameData.instance.coins = 2000;
		List<string> calls = new List<string>();

		Assert.Equal(GameData.ShopBuyResults.Ok, GameData.instance.BuyUnlockCharacter(infos));
		Assert.True(infos.unlocked);
		Assert.Equal(500, PlayerPrefs.GetInt("coins"));
		// The callback waits for the selection-out animation to end. At 0.5 s the animation is
		// still playing and nothing is recorded; after 1.5 s in total the callback has run once.
		firstController.GoToSelectionOut(() => calls.Add("out"));
		Player.Wait(0.5f);
		Assert.True(firstController.gfx.animation.IsPlaying("selectionOut"));
		Assert.Empty(calls);
		Player.Wait(1f);
		Assert.Equal(new[] { "out" }, calls);

		// The second character is moved away first, so the check shows that ChangeCharacter places
		// it at the first character's position.
		second.transform.position = new Vector3(30f, 0f, 0f);
		director.ChangeCharacter(second);
		Assert.Equal(first.transform.position, second.transform.position);
		secondController.GoToSelectionIn(() => calls.Add("in"));
		Player.Wait(0.5f);
		Assert.True(secondController.gfx.animation.IsPlaying("selectionIn"));
		Player.Wait(1f);
		Assert.Equal(new[] { "out", "in" }, calls);
		// After selection-in it falls back to idle. The director's controller, the sky dome's
		// character and the camera target now all point at the new character.
		Assert.True(secondController.gfx.animation.IsPlaying("idle"));
		Assert.Same(secondController, director.mainCharacterController);
		Assert.Same(second.transform, director.skyDome.mainCharacter);
		Assert.Same(secondController.cameraTarget, director.followCharacterSpline.mainCameraManager.cameraTarget);

		Player.Click("MessageOkButton");
		Player.Click("PlayButton");
		Player.Click("StartRunButton");
		Player.Wait(2f);
		// Only the selected character runs; the first one never moves.
		Assert.True(secondController.distance > 1f);
		Assert.Equal(0f, firstController.distance);
	}

	[Fact]
	public void BuyUnlockCharacterLeavesCoinsAndLockWhenShort() {
		GameData data = GameData.instance;
		CharacterInfos infos = GameDirector.instance.characters[0].GetComponent<CharacterInfos>();
		infos.unlocked = false;
		infos.coinPrice = 1500;
		data.coins = 1499;
		// 1499 against a price of 1500 fails with NoMoney and changes neither the lock nor the
		// coins. Exactly 1500 succeeds and leaves 0.
		Assert.Equal(GameData.ShopBuyResults.NoMoney, data.BuyUnlockCharacter(infos));
		Assert.False(infos.unlocked);
		Assert.Equal(1499, data.coins);
		data.coins = 1500;
		Assert.Equal(GameData.ShopBuyResults.Ok, data.BuyUnlockCharacter(infos));
		Assert.Equal(0, data.coins);
	}

	/// <summary>
	/// Returns the first AudioSource whose GameObject has the given name, or null if there is none.
	/// </summary>
	static AudioSource Music(string name) {
		foreach (AudioSource source in Object.FindObjectsOfType(typeof(AudioSource)))
			if (source.name == name) return source;
		return null;
	}

	[Fact]
	public void JukeboxFadesTheCurrentClipOutBeforeFadingTheNextInToTheMusicVolume() {
		AudioSource menu = Music(GameDirector.instance.menuMusic.name);
		AudioSource run = Music(GameDirector.instance.inGameMusic.name);
		Player.Wait(2f);
		Assert.True(menu.isPlaying);
		Assert.Equal(1f, menu.volume);
		// Changing musicVolume changes the playing source's volume immediately.
		GameData.instance.musicVolume = 0.5f;
		Assert.Equal(0.5f, menu.volume);

		// With a 4 s fade, 0.3 s in, the menu source is partway down from 0.5 and the run clip has
		// not started. By 1.2 s the menu has stopped and the run clip is fading in, so the next
		// clip starts only once the current one is silent.
		Jukebox.PlayWithFade(run.name, 4f);
		Player.Wait(0.3f);
		Assert.InRange(menu.volume, 0.05f, 0.45f);
		Assert.False(run.isPlaying);
		Player.Wait(0.9f);
		Assert.False(menu.isPlaying);
		Assert.True(run.isPlaying);
		Assert.InRange(run.volume, 0.05f, 0.45f);
		// Calling again for the clip that is already playing, with a short fade, brings it up to
		// the music volume of 0.5 and keeps it current.
		Jukebox.PlayWithFade(run.name, 0.1f);
		Player.Wait(1.5f);
		Assert.Equal(0.5f, run.volume);
		Assert.Equal(run.name, Jukebox.currentClip);

		// The clip keeps playing during the fade, then stops, and no clip is current afterwards.
		Jukebox.StopWithFade(4f);
		Player.Wait(0.3f);
		Assert.True(run.isPlaying);
		Player.Wait(1.5f);
		Assert.False(run.isPlaying);
		Assert.Null(Jukebox.currentClip);
	}
}
