/*
 * Wraps Unity Ads rewarded video behind a singleton that is created on first use. Start
 * initializes the ads service. A caller registers a reward callback with SetRewardEvent.
 * ShowRewardedAd then plays the video, and HandleShowResult runs the callback once the view
 * finishes.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsHelper : MonoBehaviour {
	public static UnityAdsHelper instance_ = null;
	
	public static UnityAdsHelper Instance {
		get {
			// Reuses a component already in the scene before creating a new GameObject to host
			// one, so repeated access returns the same instance.
			if(instance_ == null) {
				instance_ = FindObjectOfType(typeof(UnityAdsHelper)) as UnityAdsHelper;
				if(instance_ == null) {
					GameObject go = new GameObject("6_Ads");
					instance_ = go.AddComponent(typeof(UnityAdsHelper)) as UnityAdsHelper;
				}
			}
			return instance_;
		}
	}

	/* 유니티애드 게임아이디 */
	const string android_game_id = "YOUR_ANDROID_GAME_ID";
	const string ios_game_id = "YOUR_IOS_GAME_ID";

	/* 영상광고 ID */
	const string rewarded_video_id = "rewardedVideo";

	Delegate_Void dg_RewardEvent = null;

	void Start() {
		Initialize();
	}

	void Initialize() {
		Advertisement.Initialize(android_game_id);
	}

	public void ShowRewardedAd() {
		// When the placement is not ready nothing is shown, so no result arrives and the reward
		// never runs.
		if (Advertisement.IsReady(rewarded_video_id)) {
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show(rewarded_video_id, options);
		}
	}

	public void SetRewardEvent(Delegate_Void _event) {
		dg_RewardEvent = _event;
	}

	void HandleShowResult (ShowResult result) {
		// Only a finished view runs the reward; a skipped or failed view does nothing.
		switch (result) {
		case ShowResult.Finished:
			if(dg_RewardEvent != null) {
				dg_RewardEvent();
			}
			break;
		case ShowResult.Skipped:
			break;
		case ShowResult.Failed:
			break;
		}
	}
}
