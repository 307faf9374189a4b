// Stand-in for AdMob (GoogleMobileAds.Api): a loaded interstitial shows and reports OnAdClosed.
using System;

namespace GoogleMobileAds.Api {
	public class AdRequest {
		public class Builder {
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class InterstitialAd {
		bool loaded;
		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId) { }
		/// <summary>
		/// The ad is ready at once here; real AdMob loads asynchronously.
		/// </summary>
		public void LoadAd(AdRequest request) { loaded = true; }
		public bool IsLoaded() { return loaded; }
		public void Destroy() { loaded = false; }

		public void Show() {
			loaded = false;
			AdCallbacks.show("AdMob", "interstitial", () => AdCallbacks.raise(OnAdClosed, this, EventArgs.Empty));
		}
	}
}
