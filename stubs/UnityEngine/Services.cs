// Stand-in of the Unity engine: time, input, log, application, saved preferences and attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {

	public static class Time {

		/// <summary>
		/// The frame's step times timeScale.
		/// </summary>
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Scaled seconds since the start.
		/// </summary>
		public static float time { get; internal set; }
		public static float timeScale = 1;
	}

	public enum KeyCode { None, Escape, UpArrow, DownArrow }

	public static class Input {

		private static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
		private static readonly Dictionary<KeyCode, bool> _changes = new Dictionary<KeyCode, bool>();
		private static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>(), _up = new HashSet<KeyCode>();

		/// <summary>
		/// The phone's tilt; the host sets it.
		/// </summary>
		public static Vector3 acceleration { get; set; }

		/// <summary>
		/// The host presses or releases a key; the next frame sees the change.
		/// </summary>
		public static void SetKey(KeyCode key, bool pressed) {
			_changes[key] = pressed;
		}

		public static bool GetKeyDown(KeyCode key) {
			return _down.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key) {
			return _up.Contains(key);
		}

		internal static void BeginFrame() {
			foreach (var change in _changes) {
				if (change.Value && _held.Add(change.Key)) _down.Add(change.Key);
				if (!change.Value && _held.Remove(change.Key)) _up.Add(change.Key);
			}
			_changes.Clear();
		}

		internal static void EndFrame() {
			_down.Clear();
			_up.Clear();
		}
	}

	public static class Debug {

		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void LogException(Exception exception) {
			Console.Error.WriteLine(exception);
		}
	}

	public static class Application {

		public static event Action quitting;

		public static void Quit() {
			// Only raises quitting and returns, and the process keeps running, whereas Unity's
			// Quit shuts the player down.
			if (quitting != null) quitting();
		}
	}

	public class PlayerPrefsException : Exception {

		public PlayerPrefsException(string error) : base(error) {
		}
	}

	/// <summary>
	/// Int, float and string values by key. Save writes them to a file beside the running program;
	/// they are read back at the next start.
	/// </summary>
	public static class PlayerPrefs {

		private static readonly string _path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		private static readonly Dictionary<string, object> _values = _Read();

		public static void SetInt(string key, int value) { _values[key] = value; }
		public static void SetFloat(string key, float value) { _values[key] = value; }
		public static void SetString(string key, string value) { _values[key] = value; }
		public static int GetInt(string key) { return _values.TryGetValue(key, out var value) && value is int ? (int)value : 0; }
		public static float GetFloat(string key) { return _values.TryGetValue(key, out var value) && value is float ? (float)value : 0; }
		public static string GetString(string key) { return _values.TryGetValue(key, out var value) && value is string ? (string)value : ""; }
		public static bool HasKey(string key) { return _values.ContainsKey(key); }
		public static void DeleteKey(string key) { _values.Remove(key); }
		public static void DeleteAll() { _values.Clear(); }

		public static void Save() {
			var lines = new List<string>();
			foreach (var pair in _values) {
				string type = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
				lines.Add(type + "\t" + Uri.EscapeDataString(pair.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(pair.Value, CultureInfo.InvariantCulture)));
			}
			File.WriteAllLines(_path, lines);
		}

		private static Dictionary<string, object> _Read() {
			var values = new Dictionary<string, object>();
			if (!File.Exists(_path)) return values;
			foreach (var line in File.ReadAllLines(_path)) {
				var parts = line.Split('\t');
				var text = Uri.UnescapeDataString(parts[2]);
				object value = text;
				if (parts[0] == "int") value = int.Parse(text, CultureInfo.InvariantCulture);
				if (parts[0] == "float") value = float.Parse(text, CultureInfo.InvariantCulture);
				values[Uri.UnescapeDataString(parts[1])] = value;
			}
			return values;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute {

		/// <summary>
		/// Ignores min and max; Unity's RangeAttribute keeps them in public min and max fields for
		/// the Inspector.
		/// </summary>
		public RangeAttribute(float min, float max) {
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute {
	}
}
