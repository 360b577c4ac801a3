using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>The build settings: scene 0 (menu), scene 1 (game) and the prefabs "Level 1" .. "Level 87".</summary>
public static class Scenes
{
    static bool registered;

    public static void Register()
    {
        if (registered) return;
        registered = true;
        Host.RegisterScene(0, MenuScene.Build);
        Host.RegisterScene(1, GameScene.Build);
        for (int n = 1; n <= 87; n++)
        {
            int level = n;
            Host.RegisterResource("Level " + level, () => Levels.Make(level));
        }
    }

    /// <summary>What the program does at start: a fresh engine, scene 0 loaded and awake.</summary>
    public static void Start(bool prefsInMemory)
    {
        Register();
        Host.Reset(prefsInMemory);
        SceneManager.LoadScene(0);
        Host.Frame();
        Host.Frame();
    }
}
