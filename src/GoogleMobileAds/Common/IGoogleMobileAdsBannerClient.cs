using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Internal; Load, Show, Hide and Destroy act on the view made by CreateBannerView.
    /// </summary>
    interface IGoogleMobileAdsBannerClient
    {
        // Create a native bannerView.
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        // Loads an ad.
        void LoadAd(AdRequest request);

        // Shows the bannerView on the screen.
        void ShowBannerView();

        // Hides the bannerView from the screen.
        void HideBannerView();

        // Destroy the banner ad.
        void DestroyBannerView();
    }
}
