// Stand-in of the Unity engine's scene loading: the current scene's objects are destroyed and the
// named scene is built by the builder that the host registered for it.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class AsyncOperation {

		public bool allowSceneActivation = true;
		public float progress { get; internal set; }
	}
}

namespace UnityEngine.SceneManagement {

	public struct Scene {

		public string name { get; internal set; }
	}

	public static class SceneManager {

		private static readonly Dictionary<string, Action> _builders = new Dictionary<string, Action>();
		private static string _active;
		private static string _loading;
		private static AsyncOperation _operation;

		/// <summary>
		/// The host registers the code that builds a scene's objects.
		/// </summary>
		public static void Register(string name, Action build) {
			_builders[name] = build;
		}

		public static Scene GetActiveScene() {
			return new Scene { name = _active };
		}

		public static void LoadScene(string name) {
			_operation = null;
			_active = name;
			Engine.LoadScene(_builders[name]);
		}

		/// <summary>
		/// Loads over the next frames: progress grows by 0.3 a frame up to 0.9, and the scene is
		/// activated, at progress 1, in a later frame once allowSceneActivation is set.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(string name) {
			if (!_builders.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered");
			_loading = name;
			_operation = new AsyncOperation();
			return _operation;
		}

		internal static void Advance() {
			var operation = _operation;
			if (operation == null) return;
			if (operation.progress < 0.9f) {
				operation.progress = Math.Min(0.9f, operation.progress + 0.3f);
			} else if (operation.allowSceneActivation) {
				LoadScene(_loading);
				operation.progress = 1;
			}
		}
	}
}
