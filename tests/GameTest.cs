using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh: a fresh PlayerPrefs file, a fixed random seed, the example's
// scene loaded and run for a second, as a player would find it.
public abstract class GameTest : IDisposable {
	static readonly string prefsPath = Path.Combine(Path.GetTempPath(), "lane-runner-tests-" + System.Environment.ProcessId + ".txt");

	protected GameTest() {
		System.Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefsPath);
		File.Delete(prefsPath);
		Start();
	}

	// Closes the game and starts it again, as a player would; saved prefs stay.
	protected static void Start() {
		// The jukebox is static, as on the device, where only a new process starts it afresh.
		if (Jukebox.initialized) Jukebox.DestroyAll();
		EngineHost.Reset();
		EngineHost.SetRandomSeed(1);
		Scene.Load();
		Player.Wait(1f);
	}

	public void Dispose() {
		EngineHost.Reset();
		File.Delete(prefsPath);
	}
}
