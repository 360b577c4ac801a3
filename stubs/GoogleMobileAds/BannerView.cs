// Stand-in for Google Mobile Ads' BannerView (not the real SDK): LoadAd answers loaded (or failed on MobileAds.noFill); Show/Hide print.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        bool loaded;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = MobileAds.Load(this, OnAdLoaded, OnAdFailedToLoad);
        }

        /// <summary>A banner without a loaded ad has nothing to show.</summary>
        public void Show()
        {
            if (loaded)
                Host.Print("[ads] banner shown");
        }

        public void Hide()
        {
            Host.Print("[ads] banner hidden");
        }
    }
}
