// Stand-in for the Unity player's services: Time (the frame clock), Input (fed by the host), Screen, Application,
// PlayerPrefs (kept in memory, read from and written to a file under persistentDataPath), Debug, IMGUI (GUI and
// GUILayout draw as text lines; a button is true when the host clicked its label) and SceneManager.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		internal static float s_time;
		internal static int s_frameCount;
		static readonly Stopwatch s_clock = Stopwatch.StartNew();
		public static float deltaTime { get; internal set; } = 1f / 30f;
		public static float time { get { return s_time; } }
		public static int frameCount { get { return s_frameCount; } }
		public static float realtimeSinceStartup { get { return (float)s_clock.Elapsed.TotalSeconds; } }
	}

	public enum KeyCode { Escape = 27, End = 279 }

	public class Gyroscope
	{
		public bool enabled { get; set; }
		public Vector3 gravity { get; internal set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
		static bool s_mouseHeld, s_mouseDown;
		static readonly Gyroscope s_gyro = new Gyroscope();

		public static Gyroscope gyro { get { return s_gyro; } }
		public static Vector3 mousePosition { get; private set; }
		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		/// <summary>
		/// Only button 0 is tracked, so any other button reads false here, while Unity reports the
		/// right and middle buttons too.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_mouseDown; }

		/// <summary>Host: the key is pressed for the next frame.</summary>
		public static void PressKey(KeyCode key) { s_down.Add(key); }
		/// <summary>Host: the pointer for the next frame (held or released at that screen point).</summary>
		public static void SetPointer(Vector3 position, bool held)
		{
			s_mouseDown = held && !s_mouseHeld;
			s_mouseHeld = held;
			mousePosition = position;
		}

		internal static void EndFrame() { s_down.Clear(); s_mouseDown = false; }
		internal static void Clear() { EndFrame(); s_mouseHeld = false; mousePosition = Vector3.zero; s_gyro.gravity = Vector3.zero; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1136;
		public static int height { get; set; } = 640;
		public static bool fullScreen { get; set; }
	}

	public static class Application
	{
		/// <summary>
		/// Always true here, whereas Unity returns false when code runs in the editor outside Play
		/// mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static string persistentDataPath
		{
			get
			{
				if (Engine.PersistentDataPath == null)
				{
					string env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
					Engine.PersistentDataPath = string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "PersistentData") : env;
				}
				Directory.CreateDirectory(Engine.PersistentDataPath);
				return Engine.PersistentDataPath;
			}
		}
		public static void Quit() { PlayerPrefs.Save(); Engine.QuitRequested = true; }
		/// <summary>
		/// No image file is written here, unlike Unity, which saves a screenshot under filename;
		/// only a log line records the call.
		/// </summary>
		public static void CaptureScreenshot(string filename) { Engine.Log("CaptureScreenshot " + filename + " (nothing is drawn)"); }
	}

	public sealed class PlayerPrefsException : Exception
	{
		public PlayerPrefsException(string error) : base(error) { }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (s_values == null)
					s_values = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
						: new Dictionary<string, string>();
				return s_values;
			}
		}
		internal static void Unload() { s_values = null; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static void SetString(string key, string value) { Values[key] = "s:" + value; }
		public static void SetFloat(string key, float value) { Values[key] = "f:" + value.ToString("R", CultureInfo.InvariantCulture); }
		public static string GetString(string key) { return Values.TryGetValue(key, out string v) && v.StartsWith("s:") ? v.Substring(2) : ""; }
		public static float GetFloat(string key, float defaultValue)
		{
			return Values.TryGetValue(key, out string v) && v.StartsWith("f:") ? float.Parse(v.Substring(2), CultureInfo.InvariantCulture) : defaultValue;
		}
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log(message?.ToString()); }
		public static void LogError(object message) { Engine.Log("ERROR: " + message); }
	}

	//------------------------------------------------------ IMGUI as text
	public sealed class GUIStyle
	{
		public float fixedWidth { get; set; }
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { if (other != null) fixedWidth = other.fixedWidth; }
	}

	public sealed class GUISkin : ScriptableObject
	{
		public GUIStyle verticalScrollbar { get; set; } = new GUIStyle();
		public GUIStyle verticalScrollbarThumb { get; set; } = new GUIStyle();
	}

	public sealed class GUILayoutOption { }

	public static class GUI
	{
		static readonly List<string> s_lines = new List<string>();
		static List<string> s_shown = new List<string>();
		static string s_click;
		public static GUISkin skin { get; set; } = new GUISkin { name = "GameSkin" };

		/// <summary>Host: the IMGUI lines the last frame drew.</summary>
		public static List<string> Lines { get { return s_shown; } }
		/// <summary>Host: the button with this label is clicked in the next OnGUI.</summary>
		public static void Click(string label) { s_click = label; }

		internal static void Clear() { s_lines.Clear(); s_shown = new List<string>(); s_click = null; }
		internal static void BeginFrame() { s_lines.Clear(); }
		internal static void EndFrame() { s_shown = new List<string>(s_lines); s_click = null; }
		internal static void Draw(string line) { s_lines.Add(line); }
		internal static bool DrawButton(string label)
		{
			s_lines.Add("[" + label + "]");
			if (s_click != label) return false;
			s_click = null;
			return true;
		}

		public static void Box(Rect position, string text) { if (!string.IsNullOrEmpty(text)) Draw(text); }
		public static void Label(Rect position, string text) { Draw(text); }
		public static bool Button(Rect position, string text) { return DrawButton(text); }
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		/// <summary>
		/// The position comes back unchanged, so nothing ever scrolls here, whereas Unity returns
		/// the position moved by the user's scrolling.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Draw(text); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.DrawButton(text); }
		/// <summary>
		/// The option carries no height and the layout ignores it, while Unity's option fixes the
		/// element's height.
		/// </summary>
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
	}
}
