// Stand-in for Unity's Time, Input, KeyCode, Screen, Application, Debug and Resources (not the real engine): values the host sets.
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, unscaledD;
        static float scale = 1;

        public static float time => (float)timeD;
        public static float unscaledTime => (float)unscaledD;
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
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323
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

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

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
        public static void LogError(object message) => Host.Print("[error] " + Text(message));
        public static void LogException(Exception exception) => Host.Error(exception, "Debug.LogException");
        static string Text(object message) => message == null ? "Null" : message.ToString();
    }

    public static class Resources
    {
        // The object the host registered under path (made on first load, then the same one), or null.
        public static Object Load(string path) => Host.LoadResource(path);
    }
}
