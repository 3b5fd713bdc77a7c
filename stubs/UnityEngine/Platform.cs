// Stand-in for Unity's platform services: Debug, Screen, Application, Input, PlayerPrefs and inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Debug
	{
		// Every printed line, in order; tests read it.
		public static List<string> lines = new List<string>();

		public static void Report(string line)
		{
			lock (lines) lines.Add(line);
			Console.Out.WriteLine(line);
		}

		public static void Log(object message) { Report(Str(message)); }
		public static void LogWarning(object message) { Report("Warning: " + Str(message)); }
		public static void LogError(object message) { Report("Error: " + Str(message)); }

		static string Str(object o) { return o == null ? "Null" : o.ToString(); }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
		public static float dpi { get; set; } = 440;
		public static int sleepTimeout { get; set; }
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
		Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
		Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian,
		SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
	}

	public static class Application
	{
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		static string s_dataPath;

		// The Assets folder: settable by the host; by default the nearest "Assets" folder up from the
		// program's folder or the current directory.
		public static string dataPath
		{
			get { return s_dataPath ??= FindAssets(); }
			set { s_dataPath = value; }
		}

		public static bool isPlaying { get { return true; } }

		public static bool quitRequested;

		public static void Quit() { quitRequested = true; }

		static string FindAssets()
		{
			foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
			{
				for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
				{
					if (dir.Name == "Assets") return dir.FullName;
					string sub = Path.Combine(dir.FullName, "Assets");
					if (Directory.Exists(sub)) return sub;
				}
			}
			return Path.Combine(Directory.GetCurrentDirectory(), "Assets");
		}
	}

	public enum KeyCode { Escape = 27 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
	}

	public static class Input
	{
		// Fingers down, in the order they went down; the host moves them.
		static readonly List<Touch> s_touches = new List<Touch>();
		static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
		static bool s_mouseUp;

		public static Touch[] touches { get { return s_touches.ToArray(); } }

		public static int touchCount { get { return s_touches.Count; } }

		public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }

		// The mouse stands for the first finger.
		public static bool GetMouseButton(int button) { return button == 0 && s_touches.Count > 0; }

		public static bool GetMouseButtonUp(int button) { return button == 0 && s_mouseUp; }

		// Host: puts a finger down, or moves it while down.
		public static void SetTouch(int fingerId, Vector2 position)
		{
			int i = s_touches.FindIndex(t => t.fingerId == fingerId);
			if (i < 0) s_touches.Add(new Touch { fingerId = fingerId, position = position });
			else s_touches[i] = new Touch { fingerId = fingerId, position = position };
		}

		// Host: lifts a finger.
		public static void ReleaseTouch(int fingerId)
		{
			int before = s_touches.Count;
			s_touches.RemoveAll(t => t.fingerId == fingerId);
			if (s_touches.Count < before && s_touches.Count == 0) s_mouseUp = true;
		}

		// Host: the key reads as pressed during the next frame only.
		public static void PressKey(KeyCode key) { s_keysDown.Add(key); }

		// Engine: after each frame, key downs and mouse-up end.
		public static void EndFrame()
		{
			s_keysDown.Clear();
			s_mouseUp = false;
		}

		// Host: lifts every finger and forgets pressed keys.
		public static void Clear()
		{
			s_touches.Clear();
			s_keysDown.Clear();
			s_mouseUp = false;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_values = new Dictionary<string, object>();
		static string s_filePath;

		// The file the values live in (JSON); null keeps them in memory only. Setting it loads the file.
		public static string filePath
		{
			get { return s_filePath; }
			set { s_filePath = value; Reload(); }
		}

		// Reads the file (or empties memory when there is no file).
		static void Reload()
		{
			s_values = new Dictionary<string, object>();
			if (s_filePath == null || !File.Exists(s_filePath)) return;
			using var doc = JsonDocument.Parse(File.ReadAllText(s_filePath));
			foreach (var p in doc.RootElement.EnumerateObject())
			{
				if (p.Value.ValueKind == JsonValueKind.Number) s_values[p.Name] = p.Value.GetInt32();
				else s_values[p.Name] = p.Value.GetString();
			}
		}

		public static void Save()
		{
			if (s_filePath == null) return;
			string dir = Path.GetDirectoryName(Path.GetFullPath(s_filePath));
			Directory.CreateDirectory(dir);
			File.WriteAllText(s_filePath, JsonSerializer.Serialize(s_values, new JsonSerializerOptions { WriteIndented = true }));
		}

		public static int GetInt(string key) { return s_values.TryGetValue(key, out var v) && v is int i ? i : 0; }
		public static void SetInt(string key, int value) { s_values[key] = value; Save(); }

		public static string GetString(string key) { return s_values.TryGetValue(key, out var v) && v is string s ? s : ""; }
		public static void SetString(string key, string value) { s_values[key] = value ?? ""; Save(); }

		public static bool HasKey(string key) { return s_values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (s_values.Remove(key)) Save(); }
		public static void DeleteAll() { s_values.Clear(); Save(); }

		// Host: every key and value, sorted by key, for a listing.
		public static IEnumerable<KeyValuePair<string, object>> All() { return s_values.OrderBy(p => p.Key, StringComparer.Ordinal).ToList(); }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}
