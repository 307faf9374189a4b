// Stand-in for Unity's Application, PlayerPrefs, Debug, Screen and Input: values the host sets, a JSON prefs file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Application
	{
		static string dataPath = Path.GetFullPath("save");
		// The host points this at its data folder; PlayerPrefs reload from there.
		public static string persistentDataPath
		{
			get => dataPath;
			set { dataPath = Path.GetFullPath(value); Directory.CreateDirectory(dataPath); PlayerPrefs.Load(); }
		}
		public static int targetFrameRate { get; set; } = -1;
		public static bool isShowingSplashScreen => false;
		/// <summary>
		/// Only prints the URL to the console; Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("[open url] " + url);
		public static void Quit() => PlayerLoop.SendAll("OnApplicationQuit");
	}

	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}
		static Store store;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
		static Store Data { get { if (store == null) Load(); return store; } }

		internal static void Load()
		{
			store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
		}
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
		}

		static void Set<T>(Dictionary<string, T> dict, string key, T value)
		{
			DeleteFrom(key);
			dict[key] = value;
			// Every Set writes the file at once, whereas Unity writes only on Save or when the
			// application quits.
			Save();
		}
		static void DeleteFrom(string key) { Data.ints.Remove(key); Data.floats.Remove(key); Data.strings.Remove(key); }

		public static void SetInt(string key, int value) => Set(Data.ints, key, value);
		public static void SetFloat(string key, float value) => Set(Data.floats, key, value);
		public static void SetString(string key, string value) => Set(Data.strings, key, value);
		public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => Data.floats.TryGetValue(key, out float v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out string v) ? v : defaultValue;
		public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message ?? "Null");
		public static void LogError(object message) => Console.WriteLine("Error: " + (message ?? "Null"));
		public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed values; Unity reports the real screen size.
		/// </summary>
		public static int width => 750;
		public static int height => 1334;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public static class Input
	{
		static Vector3 mouse;
		static bool held, pressedSince, releasedSince, down, up, heldNow;
		static Touch[] current = new Touch[0];

		public static Vector3 mousePosition => mouse;
		/// <summary>
		/// Only button 0 is tracked; buttons 1 and 2 always read false here, unlike Unity.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButton(int button) => button == 0 && heldNow;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
		public static bool multiTouchEnabled { get; set; } = true;
		/// <summary>
		/// Always 0 here, since current stays empty; Unity reports real touches.
		/// </summary>
		public static int touchCount => current.Length;
		public static Touch[] touches => (Touch[])current.Clone();
		public static Touch GetTouch(int index) => current[index];

		// Host side: the mouse is at position (screen pixels) and the left button is pressed or not.
		// The next frame reports Down when it went from released to pressed since the last frame, Up for the reverse
		// (both when it was pressed and released in between), and GetMouseButton while it stays pressed.
		public static void SetMouse(Vector3 position, bool pressed)
		{
			mouse = position;
			if (pressed && !held) pressedSince = true;
			if (!pressed && held) releasedSince = true;
			held = pressed;
		}

		internal static void NextFrame()
		{
			down = pressedSince;
			up = releasedSince;
			heldNow = held;
			pressedSince = releasedSince = false;
		}
	}
}
