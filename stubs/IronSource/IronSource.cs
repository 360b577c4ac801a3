// Stand-in for the ironSource SDK's IronSource and IronSource.Agent (not the real SDK): an interstitial is ready once loaded; a rewarded video is always available.
using UnityEngine;

public class IronSource
{
    static IronSource agent = new IronSource();

    static IronSource()
    {
        // A fresh start of the host is a fresh start of the app: nothing loaded.
        Host.ResetEvent += () => agent = new IronSource();
    }

    public static IronSource Agent
    {
        get { return agent; }
    }

    public static string unityVersion()
    {
        return "stand-in";
    }

    bool interstitialReady;

    IronSource()
    {
    }

    public void init(string appKey, params string[] adUnits)
    {
    }

    public void setConsent(bool consent)
    {
    }

    public string getAdvertiserId()
    {
        return "";
    }

    public void validateIntegration()
    {
    }

    public void onApplicationPause(bool isPaused)
    {
    }

    public void loadInterstitial()
    {
        interstitialReady = true;
    }

    public bool isInterstitialReady()
    {
        return interstitialReady;
    }

    public void showInterstitial()
    {
        if (!interstitialReady)
            return;
        interstitialReady = false;
        Host.Print("[ads] ironSource interstitial shown");
    }

    /// <summary>Plays the "video" at once: opened, rewarded, closed.</summary>
    public void showRewardedVideo()
    {
        Host.Print("[ads] ironSource rewarded video shown");
        IronSourceEvents.RaiseRewardedVideo(new IronSourcePlacement());
    }
}
