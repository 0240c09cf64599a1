namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The available positions for a banner ad.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// The banner appears at the top of the screen.
        /// </summary>
        Top = 0,

        /// <summary>
        /// The banner appears at the bottom of the screen.
        /// </summary>
        Bottom = 1,
    }
}
