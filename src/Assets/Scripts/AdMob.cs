/*
 * Loads one interstitial ad for the given unit id; ShowInterstitial does nothing until
 * RequestInterstitial has run and the ad reports loaded.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdMob : MonoBehaviour {

	public string interstitialId = "ca-app-pub-SampleStudio/interstitial";
	private InterstitialAd interstitial;

	//loads an interstitial to show later
	public void RequestInterstitial(){

		interstitial = new InterstitialAd(interstitialId);
		interstitial.LoadAd(new AdRequest());
	}

	public void ShowInterstitial(){

		if(interstitial != null && interstitial.IsLoaded()){

			interstitial.Show();
		}
	}
}
