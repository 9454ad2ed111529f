// Unity engine stand-in: Unity Ads (UnityEngine.Advertisements), ready once initialized; a shown ad plays one frame and reports Finished.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement {
		internal static bool initialized;	// UnityHost.Reset clears it

		public static void Initialize(string gameId) { initialized = true; }
		public static bool IsReady(string placementId) { return initialized; }

		public static void Show(string placementId, ShowOptions options) {
			var go = new GameObject("UnityAdsPlayer");
			Object.DontDestroyOnLoad(go);
			var ad = go.AddComponent<AdPlayer>();
			ad.result = initialized ? ShowResult.Finished : ShowResult.Failed;
			ad.callback = options != null ? options.resultCallback : null;
		}
	}

	// the ad "plays" until the next frame, then answers as the SDK does, after Show has returned
	internal sealed class AdPlayer : MonoBehaviour {
		internal ShowResult result;
		internal Action<ShowResult> callback;

		void Update() {
			Object.Destroy(gameObject);
			if (callback != null) callback(result);
		}
	}
}
