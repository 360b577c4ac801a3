// Stand-in for Unity's Time, Input, KeyCode, Screen, Application, Debug and Resources (not the real engine): values the host sets.
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, unscaledD;
        static float scale = 1;

        public static float time => (float)timeD;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get { return scale; } set { scale = Math.Max(0, value); } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * scale;
            timeD += deltaTime;
            unscaledD += dt;
        }

        internal static void Reset()
        {
            timeD = unscaledD = 0;
            scale = 1;
            deltaTime = unscaledDeltaTime = 0;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }

    public enum KeyCode
    {
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    // What the host set for this frame (Host.mouseDown, Host.mousePosition, Host.keyDown).
    public static class Input
    {
        public static bool GetMouseButtonDown(int button) => button == 0 && Host.mouseDown;
        public static bool GetKeyDown(KeyCode key) => Host.keyDown == key;
        public static Vector3 mousePosition => Host.mousePosition;
    }

    public static class Screen
    {
        public static int width => Host.screenWidth;
        public static int height => Host.screenHeight;
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        // The game is an Android build; a test may set another platform (Host.Reset gives back Android).
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static void OpenURL(string url) => Host.Print("[url] " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Print("[log] " + Text(message));
        public static void LogWarning(object message) => Host.Print("[warning] " + Text(message));
        static string Text(object message) => message == null ? "Null" : message.ToString();
    }

    public static class Resources
    {
        // The object the host registered under path (made on first load, then the same one), or null.
        public static Object Load(string path) => Host.LoadResource(path);
    }
}
