namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Appending members keeps existing numeric values; reordering changes them.
    /// </summary>
    public enum Gender
    {
        /// Default value. Gender is not known.
        Unknown,

        /// Gender is male.
        Male,

        /// Gender is female.
        Female,
    }
}
