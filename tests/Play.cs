using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Starts the example's own scenes with PlayerPrefs in memory and drives them with its commands.
/// </summary>
public static class Play
{
    /// <summary>A fresh start: the game's statics as on a new launch, scene 0 loaded and awake.</summary>
    public static void Menu()
    {
        GameManager._level = 0;
        GameManager.isClick_ShadowBall = false;
        GameManager.isMoveMain = false;
        SpawnBalls.isClick = true;
        SpawnBalls.countFail = 0;
        HintTime.end = false;
        EventAnimation.isEventWin = false;
        GoogleMobileAds.Api.MobileAds.noFill = false;
        Store.StoreService.answerPaid = false;
        Scenes.Start(true);
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Commands.Run(command);
        }
    }

    /// <summary>The active object named name, or whose path ends with "/" + name, as `click` finds it.</summary>
    public static GameObject Find(string name)
    {
        return Commands.Find(name);
    }

    public static string Text(string name)
    {
        return Find(name).GetComponent<UnityEngine.UI.Text>().text;
    }

    public static int Coins => PlayerPrefs.GetInt("sumCoin");

    public static void NoErrors()
    {
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("[error]"));
    }
}
