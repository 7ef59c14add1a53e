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

	protected GameTest() {
		PlayerPrefs.DeleteAll();
		typeof(CommonData).TypeInitializer.Invoke(null, null);
		Time.timeScale = 1;
		Input.acceleration = new Vector3(0, 0, 0);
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
}
