namespace GoogleMobileAds.Api
{
    /// Indicates the position on the screen where the banner view will be placed.
    public enum AdPosition
    {
        /// Positions the banner at the top of the screen and in the center horizontally.
        Top,

        /// Positions the banner at the bottom of the screen and in the center horizontally.
        Bottom,

        /// Positions the banner in the top left corner of the screen.
        TopLeft,

        /// Positions the banner in the top right corner of the screen.
        TopRight,

        /// Positions the banner in the bottom left corner of the screen.
        BottomLeft,

        /// Positions the banner in the bottom right corner of the screen.
        BottomRight,
    }
}
