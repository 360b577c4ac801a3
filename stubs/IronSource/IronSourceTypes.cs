// Stand-in for the ironSource SDK's IronSourceConfig, IronSourceAdUnits, IronSourcePlacement and IronSourceError (not the real SDK): plain values.
public class IronSourceConfig
{
    public static readonly IronSourceConfig Instance = new IronSourceConfig();

    public void setClientSideCallbacks(bool status)
    {
    }
}

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo";
    public const string INTERSTITIAL = "interstitial";
}

public class IronSourcePlacement
{
}

public class IronSourceError
{
}
