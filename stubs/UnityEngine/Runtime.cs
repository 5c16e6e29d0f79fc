// Stand-in for the Unity engine's runtime services (UnityEngine): Time, Screen, Application, Input
// fed by the host, PlayerPrefs in memory, Resources, Debug and Handheld.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityStub;

namespace UnityEngine
{
	/// <summary>
	/// Input is fed through Press, Release and SetAxis, and EndFrame clears its one-frame sets,
	/// while scene loads, quitting and log output go to the host as requests or printed lines.
	/// </summary>
	public static class Time
	{
		public static float time, deltaTime, timeScale = 1f, fixedDeltaTime = 0.02f;
		public static int frameCount;
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	public static class Application
	{
		public static int loadedLevel = -1;
		public static string loadedLevelName = "";
		public static bool isLoadingLevel;

		public static void LoadLevel(int index) => Host.RequestLoad(index, false);
		public static void LoadLevel(string name) => Host.RequestLoad(Host.SceneIndex(name), false);
		public static AsyncOperation LoadLevelAsync(int index) { Host.RequestLoad(index, true); return new AsyncOperation(); }
		public static AsyncOperation LoadLevelAsync(string name) => LoadLevelAsync(Host.SceneIndex(name));
		public static void OpenURL(string url) => Host.Print("[url] " + url);

		public static void Quit()
		{
			if (Host.quitting) return;
			Host.Print("[quit]");
			Host.quitting = true;
		}
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		UpArrow, DownArrow, RightArrow, LeftArrow
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	// Keys, buttons and mouse buttons ("mouse0") are held by name; Down and Up last one frame.
	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static bool mousePresent = true;
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];

		public static void Press(string name) { if (held.Add(name)) down.Add(name); }
		public static void Release(string name) { if (held.Remove(name)) up.Add(name); }
		public static void SetAxis(string name, float value) => axes[name] = value;

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
			touches = touches.Where(t => t.phase != TouchPhase.Ended).ToArray();
		}

		internal static void Reset()
		{
			EndFrame();
			held.Clear();
			axes.Clear();
			touches = new Touch[0];
			mousePresent = true;
		}

		public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
		public static bool GetKeyUp(KeyCode key) => up.Contains(key.ToString());
		/// <summary>
		/// A button or axis that was never set gives false or 0 here, while Unity throws for names
		/// missing from its input settings.
		/// </summary>
		public static bool GetButtonDown(string name) => down.Contains(name);
		public static bool GetMouseButton(int button) => held.Contains("mouse" + button);
		public static bool GetMouseButtonDown(int button) => down.Contains("mouse" + button);
		public static bool GetMouseButtonUp(int button) => up.Contains("mouse" + button);
		public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void SetString(string key, string value) => values[key] = value;
		public static void DeleteAll() => values.Clear();
	}

	public class TextAsset : Object
	{
		public byte[] bytes;
		public string text => System.Text.Encoding.UTF8.GetString(bytes);
	}

	// What the scene registered under a path, else a file Resources/PATH.* in the working directory.
	public static class Resources
	{
		public static Object Load(string path) => Load(path, typeof(Object));

		public static Object Load(string path, Type type)
		{
			if (Host.resources.TryGetValue(path, out var o)) return type.IsInstanceOfType(o) ? o : null;
			string dir = Path.Combine("Resources", Path.GetDirectoryName(path));
			var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file == null || !type.IsAssignableFrom(typeof(TextAsset))) return null;
			return new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file) };
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Host.Print(message?.ToString() ?? "Null");
		/// <summary>
		/// Printed just like Log, with no error mark, unlike Unity.
		/// </summary>
		public static void LogError(object message) => Log(message);
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class Handheld
	{
		public static void Vibrate() => Host.Print("[vibrate]");
	}
}
