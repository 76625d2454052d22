// Engine stand-in: clock, input set by the host, screen, application, player preferences
// (kept in a file), quality and audio settings, and the debug log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; } = Engine.FrameTime;
		public static float fixedDeltaTime { get; set; } = Engine.FrameTime;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		/// <summary>
		/// Returns the simulated clock, which moves by Engine.FrameTime times timeScale each frame
		/// and stops at timeScale 0. In Unity it is real time since startup and is not affected by
		/// timeScale.
		/// </summary>
		public static float realtimeSinceStartup => time;
		internal static void Advance() { frameCount++; deltaTime = Engine.FrameTime * timeScale; time += deltaTime; }
		internal static void Reset() { time = 0; frameCount = 0; timeScale = 1f; deltaTime = Engine.FrameTime; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		public static string inputString = "";
		public static bool GetKey(KeyCode k) => held.Contains(k);
		public static bool GetKeyDown(KeyCode k) => down.Contains(k);
		public static bool GetKeyUp(KeyCode k) => up.Contains(k);
		public static bool GetMouseButton(int b) => held.Contains(KeyCode.Mouse0 + b);
		public static bool GetMouseButtonDown(int b) => down.Contains(KeyCode.Mouse0 + b);
		public static bool GetMouseButtonUp(int b) => up.Contains(KeyCode.Mouse0 + b);
		public static bool anyKey => held.Count > 0;
		public static bool anyKeyDown => down.Count > 0;
		// The host presses and releases keys; a press or release counts for the next frame only.
		public static void Press(KeyCode k) { held.Add(k); down.Add(k); }
		public static void Release(KeyCode k) { if (held.Remove(k)) up.Add(k); }
		internal static void EndFrame() { down.Clear(); up.Clear(); inputString = ""; }
		internal static void Reset() { held.Clear(); EndFrame(); mousePosition = Vector3.zero; }
	}

	public struct Resolution { public int width, height, refreshRate; }

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static bool fullScreen;
		public static bool lockCursor;
		/// <summary>
		/// refreshRate is always 60 and resolutions holds only the current size; Unity reports the
		/// display's real modes.
		/// </summary>
		public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
		public static Resolution[] resolutions => new[] { currentResolution };
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum RuntimePlatform { WindowsPlayer, Android, IPhonePlayer, LinuxPlayer }

	public static class Application
	{
		public static string loadedLevelName = "";
		public static int loadedLevel;
		public static bool isEditor => false;
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		// Set by the host (LAN unless it starts on carrier data).
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// Follows the locale in LANG, as the device language does on a phone.
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = (Environment.GetEnvironmentVariable("LANG") ?? "").ToLowerInvariant();
				if (lang.StartsWith("zh")) return SystemLanguage.Chinese;
				if (lang.StartsWith("ja")) return SystemLanguage.Japanese;
				if (lang.StartsWith("ru")) return SystemLanguage.Russian;
				if (lang.StartsWith("es")) return SystemLanguage.Spanish;
				if (lang.StartsWith("ko")) return SystemLanguage.Korean;
				return SystemLanguage.English;
			}
		}
		// The level loads at the end of the frame, as in the engine.
		public static void LoadLevel(string name)
		{
			Engine.Output("LoadLevel " + name);
			Engine.pendingLevel = name;
		}
		/// <summary>
		/// Only prints the address; Unity opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) => Engine.Output("OpenURL " + url);
		/// <summary>
		/// Only saves the preferences and does not end the program; Unity quits the player.
		/// </summary>
		public static void Quit() => PlayerPrefs.Save();
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		// The file that keeps the preferences between runs: WARS_PREFS, or wars.prefs in the
		// working folder.
		public static string path = Environment.GetEnvironmentVariable("WARS_PREFS") ?? "wars.prefs";
		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path)) : new Dictionary<string, object>();
				return values;
			}
		}
		public static void Open(string file) { path = file; values = null; }
		public static int GetInt(string key, int def = 0) => Values.TryGetValue(key, out object v) && (v is long || v is int) ? Convert.ToInt32(v) : def;
		public static float GetFloat(string key, float def = 0) => Values.TryGetValue(key, out object v) && (v is double || v is float) ? Convert.ToSingle(v) : def;
		public static string GetString(string key, string def = "") => Values.TryGetValue(key, out object v) && v is string s ? s : def;
		public static void SetInt(string key, int v) => Values[key] = (long)v;
		public static void SetFloat(string key, float v) => Values[key] = (double)v;
		public static void SetString(string key, string v) => Values[key] = v;
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void DeleteKey(string key) => Values.Remove(key);
		public static void Save() => File.WriteAllText(path, JsonConvert.SerializeObject(Values, Formatting.Indented));
	}

	public static class QualitySettings
	{
		public static int level;
		/// <summary>
		/// Only records the index and ignores applyExpensiveChanges; Unity applies that level's
		/// settings.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
		public static int GetQualityLevel() => level;
	}

	public static class AudioListener
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Output("Log: " + message);
		public static void LogWarning(object message) => Engine.Output("Warning: " + message);
		public static void LogError(object message) => Engine.Output("Error: " + message);
		public static void LogException(Exception e) => Engine.Output("Exception: " + e);
		/// <summary>
		/// Both draw nothing here; in Unity they draw in the editor's Scene view.
		/// </summary>
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void DrawRay(Vector3 a, Vector3 d, Color c) { }
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = Hugarian
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
		Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
		LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}
}
