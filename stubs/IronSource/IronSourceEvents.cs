// Stand-in for the ironSource SDK's IronSourceEvents (not the real SDK): the static rewarded video events that ShowAds listens to.
using System;
using UnityEngine;

public static class IronSourceEvents
{
    static IronSourceEvents()
    {
        // A fresh start of the host is a fresh start of the app: no listeners.
        Host.ResetEvent += () =>
        {
            onRewardedVideoAdOpenedEvent = null;
            onRewardedVideoAdClosedEvent = null;
            onRewardedVideoAvailabilityChangedEvent = null;
            onRewardedVideoAdStartedEvent = null;
            onRewardedVideoAdEndedEvent = null;
            onRewardedVideoAdRewardedEvent = null;
            onRewardedVideoAdShowFailedEvent = null;
        };
    }

    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    internal static void RaiseRewardedVideo(IronSourcePlacement placement)
    {
        if (onRewardedVideoAdOpenedEvent != null)
            onRewardedVideoAdOpenedEvent();
        if (onRewardedVideoAdRewardedEvent != null)
            onRewardedVideoAdRewardedEvent(placement);
        if (onRewardedVideoAdClosedEvent != null)
            onRewardedVideoAdClosedEvent();
    }
}
