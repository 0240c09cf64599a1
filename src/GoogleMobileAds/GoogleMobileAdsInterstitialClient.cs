using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Defines a client that can be used to send requests to an interstitial view.
    /// </summary>
    internal interface IGoogleMobileAdsInterstitialClient
    {
        /// <summary>
        /// Creates an interstitial with a given ad unit id.
        /// </summary>
        void CreateInterstitialAd(string adUnitId);

        /// <summary>
        /// Loads an ad using a request.
        /// </summary>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Returns whether or not the interstitial has been loaded.
        /// </summary>
        bool IsLoaded();

        /// <summary>
        /// Shows the interstitial on the screen.
        /// </summary>
        void ShowInterstitial();

        /// <summary>
        /// Destroys the interstitial.
        /// </summary>
        void DestroyInterstitial();
    }
}
