// Stand-in of Unity's ads helper script: initialises the ads stand-in.
using UnityEngine.Advertisements;

public static class UnityAdsHelper {

	public static void Initialize() {
		Advertisement.Initialize("stand-in");
	}
}
