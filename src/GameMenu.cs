/*
 * Drives the main menu scene. On Start it shows the diamond offer once per app session, adjusts
 * the layout for wider screens, and may jump straight to the level panel. Its buttons open and
 * close the settings, subscription, gift and level panels. Rewarded-video callbacks from Bridge
 * push work into ExecuteOnMainThread, which Update drains each frame. Update then fades the
 * background music toward 0 when a level is chosen, toward 0.3 while a popup is flagged, and back
 * up to 1 otherwise.
 */
using DG.Tweening;
using Firebase;
using Firebase.Analytics;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameMenu : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last GameMenu to wake is the one that LevelManager and the ad callbacks
    /// reach.
    /// </summary>
    public static GameMenu instance;

    public GameObject Panel_Diamond; //Gói diamond
    public GameObject Panel_STsub; // Gói sub
    public GameObject Panel_setting; // setting

    // Bắt đầu
    public GameObject btngameplay;

    // Restore
    public GameObject checkdasub; // hiện nếu có sub
    /// <summary>
    /// These flags live only in memory, and Start resets both to false, so they last only until the
    /// menu scene reloads.
    /// </summary>
    public bool checkSUB; // hỏi xem mua sub chưa
    public bool checkchuasub; // hiện ck Restore

    public GameObject panel_Level;
    public GameObject UI_Gamemenu;
    public GameObject UI_Map;
    public GameObject UI_Ball;
    public GameObject UI_Title;

    //GameObject
    public GameObject EffCoinVideo;
    public GameObject EffCoinGift;
    public GameObject Panel_Gift;
    public GameObject SpinGift1;
    public GameObject SpinGift2;

    //Main
    public GameObject Pre_Main;

    //Preview
    public GameObject DisplaySound;
    public GameObject popup_Mission;
    public GameObject popup_Gift;
    public GameObject panel_Coin;
    public GameObject bonus_day;
    public GameObject bonusChild;

    //Blur
    public GameObject cameraBlur;
    public bool isShowPopup;

    // Sound
    public System.Collections.Concurrent.ConcurrentQueue<Action> ExecuteOnMainThread = new System.Collections.Concurrent.ConcurrentQueue<Action>();
    /// <summary>
    /// Tracked even while music is muted. The AudioSource only receives the value when
    /// SoundsManager.b_musicMute is false.
    /// </summary>
    public float volumeMusic = 1;
    /// <summary>
    /// Set by LevelManager.btnLevel_Click and cleared by Update once the volume reaches 0.
    /// </summary>
    public bool musicDown;
    public GameObject BG_music;
    public GameObject Timer;  // Timer's in bottom
    float height;
    float width;
    float ratio;
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Bridge.instance.HideBannerAds();
        hienthigift();

        checkSUB = false;
        checkchuasub = false;
        Panel_STsub.SetActive(false);
        checkdasub.SetActive(false);

        // Portrait ratio of height over width. For example, a 1536x2048 screen gives 2048/1536 ≈
        // 1.333, which is below 1.34, so the main block is raised 100 units and the popups shrink
        // to 0.8.
        height = Screen.height;
        width = Screen.width;
        ratio = height / width;
        if (ratio < 1.34f)
        {
            Pre_Main.transform.localPosition = new Vector3(0, 100, 0);
            DisplaySound.transform.localScale = new Vector3(1.35f, 1, 1);
            Panel_setting.transform.GetChild(2).localScale = new Vector3(0.8f, 0.8f, 1);
            popup_Mission.transform.localScale = new Vector3(0.8f, 0.8f, 1);
            popup_Gift.transform.localScale = new Vector3(0.8f, 0.8f, 1);
            panel_Coin.transform.localScale = new Vector3(0.8f, 0.8f, 1);
        }
        // This flag asks the menu to open on the level list instead of the title. It is cleared
        // first so the next menu load shows the title again.
        if(GameManager.isMoveMain)
        {
            GameManager.isMoveMain = false;
            UI_Gamemenu.SetActive(false);
            UI_Map.SetActive(false);
            UI_Ball.SetActive(false);
            panel_Level.SetActive(true);
            UI_Title.SetActive(false);
        }
    }
    void Update()
    {

        // Runs queued ad-reward actions before the volume logic, because that logic can return
        // early.
        while (ExecuteOnMainThread.TryDequeue(out Action action))
        {
            action.Invoke();
        }

        // Subtracts 2 per second once a level is picked, so the music is silent when scene 1 loads
        // 0.5 s later. The popup/else branch below is skipped in those frames.
        if (panel_Level.activeInHierarchy && musicDown)
        {
            volumeMusic -= Time.deltaTime * 2;
            if (!SoundsManager.b_musicMute)
            {
                BG_music.GetComponent<AudioSource>().volume = volumeMusic;
            }
            if (volumeMusic <= 0)
            {
                volumeMusic = 0;
                musicDown = false;
            }
            return;
        }
        // A popup fades the music down at 1 per second to a floor of 0.3. With no popup it rises
        // at 1 per second and caps at 1.
        if (isShowPopup)
        {
            volumeMusic -= Time.deltaTime;
            if (!SoundsManager.b_musicMute)
            {
                BG_music.GetComponent<AudioSource>().volume = volumeMusic;
            }

            if (volumeMusic <= 0.3f)
            {
                volumeMusic = 0.3f;
                return;
            }
        }
        else
        {
            volumeMusic += Time.deltaTime;
            if (!SoundsManager.b_musicMute)
            {
                BG_music.GetComponent<AudioSource>().volume = volumeMusic;
            }

            if (volumeMusic >= 1)
            {
                volumeMusic = 1;
            }
        }

    }
    
    /// <summary>
    /// "hienthi1" marks the diamond offer as shown. Deleting it lets hienthigift show the offer
    /// again the next time the menu starts.
    /// </summary>
    private void OnApplicationQuit()
    {
        PlayerPrefs.DeleteKey("hienthi1");
    }

    public void OnApplicationPause(bool pause)
    {
        // Same key removal on pause, but only on Android and iOS, so backgrounding the app also
        // re-arms the offer.
        if (pause)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                PlayerPrefs.DeleteKey("hienthi1");
            }
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                PlayerPrefs.DeleteKey("hienthi1");
            }
        }
    }
    /// <summary>
    /// Shows Panel_Diamond only when the key is absent and sets the key at once. Reloading the menu
    /// scene within the same session therefore doesn't show the offer again.
    /// </summary>
    void hienthigift()
    {
        if (!PlayerPrefs.HasKey("hienthi1"))
        {
            PlayerPrefs.SetInt("hienthi1", 1);
            Panel_Diamond.SetActive(true); //hiển thị gift khi mở game lên
        }
    }

    #region Panel_Diamond

    public void ThoatDiamond()
    {
        Panel_Diamond.SetActive(false);
    }

    public void TryForFree()
    {
        Panel_Diamond.SetActive(false);
        PlayerPrefs.SetInt("lan1", 1);
    }

    // Thoát mua gói trong setting
    public void thoatsettingTryForFree()
    {
        Panel_STsub.SetActive(false);
        Panel_setting.SetActive(false);
    }
    #endregion

    #region Nhấn nút bắt đầu
    // Nhấn vào nút bắt đầu
    public void LoadGamePlay()
    {
        // The first press ever (no "Tutorial" key) goes straight into scene 1 at level 1. Later
        // presses open the level panel inside the menu.
        SoundsManager.instance.Sounds("Button");

        if (!PlayerPrefs.HasKey("Tutorial"))
        {
            PlayerPrefs.SetInt("Tutorial", 1);
            SceneManager.LoadScene(1);
            // SceneManager.LoadScene finishes on a later frame, so setting the level after the
            // call still takes effect before the game scene runs.
            GameManager._level = 1;
        }
        else
        {
            PlayerPrefs.SetInt("Tutorial", 2);
            UI_Gamemenu.SetActive(false);
            panel_Level.SetActive(true);
            bonus_day.SetActive(true);
            // The gift panel appears only when the daily-bonus child isn't showing and the bottom
            // Timer has run out. Either popup also turns on the blur camera.
            if (!bonusChild.activeInHierarchy && Timer.GetComponent<Timer>().timer <= 0)
            {
                Panel_Gift.SetActive(true);
                cameraBlur.SetActive(true);
            }
            if (bonusChild.activeInHierarchy)
            {
                cameraBlur.SetActive(true);
            }

            // Turns the start button back on after goi1lan turned it off.
            btngameplay.GetComponent<Button>().enabled = true;
        }
    }
    // Nhấn được và 1 lần
    public void goi1lan()
    {
        // Counterpart to LoadGamePlay, which re-enables this button.
        btngameplay.GetComponent<Button>().enabled = false;
    }


    #endregion

    #region setting
    public void vao_setting()
    {
        Panel_setting.SetActive(true);
        StartCoroutine(SoundPopup());
    }
    public void btnPreRate()
    {
        StartCoroutine(SoundPopup());
    }
    /// <summary>
    /// Plays the popup sound 0.3 s after the panel is opened.
    /// </summary>
    IEnumerator SoundPopup()
    {
        yield return new WaitForSeconds(0.3f);
        SoundsManager.instance.Sounds("popUp");
    }

    public void thoaSetTing()
    {
        // Leaves child 0 at zero scale when closing, so it stays invisible until something scales
        // it back up.
        Panel_setting.transform.GetChild(0).localScale = new Vector3(0, 0, 0);
        Panel_setting.SetActive(false);
    }


    #endregion


    // Sự kiện check nếu dính sub 
    #region Sub

    // bật sub nếu chưa sub
    public void vaoSTsub()
    {
        // If a subscription is flagged, the checkdasub panel is shown; otherwise the subscription
        // offer is shown.
        if (checkSUB)
        {
            checkdasub.SetActive(true);
        }

        if (!checkSUB)
        {
            Panel_STsub.SetActive(true);
        }
    }

    public void exitSub()
    {
        Panel_STsub.SetActive(false);
    }

    // mua sub 
    public void thoaSTsub()
    {
        // Marks the subscription as bought for this menu session only; nothing is saved to
        // PlayerPrefs.
        checkSUB = true;
        checkchuasub = false;
        Panel_STsub.SetActive(false);
    }

    /// <summary>
    /// Clears the subscription flag and raises checkchuasub instead.
    /// </summary>
    public void btn_yes()
    {
        checkdasub.SetActive(false);
        checkchuasub = true;
        checkSUB = false;

    }

    public void ntn_No()
    {
        checkdasub.SetActive(false);
    }


    #endregion

    public void Notification()
    {
    }

    /// <summary>
    /// Bonus when play ads video
    /// </summary>
    /// <param name="coins"></param>
    public void WatchVideo(int coins)
    {
        // The listener only enqueues work. TakeCoin and the effects run later inside Update.
        UnityEngine.Events.UnityEvent OnSuccess = new UnityEngine.Events.UnityEvent();
        OnSuccess.AddListener(() =>
        {
            ExecuteOnMainThread.Enqueue(() =>
            {
                TakeCoin(coins);
                // An open gift panel means the reward came from the gift popup. In that case it
                // plays the two out animations, closes the panel 0.5 s later through delayGift,
                // and reports the x4 gift reward. Otherwise it shows the video coin effect and
                // reports a video reward.
                if (Panel_Gift.activeInHierarchy)
                {
                    EffCoinGift.SetActive(true);
                    SpinGift1.GetComponent<SpineAnim>().Anim_Click("out");
                    SpinGift2.GetComponent<SpineAnim>().Anim_Click("out");
                    StartCoroutine(delayGift());
                    Bridge.instance.FreeGoldGiftX4_Rewarded();
                }
                else
                {
                    EffCoinVideo.SetActive(true);
                    Bridge.instance.FreeGoldVideo_Rewarded();
                }
            });
        });
        Bridge.instance.ShowUnskipableVideo(OnSuccess);
    }
    public void OffLineBonus(int coins)
    {
        // Same flow as WatchVideo but without any effects. It reports the same x4 gift reward.
        UnityEngine.Events.UnityEvent OnSuccess = new UnityEngine.Events.UnityEvent();
        OnSuccess.AddListener(() =>
        {
            ExecuteOnMainThread.Enqueue(() =>
            {
                TakeCoin(coins);
                Bridge.instance.FreeGoldGiftX4_Rewarded();
            });
        });
        Bridge.instance.ShowUnskipableVideo(OnSuccess);
    }
    IEnumerator delayGift()
    {
        yield return new WaitForSeconds(0.5f);
        Panel_Gift.SetActive(false);
    }
    public void TakeCoin(int coin)
    {
        // A missing "sumCoin" reads as 0, so the first award starts the total from zero.
        PlayerPrefs.SetInt("sumCoin", PlayerPrefs.GetInt("sumCoin") + coin);
        SoundsManager.instance.SoundCoins();
    }
    public void TakeCoinFree(int coin)
    {
        PlayerPrefs.SetInt("sumCoin", PlayerPrefs.GetInt("sumCoin") + coin);
        SoundsManager.instance.SoundCoins();
        // Unlike TakeCoin, this also reports a free gift to Bridge, and no video is involved.
        Bridge.instance.FreeGoldGift();
    }
    public void ShowPopup()
    {
        // Update reads isShowPopup every frame to lower the music toward 0.3. DisPopup lets it
        // rise back to 1.
        isShowPopup = true;
    }
    public void DisPopup()
    {
        isShowPopup = false;
    }

}
