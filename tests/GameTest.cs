using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The scripts share static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from erased prefs and CommonData's initial values, and loads scenes with the
/// example's builders as the program does.
/// </summary>
public abstract class GameTest {

	private static readonly Dictionary<FieldInfo, object> _initial = typeof(CommonData).GetFields(BindingFlags.Public | BindingFlags.Static).ToDictionary(f => f, f => f.GetValue(null));

	protected GameTest() {
		PlayerPrefs.DeleteAll();
		foreach (var field in _initial) field.Key.SetValue(null, field.Value);
		Time.timeScale = 1;
		Input.acceleration = new Vector3(0, 0, 0);
		foreach (var key in Enum.GetValues<KeyCode>()) Input.SetKey(key, false);
		Scenes.Register();
	}

	protected static void Load(string scene) {
		SceneManager.LoadScene(scene);
		Engine.Step(Host.FRAME);
	}

	/// <summary>
	/// Runs the program's commands, one a line.
	/// </summary>
	protected static string Run(params string[] commands) {
		foreach (var command in commands) Assert.True(Host.Run(command), command);
		return Host.Screen();
	}

	/// <summary>
	/// Each item stands as a whole line of the screen.
	/// </summary>
	protected static void Shown(string screen, params string[] items) {
		var lines = screen.Split(Environment.NewLine).Select(l => l.Trim()).ToList();
		foreach (var item in items) Assert.True(lines.Contains(item), item + " is not in\n" + screen);
	}

	/// <summary>
	/// No line of the screen shows an object of these names.
	/// </summary>
	protected static void Hidden(string screen, params string[] names) {
		var lines = screen.Split(Environment.NewLine).Select(l => l.Trim()).ToList();
		foreach (var name in names) Assert.False(lines.Any(l => l == name || l.StartsWith(name + ":")), name + " is in\n" + screen);
	}
}
