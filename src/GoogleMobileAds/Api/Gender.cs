namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Describes the available user gender values that may be specified in an AdRequest.
    /// </summary>
    public enum Gender
    {
        // The values of this enum must match those in /source/GADGender.h

        /// <summary>
        /// Unknown user gender.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Male user gender.
        /// </summary>
        Male = 1,

        /// <summary>
        /// Female user gender.
        /// </summary>
        Female = 2,
    }
}
