// Stand-in for the Google Mobile Ads service (GoogleMobileAds.Api): a load answers at once, and
// Show logs that the interstitial was shown.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded;

        public event EventHandler<EventArgs> AdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            // Raises AdLoaded synchronously inside LoadAd; the real SDK loads over the network and
            // raises it later.
            loaded = true;
            if (AdLoaded != null)
            {
                AdLoaded(this, EventArgs.Empty);
            }
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            Debug.Log("Interstitial " + adUnitId + " shown");
        }
    }
}
