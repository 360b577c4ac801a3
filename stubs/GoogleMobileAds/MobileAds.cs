// Stand-in for Google Mobile Ads' GoogleMobileAds.Api.MobileAds (not the real SDK; no ads are fetched): setup calls, and the tests' no-fill switch.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>Only tests set this: true makes every AdMob load fail as with no fill.</summary>
        public static bool noFill;

        public static void Initialize(string appId)
        {
        }

        public static void SetiOSAppPauseOnBackground(bool pause)
        {
        }

        // An ad's load: it answers loaded, or failed when there is no fill; true when loaded.
        internal static bool Load(object ad, EventHandler<EventArgs> onLoaded, EventHandler<AdFailedToLoadEventArgs> onFailed)
        {
            if (noFill)
            {
                onFailed?.Invoke(ad, new AdFailedToLoadEventArgs { Message = "No fill" });
                return false;
            }
            onLoaded?.Invoke(ad, EventArgs.Empty);
            return true;
        }
    }
}
