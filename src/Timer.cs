/*
 * Counts down a 600-second cooldown shown as hh:mm:ss. It keeps counting while the app is away by
 * saving a time stamp and the remaining seconds on pause, focus loss, disable or quit, then
 * subtracting the elapsed time on resume. GameMenu treats timer <= 0 as the gift being ready, and
 * ResetTimer starts a new round.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class Timer : MonoBehaviour
{
    public Text timerText;
    [HideInInspector]
    public float timer = TIME;

    float startTime;
    public const string TIME_PAUSE = "time";

    public const int TIME = 600;
    bool isPaused;

    void Start()
    {
        // Without a saved stamp the countdown starts at the full 600 s; otherwise LoadTime
        // overwrites it.
        if (!PlayerPrefs.HasKey(TIME_PAUSE))
        {
            timer = TIME;
        }
        LoadTime();
    }
    private void Update()
    {
        if (timer >= 0)
        {
            timer -= Time.deltaTime;
            // For example, timer 125.4 shows 00:02:05.
            timerText.text = ((Mathf.Floor(timer / 3600f)) % 60).ToString("00")
                   + ":" + ((Mathf.Floor(timer / (60))) % 60).ToString("00") + ":" + (Mathf.Floor((timer) % 60)).ToString("00");
        }
        else
        {
            // Once below zero, the timer hides itself by scaling to zero; ResetTimer scales it
            // back.
            transform.localScale = new Vector3(0, 0, 0);
            timerText.text = "00:00:00";
        }
    }
    void OnApplicationPause(bool pause)
    {
        isPaused = pause;
        if (pause)
        {
            SaveTime();
        }
        else
        {
            LoadTime();
        }
    }

    void OnApplicationFocus(bool hasFocus)
    {
        isPaused = !hasFocus;
        if (!hasFocus)
        {
            SaveTime();
        }
        else
        {
            LoadTime();
        }
    }
    private void OnApplicationQuit()
    {
        SaveTime();
    }

    private void OnEnable()
    {
        LoadTime();
    }

    private void OnDisable()
    {
        SaveTime();
    }

    void SaveTime()
    {

        DateTime other = DateTime.Now;
        // The stamp is the current time minus the remaining time taken as milliseconds. LoadTime
        // then subtracts all seconds since that stamp from the saved remainder. For example, 300 s
        // left and 100 s away gives a difference of about 100.3, leaving about 199.7.
        other = other.AddMilliseconds(-timer);
        PlayerPrefs.SetString(TIME_PAUSE, other.ToString());
        PlayerPrefs.SetFloat("timer", timer);
        PlayerPrefs.Save();
    }

    void LoadTime()
    {
        if (PlayerPrefs.HasKey(TIME_PAUSE))
        {
            DateTime now = DateTime.Now;
            // Parses the string that SaveTime wrote with ToString, using the current culture both
            // times.
            DateTime other = DateTime.Parse(PlayerPrefs.GetString(TIME_PAUSE));
            double difference = (now - other).TotalSeconds;

            timer = PlayerPrefs.GetFloat("timer") - (float)difference;
        }
    }
    /// <summary>
    /// Restarts the countdown at 600 s and shows the timer again.
    /// </summary>
    public void ResetTimer()
    {
        timer = TIME;
        transform.localScale = Vector3.one;
    }
}
