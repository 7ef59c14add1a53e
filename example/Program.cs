using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the game in scene "Home", then reads one command a line and prints the screen after
/// each; ends when the game quits or the input ends.
/// </summary>
public static class Program {

	public static void Main() {
		bool running = true;
		Application.quitting += () => running = false;
		Scenes.Register();
		SceneManager.LoadScene("Home");
		Engine.Step(Host.FRAME);
		Console.WriteLine(Host.Screen());
		string line;
		while (running && (line = Console.ReadLine()) != null) {
			if (line.Trim().Length == 0) continue;
			if (!Host.Run(line)) Console.WriteLine(Host.USAGE);
			else if (running) Console.WriteLine(Host.Screen());
		}
	}
}
