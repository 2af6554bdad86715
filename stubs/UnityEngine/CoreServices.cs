// Stand-in for the engine's Time, Input, Screen, Application, Debug and PlayerPrefs (not the real
// engine): a virtual clock and input that EngineHost drives, fixed screen values, prefs in a file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {
	public static class Time {
		internal const float baseFixedStep = 0.02f;
		internal static float _deltaTime, _timeScale = 1f;
		internal static bool inFixedStep;
		internal static double timeOffset, realOffset;
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : _deltaTime; } }
		public static float fixedDeltaTime { get { return baseFixedStep * _timeScale; } }
		public static float time { get { return (float)(EngineHost.scaledClock - timeOffset); } }
		public static float realtimeSinceStartup { get { return (float)(EngineHost.realClock - realOffset); } }
		public static float timeScale { get { return _timeScale; } set { _timeScale = value < 0f ? 0f : value; } }
	}

	public enum KeyCode {
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public enum TouchPhase { Began, Moved, Ended, Canceled }

	public struct Touch {
		public int fingerId { get; set; }
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
	}

	public static class Input {
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		internal static Touch[] _touches = new Touch[0];
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static int touchCount { get { return _touches.Length; } }
		public static Touch[] touches { get { return (Touch[])_touches.Clone(); } }
		/// <summary>
		/// Touches given to SetTouches last one frame, because this call empties them. Unity keeps
		/// reporting a touch for as long as the finger stays down.
		/// </summary>
		internal static void ClearFrame() { down.Clear(); up.Clear(); _touches = new Touch[0]; }
	}

	/// <summary>
	/// These are fixed values whatever the display, unlike Unity, which reports the actual screen
	/// size and density.
	/// </summary>
	public static class Screen {
		public static int width { get { return 480; } }
		public static int height { get { return 800; } }
		public static float dpi { get { return 240f; } }
	}

	public static class Application {
		public static int targetFrameRate { get; set; }
		/// <summary>
		/// This is always true in this stub, whereas Unity returns false in the editor outside play
		/// mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static void Quit() { EngineHost.quitRequested = true; }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	// Lines "key<TAB>i|f<TAB>value" in the file that PLAYERPREFS_PATH names.
	public static class PlayerPrefs {
		static Dictionary<string, object> _prefs;
		static string _path;
		static string FilePath { get { string p = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH"); return string.IsNullOrEmpty(p) ? "playerprefs.txt" : p; } }

		static Dictionary<string, object> Prefs {
			get {
				if (_prefs != null && _path == FilePath) return _prefs;
				_path = FilePath;
				_prefs = new Dictionary<string, object>();
				if (File.Exists(_path))
					foreach (string line in File.ReadAllLines(_path)) {
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						if (p[1] == "i") _prefs[p[0]] = int.Parse(p[2], CultureInfo.InvariantCulture);
						else _prefs[p[0]] = float.Parse(p[2], CultureInfo.InvariantCulture);
					}
				return _prefs;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { object v; return Prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { object v; return Prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static void SetInt(string key, int value) { Prefs[key] = value; }
		public static void SetFloat(string key, float value) { Prefs[key] = value; }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { Prefs.Remove(key); }
		public static void DeleteAll() { Prefs.Clear(); }

		public static void Save() {
			var lines = new List<string>();
			foreach (var kv in Prefs)
				lines.Add(kv.Key + "\t" + (kv.Value is int ? "i" : "f") + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
			string dir = Path.GetDirectoryName(Path.GetFullPath(_path));
			Directory.CreateDirectory(dir);
			File.WriteAllLines(_path, lines);
		}

		// Forgets unsaved values, as a restart would.
		internal static void Drop() { _prefs = null; }
	}
}
