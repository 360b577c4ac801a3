// Stand-in for Google Mobile Ads' GoogleMobileAds.Api.MobileAds (not the real SDK; no ads are fetched): setup calls, and the tests' no-fill switch.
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
    }
}
