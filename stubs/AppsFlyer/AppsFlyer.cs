// Stand-in for the AppsFlyer SDK's AppsFlyer class (not the real SDK): a tracked event is printed as "[analytics] appsflyer NAME".
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Host.Print("[analytics] appsflyer " + eventName);
    }
}
