namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Internal to its assembly; one Fire method per ad lifecycle event.
    /// </summary>
    interface IAdListener
    {
        /// Called when an ad is received.
        void FireAdLoaded();

        /// Called when an ad request failed.
        void FireAdFailedToLoad(string message);

        /// Called when an ad opens an overlay that covers the screen.
        void FireAdOpened();

        /// Called when an ad is about to close.
        void FireAdClosing();

        /// Called when an ad action is finished and the user is about to return
        /// to the app.
        void FireAdClosed();

        /// Called when an ad leaves the application.
        void FireAdLeftApplication();
    }
}
