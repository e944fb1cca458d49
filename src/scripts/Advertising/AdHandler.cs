/*
 * Wraps Unity Ads: the constructor initializes the service with appId, CanShowAd checks that ads
 * are initialized, supported and ready, and both Show methods play a placement and report through
 * the callback whether it played through.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdHandler {
	string appId = "YOUR_GAME_ID";

	public AdHandler() {
		Advertisement.Initialize(appId, true);
	}

	public bool CanShowAd() {
		return Advertisement.isInitialized && Advertisement.isSupported && Advertisement.IsReady();
	}

	public void ShowForcedAd(Action<bool> callback) {
		ShowOptions options = new ShowOptions();
		options.resultCallback = (ShowResult result) => { HandleShowResult(result, callback); };
		Advertisement.Show("video", options);
	}

	public void ShowRewardedAd(Action<bool> callback) {
		ShowOptions options = new ShowOptions();
		options.resultCallback = (ShowResult result) => { HandleShowResult(result, callback); };
		Advertisement.Show("rewardedVideo", options);
	}

	/// <summary>
	/// Only Finished gives true; Failed, Skipped and any other result give false, so a caller
	/// cannot tell a skip from a failure.
	/// </summary>
	private void HandleShowResult(ShowResult result, Action<bool> callback) {
		switch (result) {
			case ShowResult.Finished:
				callback.Invoke(true);
				break;

			case ShowResult.Failed:
				callback.Invoke(false);
				break;

			default:
				callback.Invoke(false);
				break;
		}
	}
}
