using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Internal; IsLoaded reports load state, so check it before ShowInterstitial.
    /// </summary>
    interface IGoogleMobileAdsInterstitialClient
    {
        // Creates an interstitial ad.
        void CreateInterstitialAd(string adUnitId);

        // Loads an interstitial ad.
        void LoadAd(AdRequest request);

        // Checks if interstitial ad is loaded.
        bool IsLoaded();

        // Shows the interstitialAd on the screen.
        void ShowInterstitial();

        // destroy the interstitial.
        void DestroyInterstitial();
    }
}
