// Stand-in for the Facebook SDK's Facebook.Unity.FB (not the real SDK; no sign-in): Init marks the SDK initialized and calls back.
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        static FB()
        {
            // A fresh start of the host is a fresh start of the app.
            Host.ResetEvent += () => IsInitialized = false;
        }

        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            if (onInitComplete != null)
                onInitComplete();
        }

        public static void ActivateApp()
        {
        }
    }
}
