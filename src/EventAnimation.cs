using UnityEngine;

/// <summary>
/// On the countdown. Its animation clip calls EventWin, which lets SpawnBalls finish the level.
/// </summary>
public class EventAnimation : MonoBehaviour
{
    public static bool isEventWin;

    public void EventWin()
    {
        isEventWin = true;
    }
}
