// Stand-in for Google Mobile Ads' GoogleMobileAds.Common namespace (not the real SDK): one plain type so that its `using` compiles.
namespace GoogleMobileAds.Common
{
    public static class MobileAdsEventExecutor
    {
    }
}
