// Stand-in for Unity Ads (UnityEngine.Advertisements): always ready, as the engine loads it; a shown video ends Finished.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement {
		public static bool IsReady(string placementId) { return true; }

		public static void Show(string placementId, ShowOptions showOptions) {
			AdCallbacks.show("UnityAds", placementId, () => AdCallbacks.raise(showOptions.resultCallback, ShowResult.Finished));
		}
	}
}
