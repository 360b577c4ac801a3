// Stand-in for Firebase.Analytics.FirebaseAnalytics (not the real SDK): each logged event is printed as "[analytics] NAME [parameter=value]".
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name)
        {
            Host.Print("[analytics] " + name);
        }

        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
            Host.Print("[analytics] " + name + " " + parameterName + "=" + parameterValue);
        }
    }
}
