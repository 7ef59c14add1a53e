using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows the rewarded video. UserActions_Home reaches it through This.
/// </summary>
public class AdsController : MonoBehaviour {

	public static AdsController This;

	// ------------------------- PUBLIC FUNCTIONS

	public void API_ShowRewardedVideo(Action onFinished) {
		
		if (!Advertisement.IsReady("rewardedVideo")) return;

		var options = new ShowOptions();
		// The reward is given only for a video watched to the end.
		options.resultCallback = result => {
			
			if (result == ShowResult.Finished) onFinished();
		};
		Advertisement.Show("rewardedVideo", options);
	}

	// ------------------------- EVENTS

	private void Awake() {
		
		This = this;
	}
}
