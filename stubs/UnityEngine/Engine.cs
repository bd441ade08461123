// Stand-in for Unity's engine services (UnityEngine): time, input, log, preferences, application and screen.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		/// <summary>
		/// GetKeyDown and GetKey answer alike here: a key counts only in the frame after
		/// Host.PressKey, because Host.Frame clears the set each frame; in Unity, GetKey stays true
		/// while the key is held.
		/// </summary>
		public static bool GetKeyDown(KeyCode k) { return Host.keys.Contains(k); }
		public static bool GetKey(KeyCode k) { return Host.keys.Contains(k); }
	}

	public enum LogType { Error, Log, Exception }

	public static class Debug
	{
		static void Write(LogType type, object message, string stackTrace)
		{
			string text = "" + message;
			// When a handler is registered, the message goes only to it and nothing is printed;
			// Unity calls the handler and still writes its log.
			var handler = Application.logMessageReceived;
			if (handler != null) handler(text, stackTrace, type);
			else Console.Error.WriteLine(type == LogType.Log ? text : type + ": " + text);
		}
		public static void Log(object message) { Write(LogType.Log, message, ""); }
		public static void LogError(object message) { Write(LogType.Error, message, ""); }
		public static void LogException(Exception e) { Write(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace); }
	}

	/// <summary>Ints kept in a file under Application.persistentDataPath, written by Save() and when the program quits.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;
		static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, int> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, int>();
				if (System.IO.File.Exists(File))
					foreach (var line in System.IO.File.ReadAllLines(File))
					{
						int eq = line.LastIndexOf('=');
						if (eq > 0) values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
					}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { int v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void Save()
		{
			var lines = new List<string>();
			foreach (var kv in Values) lines.Add(kv.Key + "=" + kv.Value);
			System.IO.File.WriteAllLines(File, lines);
		}
		internal static void Unload() { values = null; }
	}

	public enum RuntimePlatform { WindowsEditor, Android, IPhonePlayer }

	public enum SystemLanguage { English, Chinese, Japanese, Korean, Thai }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static LogCallback logMessageReceived;

		/// <summary>The game as it runs in the editor.</summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsEditor; } }
		/// <summary>
		/// Always English here; Unity reports the language of the operating system.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		/// <summary>REVERSI2_DATA names the folder; by default .reversi2 in the user's home.</summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("REVERSI2_DATA");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".reversi2");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static void LoadLevel(string name) { Host.pending = name; }
		/// <summary>
		/// Loads exactly as LoadLevel does, at the end of the current frame, and returns nothing;
		/// Unity's version returns an AsyncOperation and loads in the background.
		/// </summary>
		public static void LoadLevelAsync(string name) { Host.pending = name; }
		/// <summary>
		/// Only logs the address; Unity hands it to the system browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static void Quit()
		{
			PlayerPrefs.Save();
			Host.quit = true;
		}
	}

	public static class Screen
	{
		public static int width = 720;
		public static int height = 1280;
	}
}
