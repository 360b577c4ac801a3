// Stand-in for Google Mobile Ads' mediation adapters AppLovin, UnityAds and Vungle (not the real SDK): consent and extras are accepted and do nothing else.
namespace GoogleMobileAds.Api.Mediation
{
    public abstract class MediationExtras
    {
    }
}

namespace GoogleMobileAds.Api.Mediation.AppLovin
{
    public static class AppLovin
    {
        public static void SetHasUserConsent(bool hasUserConsent)
        {
        }

        public static void Initialize()
        {
        }
    }
}

namespace GoogleMobileAds.Api.Mediation.UnityAds
{
    public static class UnityAds
    {
        public static void SetGDPRConsentMetaData(bool consent)
        {
        }
    }
}

namespace GoogleMobileAds.Api.Mediation.Vungle
{
    public enum VungleConsent
    {
        ACCEPTED
    }

    public static class Vungle
    {
        public static void UpdateConsentStatus(VungleConsent consentStatus, string consentMessageVersion)
        {
        }
    }

    public class VungleInterstitialMediationExtras : MediationExtras
    {
        public void SetAllPlacements(string[] placements)
        {
        }
    }

    public class VungleRewardedVideoMediationExtras : MediationExtras
    {
        public void SetAllPlacements(string[] placements)
        {
        }
    }
}
