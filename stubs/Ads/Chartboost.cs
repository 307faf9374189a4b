// Stand-in for the Chartboost SDK: a cached ad is ready; showing it reports it watched and closed.
using System;

namespace ChartboostSDK {
	public class CBLocation {
		public static readonly CBLocation Default = new CBLocation();
	}

	public static class Chartboost {
		public static event Func<CBLocation, bool> shouldDisplayInterstitial;
		public static event Action<CBLocation> didDismissInterstitial;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;
		public static event Action<CBLocation> didDismissRewardedVideo;

		static bool interstitial, rewardedVideo;

		/// <summary>
		/// Caching makes the ad available at once here, while the real Chartboost SDK downloads it
		/// and may fail.
		/// </summary>
		public static void cacheInterstitial(CBLocation location) { interstitial = true; }
		public static bool hasInterstitial(CBLocation location) { return interstitial; }
		public static void cacheRewardedVideo(CBLocation location) { rewardedVideo = true; }
		public static bool hasRewardedVideo(CBLocation location) { return rewardedVideo; }

		public static void showInterstitial(CBLocation location) {
			if (shouldDisplayInterstitial != null && !shouldDisplayInterstitial(location)) return;
			interstitial = false;
			AdCallbacks.show("Chartboost", "interstitial", () => AdCallbacks.raise(didDismissInterstitial, location));
		}

		public static void showRewardedVideo(CBLocation location) {
			rewardedVideo = false;
			AdCallbacks.show("Chartboost", "rewardedVideo", () => {
				AdCallbacks.raise(didCompleteRewardedVideo, location, 0);
				AdCallbacks.raise(didDismissRewardedVideo, location);
			});
		}
	}
}
