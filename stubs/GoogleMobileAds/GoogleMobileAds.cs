// Stand-in for the Google Mobile Ads plugin, not Google's code. There is no ad network here:
// a loaded interstitial is blank, and showing it prints "interstitial shown" and uses it up.
using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api {
	public class AdSize {
	}

	public class AdRequest {
	}

	public class InterstitialAd {
		private IGoogleMobileAdsInterstitialClient client = new StandInInterstitialClient();

		public InterstitialAd (string adUnitId) {
			client.CreateInterstitialAd(adUnitId);
		}

		public void LoadAd (AdRequest request) {
			client.LoadAd(request);
		}

		public bool IsLoaded () {
			return client.IsLoaded();
		}

		public void Show () {
			client.ShowInterstitial();
		}
	}
}

namespace GoogleMobileAds.Common {
	internal class StandInInterstitialClient : IGoogleMobileAdsInterstitialClient {
		private string adUnitId;
		private bool loaded;

		public void CreateInterstitialAd (string adUnitId) {
			this.adUnitId = adUnitId;
		}

		public void LoadAd (GoogleMobileAds.Api.AdRequest request) {
			loaded = adUnitId != null && request != null;
		}

		public bool IsLoaded () {
			return loaded;
		}

		public void ShowInterstitial () {
			if (loaded) {
				Console.WriteLine("interstitial shown");
				loaded = false;
			}
		}

		public void DestroyInterstitial () {
			loaded = false;
		}
	}
}
