// Stand-in of the Unity ads service: no network and no ads. Before Initialize no video is ready
// and Show reports Failed; after it, a shown video is watched to the end at once.
using System;

namespace UnityEngine.Advertisements {

	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {

		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {

		private static bool _initialized;

		public static void Initialize(string gameId) {
			_initialized = true;
		}

		public static bool IsReady(string placementId) {
			return _initialized;
		}

		public static void Show(string placementId, ShowOptions showOptions) {
			if (showOptions.resultCallback != null) showOptions.resultCallback(IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed);
		}
	}
}
