// The scene host: loads the scene, runs it on the engine stand-in's clock, takes a player's input as
// typed commands (one a line) and prints what the screen shows after each.
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Turns typed lines into Player calls and prints the screen after each one; help is printed once
/// at start and again after an unknown command.
/// </summary>
public static class Program {
	const string help = "commands: click NAME | key NAME [SECONDS] | swipe up|down|left|right | slide NAME VALUE | check NAME on|off | choose NAME ITEM | wait SECONDS | reward NAME QUANTITY | screen | quit";

	public static void Main(string[] args) {
		EngineHost.SetRandomSeed(1);
		Scene.Load();
		// Thirty frames before the first screen print, so the opening state is shown after the
		// scene has run a while.
		Player.Wait(1f);
		Console.Write(Player.ScreenText());
		Console.WriteLine(help);
		string line;
		while (!EngineHost.quitRequested && (line = Console.ReadLine()) != null) {
			// A null separator splits on any whitespace, and RemoveEmptyEntries drops the gaps, so
			// "click   PlayButton" still gives two words.
			string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			if (words[0] == "quit") break;
			try {
				Run(words);
			}
			catch (ArgumentException e) {
				Console.WriteLine(e.Message);
				continue;
			}
			if (!EngineHost.quitRequested) Console.Write(Player.ScreenText());
		}
		if (!EngineHost.quitRequested) {
			Application.Quit();
			// Wait loops at least once, so this still runs one frame after the quit.
			Player.Wait(0f);
		}
		Console.WriteLine("bye");
	}

	static void Run(string[] words) {
		string name = words.Length > 1 ? words[1] : "";
		// The words after the name are joined again with single spaces, so "choose Language Big
		// Font" gives rest "Big Font".
		string rest = words.Length > 2 ? string.Join(" ", words, 2, words.Length - 2) : "";
		switch (words[0]) {
			case "click": Player.Click(name); break;
			// With no seconds given, the key is held for one frame.
			case "key": Player.Key(ParseKey(name), rest == "" ? Player.frameLength : Number(rest)); break;
			case "swipe": Player.Swipe(name); break;
			case "slide": Player.Slide(name, Number(rest)); break;
			case "check":
				if (rest != "on" && rest != "off") throw new ArgumentException("check NAME on|off");
				Player.Check(name, rest == "on");
				break;
			case "choose": Player.Choose(name, rest); break;
			case "wait": Player.Wait(Number(name)); break;
			// The cast drops the fraction: "2.9" gives 2.
			case "reward": Player.Reward(name, (int)Number(rest)); break;
			// Runs no frames; Main prints the screen as after every command.
			case "screen": break;
			default: throw new ArgumentException("Unknown command " + words[0] + "; " + help);
		}
	}

	static KeyCode ParseKey(string name) {
		KeyCode key;
		// The name's case is ignored, so "space" matches Space.
		if (!Enum.TryParse(name, true, out key)) throw new ArgumentException("No key " + name);
		return key;
	}

	static float Number(string text) {
		float value;
		// InvariantCulture makes "0.5" parse the same in every locale; an empty or missing
		// argument fails here.
		if (!float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) throw new ArgumentException("Not a number: " + text);
		return value;
	}
}
