// Stand-in for Google Mobile Ads' InterstitialAd (not the real SDK): LoadAd answers loaded (or failed on MobileAds.noFill); Show prints and uses it up; Destroy drops it.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        bool loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = MobileAds.Load(this, OnAdLoaded, OnAdFailedToLoad);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Host.Print("[ads] interstitial shown");
        }

        public void Destroy()
        {
            loaded = false;
        }
    }
}
