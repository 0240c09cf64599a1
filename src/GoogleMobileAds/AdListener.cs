namespace GoogleMobileAds.Common
{
    /// <summary>
    /// An ad listener that is used to forward events triggered by GoogleMobileAds to the API
    /// consumer.
    /// 
    /// This interface is meant to be internal only and should not be used by external clients.
    /// </summary>
    internal interface IAdListener
    {
        /// <summary>
        /// Each Fire method forwards one ad event to the consumer; a failed load also passes its
        /// message.
        /// </summary>
        void FireAdLoaded();

        void FireAdFailedToLoad(string message);

        void FireAdOpened();

        void FireAdClosing();

        void FireAdClosed();

        void FireAdLeftApplication();
    }
}
