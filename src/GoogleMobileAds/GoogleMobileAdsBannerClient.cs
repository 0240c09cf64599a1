using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Defines a client that can be used to send requests to a banner view.
    /// </summary>
    internal interface IGoogleMobileAdsBannerClient
    {
        /// <summary>
        ///  Creates a standalone banner view with a given AdUnitID, size and position.
        /// </summary>
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        /// <summary>
        /// Loads an ad using the request.
        /// </summary>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Shows the banner view on the screen.
        /// </summary>
        void ShowBannerView();


        /// <summary>
        /// Hides the banner view from the screen.
        /// </summary>
        void HideBannerView();

        /// <summary>
        ///  Destroys the banner view.
        /// </summary>
        void DestroyBannerView();
    }
}
