using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The player's side: typed commands become taps, keys, tilt and waiting, and the screen is
/// printed as text.
/// </summary>
public static class Host {

	public const float FRAME = 0.02f;
	public const string USAGE = "commands: Action_<name> | <toggle field> [index] on|off | <slider field> <value> | press|release UpArrow|DownArrow|Escape | tilt <x> | wait <seconds>";

	/// <summary>
	/// The scene's UserActions_*, set by the scene's builder.
	/// </summary>
	public static MonoBehaviour actions;

	/// <summary>
	/// Carries out one command and runs a frame; false for input it does not know.
	/// </summary>
	public static bool Run(string line) {
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			if (words.Length == 2 && words[0] == "wait") {
				_Wait(_Number(words[1]));
				return true;
			}
			if (words.Length == 2 && (words[0] == "press" || words[0] == "release")) {
				Input.SetKey(Enum.Parse<KeyCode>(words[1]), words[0] == "press");
			} else if (words.Length == 2 && words[0] == "tilt") {
				Input.acceleration = new Vector3(_Number(words[1]), 0, 0);
			} else if (words.Length == 1 && words[0].StartsWith("Action_") && actions.GetType().GetMethod(words[0], Type.EmptyTypes) != null) {
				try {
					actions.GetType().GetMethod(words[0], Type.EmptyTypes).Invoke(actions, null);
				} catch (TargetInvocationException e) {
					// As the engine does, a handler's exception is logged and the game goes on.
					Console.Error.WriteLine(e.InnerException);
				}
			} else if (!_SetControl(words)) {
				return false;
			}
		} catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) {
			return false;
		}
		Engine.Step(FRAME);
		return true;
	}

	private static void _Wait(float seconds) {
		for (int i = 0; i < Math.Round(seconds / FRAME); i++) Engine.Step(FRAME);
	}

	/// <summary>
	/// The active panels and images, texts, toggles, slider, buttons, cars and playing sounds,
	/// indented under their parents.
	/// </summary>
	public static string Screen() {
		var lines = new List<string> { "[" + SceneManager.GetActiveScene().name + "]" };
		var moto = GameObject.FindWithTag("Motocycle");
		foreach (var gameObject in Engine.Objects) {
			if (!gameObject.activeInHierarchy) continue;
			var parts = new List<string>();
			var text = gameObject.GetComponent<Text>();
			var scale = _Format(gameObject.transform.localScale.x);
			if (text != null) parts.Add("\"" + text.text + "\"" + (scale != "1" ? " x" + scale : ""));
			var image = gameObject.GetComponent<Image>();
			if (image != null && image.fillAmount < 1) parts.Add("fill " + _Format(image.fillAmount));
			if (image != null && image.color.a < 1) parts.Add("alpha " + _Format(image.color.a));
			if (image != null && gameObject.transform.localRotation.eulerAngles.z != 0) parts.Add("at " + _Format(gameObject.transform.localRotation.eulerAngles.z) + "°");
			var toggle = gameObject.GetComponent<Toggle>();
			if (toggle != null) parts.Add(toggle.isOn ? "[x]" : "[ ]");
			var slider = gameObject.GetComponent<Slider>();
			if (slider != null) parts.Add(_Format(slider.value));
			var button = gameObject.GetComponent<Button>();
			if (button != null && !button.interactable) parts.Add("disabled");
			var audio = gameObject.GetComponent<AudioSource>();
			if (audio != null && audio.isPlaying) parts.Add("playing, volume " + _Format(audio.volume));
			if (gameObject.tag == "Prevent Transport" && moto != null) parts.Add("ahead " + _Format(gameObject.transform.position.x - moto.transform.position.x) + ", lane " + _Format(gameObject.transform.position.z));
			if (parts.Count == 0 && image == null && button == null && !Scenes.shown.Contains(gameObject.name)) continue;
			var indent = "";
			for (var parent = gameObject.transform.parent; parent != null; parent = parent.parent) indent += "  ";
			lines.Add(indent + gameObject.name + (parts.Count > 0 ? ": " + string.Join(", ", parts) : ""));
		}
		return string.Join(Environment.NewLine, lines);
	}

	/// <summary>
	/// Sets a toggle, a toggle of an array (turning the others of the group off) or the slider of
	/// the UserActions_* field named by the first word.
	/// </summary>
	private static bool _SetControl(string[] words) {
		var field = actions.GetType().GetField(words[0], BindingFlags.Public | BindingFlags.Instance);
		var control = field == null ? null : field.GetValue(actions);
		if (control is Toggle && words.Length == 2 && (words[1] == "on" || words[1] == "off")) {
			((Toggle)control).isOn = words[1] == "on";
		} else if (control is Toggle[] && words.Length == 3 && (words[2] == "on" || words[2] == "off")) {
			var group = (Toggle[])control;
			var chosen = group[int.Parse(words[1], CultureInfo.InvariantCulture)];
			if (words[2] == "on") {
				foreach (var toggle in group) toggle.isOn = false;
			}
			chosen.isOn = words[2] == "on";
		} else if (control is Slider && words.Length == 2) {
			((Slider)control).value = _Number(words[1]);
		} else {
			return false;
		}
		return true;
	}

	private static float _Number(string word) {
		return float.Parse(word, NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	private static string _Format(float value) {
		return value.ToString("0.##", CultureInfo.InvariantCulture);
	}
}
