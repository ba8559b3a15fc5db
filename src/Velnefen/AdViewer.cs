/*
 * Loads a Google Mobile Ads interstitial for AdID when the component starts, but only if the saved
 * data lists no purchased items. The ad is shown as soon as it finishes loading, and a failed load
 * is ignored.
 */
using Assets.Logic.Data;
using GoogleMobileAds.Api;
using System;
using System.Linq;
using UnityEngine;

namespace Assets.Logic.Velnefen
{
    public class AdViewer : MonoBehaviour
    {
        public string AdID;
        private InterstitialAd interstitial;

        public void Start()
        {
            if (!DataManager.Instance.CurrentData.PurchasedItems.Any())
            {
                interstitial = new InterstitialAd(AdID);
                AdRequest request = new AdRequest.Builder().Build();
                interstitial.AdLoaded += interstitial_AdLoaded;
                interstitial.AdFailedToLoad += interstitial_AdFailedToLoad;
                interstitial.LoadAd(request);
            }
        }

        void interstitial_AdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
        {
        }

        void interstitial_AdLoaded(object sender, EventArgs e)
        {
            // The IsLoaded check guards Show, so the ad is shown only when the interstitial
            // reports itself loaded.
            if (interstitial.IsLoaded())
            {
                interstitial.Show();
            }
        }
    }
}
