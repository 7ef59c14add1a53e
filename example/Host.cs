using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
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
	/// For each public Action_ method of the scene's UserActions_*, the buttons that a tap reaches
	/// it through, set by the scene's builder.
	/// </summary>
	public static readonly Dictionary<string, List<GameObject>> buttons = new Dictionary<string, List<GameObject>>();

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
			} else if (words.Length == 1 && buttons.ContainsKey(words[0])) {
				_Tap(words[0]);
			} else if (!_SetControl(words)) {
				return false;
			}
		} catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) {
			return false;
		}
		Engine.Step(FRAME);
		return true;
	}

	/// <summary>
	/// Taps the first of the method's buttons that a finger reaches, or says why none is reached.
	/// A toggle that is a method's button turns on as it is tapped.
	/// </summary>
	private static void _Tap(string method) {
		var button = buttons[method].Find(b => _Refusal(b) == null);
		if (button == null) {
			var shown = buttons[method].Find(b => b.activeInHierarchy);
			Console.WriteLine(shown != null ? _Refusal(shown) : method + ": no button on screen");
			return;
		}
		var toggle = button.GetComponent<Toggle>();
		if (toggle != null) _Switch(toggle, true);
		try {
			actions.GetType().GetMethod(method, Type.EmptyTypes).Invoke(actions, null);
		} catch (TargetInvocationException e) {
			// As the engine does, a handler's exception is logged and the game goes on.
			Console.Error.WriteLine(e.InnerException);
		}
	}

	/// <summary>
	/// Why a tap does not reach the control: it is not on screen, it is disabled, or a button on it
	/// takes the tap; null when it is reached.
	/// </summary>
	private static string _Refusal(GameObject control) {
		if (!control.activeInHierarchy) return control.name + " is not on screen";
		var button = control.GetComponent<Button>();
		if (button != null && !button.interactable) return control.name + " is disabled";
		var cover = Engine.Objects.FirstOrDefault(o => o.transform.parent == control.transform && o.activeInHierarchy && o.GetComponent<Button>() != null);
		return cover == null ? null : cover.name + " takes the tap";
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
	/// Sets a toggle, a toggle of an array or the slider of the UserActions_* field named by the
	/// first word, when a tap reaches it.
	/// </summary>
	private static bool _SetControl(string[] words) {
		var field = actions.GetType().GetField(words[0], BindingFlags.Public | BindingFlags.Instance);
		var control = field == null ? null : field.GetValue(actions);
		var value = words[words.Length - 1];
		if (control is Toggle[] && words.Length == 3) {
			control = ((Toggle[])control)[int.Parse(words[1], CultureInfo.InvariantCulture)];
		} else if (words.Length != 2) {
			return false;
		}
		if (!(control is Slider) && !(control is Toggle && (value == "on" || value == "off"))) return false;
		var gameObject = ((Component)control).gameObject;
		var refusal = _Refusal(gameObject);
		var method = buttons.FirstOrDefault(b => b.Value.Contains(gameObject)).Key;
		if (refusal != null) {
			Console.WriteLine(refusal);
		} else if (control is Slider) {
			((Slider)control).value = _Number(value);
		} else if (value == "on" && method != null) {
			_Tap(method);
		} else {
			_Switch((Toggle)control, value == "on");
		}
		return true;
	}

	/// <summary>
	/// Sets the toggle; one turned on turns the others of its UserActions_* array off.
	/// </summary>
	private static void _Switch(Toggle chosen, bool on) {
		foreach (var field in actions.GetType().GetFields()) {
			if (on && field.GetValue(actions) is Toggle[] group && group.Contains(chosen)) {
				foreach (var toggle in group) toggle.isOn = false;
			}
		}
		chosen.isOn = on;
	}

	private static float _Number(string word) {
		return float.Parse(word, NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	private static string _Format(float value) {
		return value.ToString("0.##", CultureInfo.InvariantCulture);
	}
}
