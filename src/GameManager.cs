/*
 * Runs one level scene. Awake loads the map from the Resources prefab named after the static
 * _level and sets up first-run PlayerPrefs, and Start scales the popups and applies the selected
 * ball's item grants. Each item is counted in PlayerPrefs as a "sum…" count plus a "skillBall…"
 * count set by SetSkillBalls, and every item button checks that total before acting, otherwise
 * opening the shop. Level changes go through static fields, which keep their values when the scene
 * reloads, then reload a scene after a short delay. Win and Lose open their dialogs, and coin
 * rewards are added to the "sumCoin" pref; the four-times reward goes through a queue drained in
 * Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using Firebase.Messaging;
using Firebase.Analytics;
using Facebook.Unity;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    /// <summary>
    /// Static, so it keeps its value across SceneManager.LoadScene; GenerateMap reads it when the
    /// reloaded scene wakes, and NextLevel and BtnSkipLevel_Click raise it only up to maxLevel.
    /// </summary>
    public static int _level;

    public GameObject dialogWin;
    public GameObject win1;
    public GameObject win2;

    public GameObject dialogLose;

    public GameObject Map;
    public GameObject buttonPause_Setting;
    public GameObject CameraBlur;
    public GameObject btnSpawnBalls;

    public GameObject Eff_Explosion;
    public GameObject Eff_FullDots;

    public bool isPause;
    /// <summary>
    /// NextLevel and BtnSkipLevel_Click stop raising _level here, so the highest prefab GenerateMap
    /// can load is "Level 87".
    /// </summary>
    public const int maxLevel = 87;

    int bonusCoin;

    public GameObject shop;
    public GameObject countDown;
    public GameObject countDownMa;
    public GameObject ratePopup;
    public GameObject Display_Sound;
    public GameObject popup_Setting;
    public GameObject popup_MoreCoin;
    public GameObject popup_win;
    public GameObject popup_lose;
    public GameObject popup_loseTutorial;

    /// <summary>
    /// Set when a shadow item is used. It is cleared by the hint and skip-ball buttons and by the
    /// next-level and restart coroutines, so BtnShadowBall_Click can't start a second shadow until
    /// one of those runs.
    /// </summary>
    public static bool isClick_ShadowBall;
    public static bool isMoveMain;

    public GameObject EffCoinWin;
    public GameObject EffShadowDie;

    float height;
    float width;
    float ratio;

    public Text txtBonus;
    public Text txtWatchVideo;

    public List<Sprite> lstSpriteBall = new List<Sprite>();
    public List<GameObject> lstEffectBalls = new List<GameObject>();
    public List<Sprite> lstIMG_Dots = new List<Sprite>();

    public Material _default;
    public Material _glow;
    public Material _spriteDefault;

    public List<GameObject> lstGroupItems = new List<GameObject>();

    public List<Button> lstrButton_SE_RE = new List<Button>();

    Properties_Ball proBall;

    /// <summary>
    /// Actions queued here run inside Update, so the reward code in btnMultiplyCoin touches
    /// GameObjects and PlayerPrefs from the frame loop whatever thread the video callback runs on.
    /// </summary>
    public System.Collections.Concurrent.ConcurrentQueue<Action> ExecuteOnMainThread = new System.Collections.Concurrent.ConcurrentQueue<Action>();

    /// <summary>
    /// Set when the shop or another popup opens, and cleared by Resume, DisPopup and the menu-load
    /// coroutine.
    /// </summary>
    public bool isShowPopup;

    public GameObject EffStartFirstBall;

    public GameObject bgUseItem;

    void Awake()
    {
        instance = this;

        isPause = false;

        // The map must exist before Start runs, so it is built here rather than in Start.
        GenerateMap();
        // The missions are set only when all three keys are missing, so a player who already has
        // any mission keeps their values.
        if (!PlayerPrefs.HasKey("mission1") && !PlayerPrefs.HasKey("mission2") && !PlayerPrefs.HasKey("mission3"))
        {
            PlayerPrefs.SetInt("mission1", 1);
            PlayerPrefs.SetInt("mission2", 2);
            PlayerPrefs.SetInt("mission3", 3);
        }

        // On level 4 a player who has never seen the shadow tutorial and owns no shadow items gets
        // one, so the tutorial has an item to use; the level 8 block does the same for skip ball.
        if (_level == 4 && !PlayerPrefs.HasKey("TutorialShadow") && (PlayerPrefs.GetInt("sumShadow") + PlayerPrefs.GetInt("skillBallShadow")) <= 0)
        {
            PlayerPrefs.SetInt("sumShadow", 1);
        }
        if (_level == 8 && !PlayerPrefs.HasKey("TutorialSkip") && (PlayerPrefs.GetInt("sumSkipBall") + PlayerPrefs.GetInt("skillBallSkip")) <= 0)
        {
            PlayerPrefs.SetInt("sumSkipBall", 1);
        }
    }

    void Start()
    {
        GlobalAds.mInstance.ShowAds();
        Bridge.instance.ShowBannerAds();
        // ratio is the height to width ratio, for example 1920 / 1080 = 1.78. Screens below 1.34 (near
        // 4:3, such as 2048 / 1536 = 1.33) shrink the popups to 0.8 so they fit.
        height = Screen.height; width = Screen.width; ratio = height / width;
        if (ratio < 1.34f)
        {
            // Only x is stretched, so this element widens without growing taller, unlike the
            // popups below.
            Display_Sound.transform.localScale = new Vector3(1.35f, 1f, 1f);
            popup_Setting.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            popup_MoreCoin.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            popup_win.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            popup_lose.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            popup_loseTutorial.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
        }

        SetSkillBalls();
        ShowRate();

        // After five or more failures the player is pointed at an item.
        if(SpawnBalls.countFail >= 5)
        {
            GuideUseItems();
        }
    }

    /// <summary>
    /// With no items owned, picks one of the four groups to suggest through GuideUseItems_1.
    /// Otherwise it collects the owned groups in a fixed order (indices 0 to 3 of lstGroupItems,
    /// matching the "sumSkipLV", skip-ball, shadow and "sumHint" keys) and highlights one through
    /// GuideUseItems_2. lstGroupItems needs at least four entries.
    /// </summary>
    void GuideUseItems()
    {
        if (PlayerPrefs.GetInt("sumSkipLV") <= 0 && PlayerPrefs.GetInt("sumSkipBall") + PlayerPrefs.GetInt("skillBallSkip") <= 0
            && PlayerPrefs.GetInt("sumShadow") + PlayerPrefs.GetInt("skillBallShadow") <= 0 && PlayerPrefs.GetInt("sumHint") <= 0)
        {
            // The values 0 to 3 are lstGroupItems indices, and the frequencies 2, 10, 10 and 12
            // are passed to FrequencyArray with them.
            FrequencyArray<int>.Element[] numbers = new FrequencyArray<int>.Element[]
            {
                new FrequencyArray<int>.Element {Value = 0, Frequency = 2},
                new FrequencyArray<int>.Element {Value = 1, Frequency = 10},
                new FrequencyArray<int>.Element {Value = 2, Frequency = 10},
                new FrequencyArray<int>.Element {Value = 3, Frequency = 12}
            };

            FrequencyArray<int> frequencyArray = new FrequencyArray<int>(numbers);
            int index = frequencyArray.GetRandomValue();

            lstGroupItems[index].GetComponent<ItemsInGame>().GuideUseItems_1(true, false, 0);
        }
        else
        {
            // The else branch runs only when at least one of the four totals is above zero, so the
            // list below ends up with one to four entries, and each count has its own branch.
            lstRandomItem.Clear();
            if (PlayerPrefs.GetInt("sumSkipLV") > 0)
            {
                lstRandomItem.Add(lstGroupItems[0]);
            }
            if (PlayerPrefs.GetInt("sumSkipBall") + PlayerPrefs.GetInt("skillBallSkip") > 0)
            {
                lstRandomItem.Add(lstGroupItems[1]);
            }
            if (PlayerPrefs.GetInt("sumShadow") + PlayerPrefs.GetInt("skillBallShadow") > 0)
            {
                lstRandomItem.Add(lstGroupItems[2]);
            }
            if (PlayerPrefs.GetInt("sumHint") > 0)
            {
                lstRandomItem.Add(lstGroupItems[3]);
            }

            if (lstRandomItem.Count == 1)
            {
                lstRandomItem[0].GetComponent<ItemsInGame>().GuideUseItems_2(true);
            }
            else if (lstRandomItem.Count == 2)
            {
                // Every entry has frequency 1 and the values match the list positions, so the
                // returned index always falls inside lstRandomItem.
                FrequencyArray<int>.Element[] list = new FrequencyArray<int>.Element[]
                {
                    new FrequencyArray<int>.Element {Value = 0, Frequency = 1},
                    new FrequencyArray<int>.Element {Value = 1, Frequency = 1}
                };

                FrequencyArray<int> frequencyArray = new FrequencyArray<int>(list);
                int index = frequencyArray.GetRandomValue();

                lstRandomItem[index].GetComponent<ItemsInGame>().GuideUseItems_2(true);
            }
            else if (lstRandomItem.Count == 3)
            {
                FrequencyArray<int>.Element[] list = new FrequencyArray<int>.Element[]
                {
                    new FrequencyArray<int>.Element {Value = 0, Frequency = 1},
                    new FrequencyArray<int>.Element {Value = 1, Frequency = 1},
                    new FrequencyArray<int>.Element {Value = 2, Frequency = 1}
                };

                FrequencyArray<int> frequencyArray = new FrequencyArray<int>(list);
                int index = frequencyArray.GetRandomValue();

                lstRandomItem[index].GetComponent<ItemsInGame>().GuideUseItems_2(true);
            }
            else if (lstRandomItem.Count == 4)
            {
                FrequencyArray<int>.Element[] list = new FrequencyArray<int>.Element[]
                {
                    new FrequencyArray<int>.Element {Value = 0, Frequency = 1},
                    new FrequencyArray<int>.Element {Value = 1, Frequency = 1},
                    new FrequencyArray<int>.Element {Value = 2, Frequency = 1},
                    new FrequencyArray<int>.Element {Value = 3, Frequency = 1}
                };

                FrequencyArray<int> frequencyArray = new FrequencyArray<int>(list);
                int index = frequencyArray.GetRandomValue();

                lstRandomItem[index].GetComponent<ItemsInGame>().GuideUseItems_2(true);
            }
        }
    }

    void ShowRate()
    {
        if (!PlayerPrefs.HasKey("Rated"))
        {
            // The rate popup opens on levels 5, 10 and 15 until a "Rated" key exists.
            if (_level == 5 || _level == 10 || _level == 15)
            {
                ratePopup.SetActive(true);
            }
        }
    }

    void ShowInterstitial()
    {
        try
        {
            // Uses the stored "CurrentLevel" string, not _level; for example "lv7" becomes 7 and
            // shows an ad, while "lv6" does not. A string that won't parse returns with no ad.
            string _levelstr = PlayerPrefs.GetString("CurrentLevel", "lv1")
                .Replace("lv", "");

            int _levelint = 0;
            if (!int.TryParse(_levelstr, out _levelint))
                return;

            if (_levelint > 6)
                Bridge.instance.ShowInterstitial();
        }
        catch (Exception)
        {

        }
    }

    /// <summary>
    /// Maps the "IDBall" pref (0 to 6) to a ball type. IDs 1 and 4 grant shadow, 2 and 5 hint, 3
    /// and 6 skip ball, with a grant of 1 for IDs 1 to 3 and 2 for IDs 4 to 6. The grant is written
    /// with SetInt, so it replaces the old one rather than adding to it. For example, IDBall 4 with
    /// "sumShadow" 3 shows "5". Any other ID leaves proBall as it was.
    /// </summary>
    public void SetSkillBalls()
    {
        if (PlayerPrefs.GetInt("IDBall") == 0)
        {
            proBall = Properties_Ball.Normal;
        }
        else if (PlayerPrefs.GetInt("IDBall") == 1)
        {
            proBall = Properties_Ball.Fire;
            PlayerPrefs.SetInt("skillBallShadow", 1);
            if (ShowInfoItem.instance.txtShadow.text != null)
            {
                ShowInfoItem.instance.txtShadow.text = (PlayerPrefs.GetInt("sumShadow") + PlayerPrefs.GetInt("skillBallShadow")).ToString();
            }
        }
        else if (PlayerPrefs.GetInt("IDBall") == 2)
        {
            proBall = Properties_Ball.Ice;
            PlayerPrefs.SetInt("skillBallHint", 1);
            if (ShowInfoItem.instance.txtHint.text != null)
            {
                ShowInfoItem.instance.txtHint.text = (PlayerPrefs.GetInt("sumHint") + PlayerPrefs.GetInt("skillBallHint")).ToString();
            }
        }
        else if (PlayerPrefs.GetInt("IDBall") == 3)
        {
            proBall = Properties_Ball.Thunder;
            PlayerPrefs.SetInt("skillBallSkip", 1);
            if (ShowInfoItem.instance.txtSkipBall.text != null)
            {
                ShowInfoItem.instance.txtSkipBall.text = (PlayerPrefs.GetInt("sumSkipBall") + PlayerPrefs.GetInt("skillBallSkip")).ToString();
            }
        }
        else if (PlayerPrefs.GetInt("IDBall") == 4)
        {
            proBall = Properties_Ball.Dark;
            PlayerPrefs.SetInt("skillBallShadow", 2);
            if (ShowInfoItem.instance.txtShadow.text != null)
            {
                ShowInfoItem.instance.txtShadow.text = (PlayerPrefs.GetInt("sumShadow") + PlayerPrefs.GetInt("skillBallShadow")).ToString();
            }
        }
        else if (PlayerPrefs.GetInt("IDBall") == 5)
        {
            proBall = Properties_Ball.Light;
            PlayerPrefs.SetInt("skillBallHint", 2);
            if (ShowInfoItem.instance.txtHint.text != null)
            {
                ShowInfoItem.instance.txtHint.text = (PlayerPrefs.GetInt("sumHint") + PlayerPrefs.GetInt("skillBallHint")).ToString();
            }
        }
        else if (PlayerPrefs.GetInt("IDBall") == 6)
        {
            proBall = Properties_Ball.Plant;
            PlayerPrefs.SetInt("skillBallSkip", 2);
            if (ShowInfoItem.instance.txtSkipBall.text != null)
            {
                ShowInfoItem.instance.txtSkipBall.text = (PlayerPrefs.GetInt("sumSkipBall") + PlayerPrefs.GetInt("skillBallSkip")).ToString();
            }
        }
    }

    void Update()
    {
        // Drains every queued action each frame.
        while (ExecuteOnMainThread.TryDequeue(out Action action))
        {
            action();
        }
        // Hides the countdown in any frame where SpawnBalls reports death.
        if (SpawnBalls.isDead)
        {
            countDownMa.SetActive(false);
        }
    }

    void GenerateMap()
    {
        // The prefab name is "Level " plus the number, for example "Level 12" for _level 12,
        // loaded from a Resources folder.
        GameObject map = Instantiate(Resources.Load("Level " + _level)) as GameObject;
        map.transform.parent = Map.transform;
    }
    public void SpawnBall()
    {
        // A ball is spawned only while SpawnBalls.isClick is true, and a visible hint is hidden in
        // any case.
        if (SpawnBalls.isClick == true)
        {
            SpawnBalls.instance.Spawn();
        }
        if (SpawnBalls.instance.hint.activeInHierarchy == true)
        {
            SpawnBalls.instance.InActive_Hint();
        }
    }
    public void loadMainMenu()
    {
        ShowInterstitial();
        // WaitForSeconds uses scaled time, so this and the other delayed loads finish only while
        // Time.timeScale is above zero.
        StartCoroutine(LoadMenu());
        PlayerPrefs.SetInt("Tutorial", 2);
        SoundsManager.instance.Sounds("Button");
        isMoveMain = true;
    }
    IEnumerator LoadMenu()
    {
        yield return new WaitForSeconds(0.75f);
        // LoadScene takes effect on the next frame, so the flags set after it are already in place
        // when the new scene starts.
        SceneManager.LoadScene(0);
        SpawnBalls.isClick = true;
        isShowPopup = false;
    }
    public void NextLevel()
    {
        ShowInterstitial();
        // At maxLevel the number stays the same and the same level reloads.
        if (_level < maxLevel)
            _level++;
        StartCoroutine(WaitNextLevel());
        SpawnBalls.isClick = true;
        PlayerPrefs.SetInt("Tutorial", 2);
    }
    IEnumerator WaitNextLevel()
    {
        yield return new WaitForSeconds(0.75f);
        // Reloading the active scene runs Awake again, which builds the map for the new _level.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        isClick_ShadowBall = false;
    }

    public void Restart()
    {
        ShowInterstitial();
        PlayerPrefs.SetInt("Tutorial", 2);
        SoundsManager.instance.Sounds("Button");
        StartCoroutine(WaitRestart());

        Bridge.instance.LevelLoaded(_level);
    }
    IEnumerator WaitRestart()
    {
        yield return new WaitForSeconds(0.8f);
        // Restart loads build index 1, while the menu uses index 0 and NextLevel reloads whichever
        // scene is active.
        SceneManager.LoadScene(1);
        isClick_ShadowBall = false;
        SpawnBalls.isClick = true;
    }
    public void Resume()
    {
        isPause = false;
        SoundsManager.instance.Sounds("Button");
        Time.timeScale = 1;
        isShowPopup = false;
    }
    public void Win(bool check)
    {
        buttonPause_Setting.SetActive(false);
        SetGroupButton();
        dialogWin.SetActive(check);
        // Levels that were already played show win1 instead of win2.
        DaTaLevel daTaLevel = JsonUtility.FromJson<DaTaLevel>(PlayerPrefs.GetString("lv" + _level));
        if (PlayerPrefs.HasKey("lv" + _level) && daTaLevel.played)
        {
            win2.SetActive(false);
            win1.SetActive(true);
        }
        // The bonus is drawn once per win and kept in bonusCoin, so the label, the x4 label and
        // both take buttons all use the same value; for example 110 shows 110 and 440.
        bonusCoin = CalculateCoin();
        txtBonus.text = bonusCoin.ToString();
        txtWatchVideo.text = (bonusCoin * 4).ToString();
        SoundsManager.instance.Sounds("Win");
    }
    public void Lose(bool check)
    {
        buttonPause_Setting.SetActive(false);
        SetGroupButton();
        dialogLose.SetActive(check);
    }

    void SetGroupButton()
    {
        // Plays the "out" animation on every item group before a result dialog opens.
        lstGroupItems.ForEach(s => {
            s.GetComponent<SpineAnim>().Anim_Click("out");
        });
    }

    //hiệu ứng quả cầu vô hình biến mất
    public void Eff_ShadowBallDie(Vector3 pos)
    {
        EffShadowDie.GetComponent<ParticleSystem>().Play();
        EffShadowDie.transform.position = pos;
        StartCoroutine(SetDefault_EffShadow());
    }
    IEnumerator SetDefault_EffShadow()
    {
        yield return new WaitForSeconds(0.3f);
    }


    public void Eff_Lose(Vector3 point)
    {
        Eff_Explosion.SetActive(true);
        Eff_Explosion.transform.position = point;
        Eff_Explosion.GetComponent<ParticleSystem>().Play();
    }
    public void Setting()
    {
        SoundsManager.instance.Sounds("Button");
        isPause = true;
        StartCoroutine(SoundPause());
    }
    IEnumerator SoundPause()
    {
        yield return new WaitForSeconds(0.3f);
        SoundsManager.instance.Sounds("Pause");
    }
    public void Shop()
    {
        SoundsManager.instance.Sounds("Button");
        isPause = true;
    }
    public void Back()
    {
        isPause = false;
        Time.timeScale = 1;
    }
    List<GameObject> lstRandomItem = new List<GameObject>();
    public void BtnHint_Click()
    {
        SoundsManager.instance.Sounds("Button");
        // The hint total includes the ball grant. A hint starts only when none is showing, so
        // tapping again while one shows uses nothing.
        if (PlayerPrefs.GetInt("sumHint") + PlayerPrefs.GetInt("skillBallHint") > 0)
        {
            if (!SpawnBalls.instance.hint.activeInHierarchy)
            {
                PlayerPrefs.SetInt("Replay", 1);
                StartCoroutine(Hint());
                Bridge.instance.HintUsed(_level);
            }
            isClick_ShadowBall = false;
        }
        else
        {
            Bridge.instance.HideBannerAds();
            shop.SetActive(true);
            isShowPopup = true;
        }
        ResetItemGroup();
    }
    IEnumerator Hint()
    {
        // After a 0.02 second wait, the hint count is used through UseHint only if the hint object
        // is still inactive after Hint_Click.
        yield return new WaitForSeconds(0.02f);
        SpawnBalls.instance.Hint_Click();
        if(!SpawnBalls.instance.hint.activeInHierarchy)
        {
            ShowInfoItem.instance.UseHint();
        }
    }
    public void BtnShadowBall_Click()
    {
        SoundsManager.instance.Sounds("Button");
        if (PlayerPrefs.GetInt("sumShadow") + PlayerPrefs.GetInt("skillBallShadow") > 0)
        {
            // The tutorial call runs on every tap that has a shadow item; the use itself is
            // guarded by isClick_ShadowBall.
            TutorialManager.instance.TutorialShadow();
            if (isClick_ShadowBall == false)
            {
                isClick_ShadowBall = true;
                SpawnBalls.instance.ShadowBall();
                ShowInfoItem.instance.UseShadown();
                Bridge.instance.ShadowBallUsed(_level);
            }
        }
        else
        {
            Bridge.instance.HideBannerAds();
            shop.SetActive(true);
            isShowPopup = true;

        }
        ResetItemGroup();
    }
    public void BtnSkipBall_Click()
    {
        SoundsManager.instance.Sounds("Button");
        if (PlayerPrefs.GetInt("sumSkipBall") + PlayerPrefs.GetInt("skillBallSkip") > 0)
        {
            TutorialManager.instance.TutorialSkip();
            // A skip needs more than one ball in lstBall; with one or none, nothing is used.
            if (SpawnBalls.instance.lstBall.Count > 1)
            {
                SpawnBalls.instance.SkipBall();
                ShowInfoItem.instance.UseSkipBall();
                Bridge.instance.SkipBallUsed(_level);
                isClick_ShadowBall = false;
            }
        }
        else
        {
            Bridge.instance.HideBannerAds();
            shop.SetActive(true);
            isShowPopup = true;
        }
        ResetItemGroup();
    }
    public void BtnSkipLevel_Click()
    {
        SoundsManager.instance.Sounds("Button");
        if (PlayerPrefs.GetInt("sumSkipLV") > 0)
        {
            // At maxLevel nothing is used and no reload happens, but the item group is still reset
            // below.
            if (_level < maxLevel)
            {
                _level++;
                ShowInfoItem.instance.UseSkipLV();
                // The record for the new level is written only when none exists, so a level
                // already saved keeps its stored flags.
                if (!PlayerPrefs.HasKey("lv" + _level))
                {
                    SaveLevel("lv" + _level, true, false, false);
                }
                // "CurrentLevel" is updated before the reload so ShowInterstitial and later code
                // read the new number.
                PlayerPrefs.SetString("CurrentLevel", "lv" + _level);
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
                Bridge.instance.SkipLevelUsed(_level);
            }

        }
        else
        {
            shop.SetActive(true);
            Bridge.instance.HideBannerAds();
            isShowPopup = true;
        }
        // Every item button ends here, whether the item was used, refused or the shop opened.
        ResetItemGroup();
    }
    /// <summary>
    /// Turns off both guide highlights on all groups, hides the item backdrop and brings back the
    /// spawn button.
    /// </summary>
    void ResetItemGroup()
    {
        lstGroupItems.ForEach(s => {
            s.GetComponent<ItemsInGame>().GuideUseItems_1(false, true, 1);
        });
        lstGroupItems.ForEach(s => {
            s.GetComponent<ItemsInGame>().GuideUseItems_2(false);
        });
        bgUseItem.SetActive(false);
        btnSpawnBalls.SetActive(true);
    }

    public void btnTakeCoin()
    {
        SoundsManager.instance.Sounds("Button");
        PlayerPrefs.SetInt("sumCoin", PlayerPrefs.GetInt("sumCoin") + bonusCoin);
    }
    public void btnMultiplyCoin()
    {
        UnityEngine.Events.UnityEvent unityEvent = new UnityEngine.Events.UnityEvent();
        // The reward doesn't run here. When the event is invoked, the listener only queues the
        // reward, and Update later adds bonusCoin × 4 to "sumCoin".
        unityEvent.AddListener(delegate
        {
            ExecuteOnMainThread.Enqueue(delegate
            {
                EffCoinWin.SetActive(true);
                SoundsManager.instance.SoundCoins();
                int value = bonusCoin * 4;
                PlayerPrefs.SetInt("sumCoin", PlayerPrefs.GetInt("sumCoin") + value);
                Bridge.instance.FreeGoldWinX4_Rewarded();
            });
        });
        Bridge.instance.ShowUnskipableVideo(unityEvent);
    }
    /// <summary>
    /// Stores a DaTaLevel as JSON under lvName, for example "lv5"; Win reads the same key back with
    /// JsonUtility.FromJson.
    /// </summary>
    public static void SaveLevel(string lvName, bool islock, bool passLevel, bool playd)
    {
        DaTaLevel daTaLevel = new DaTaLevel
        {
            isLock = islock,
            passLevel = passLevel,
            played = playd
        };

        string jsonStr = JsonUtility.ToJson(daTaLevel);
        PlayerPrefs.SetString(lvName, jsonStr);
    }
    int CalculateCoin()
    {
        int result = 0;
        // Random.Range with int arguments leaves out the upper bound, so ran is 0, 1 or 2, giving
        // 100, 110 or 120.
        int ran = UnityEngine.Random.Range(0, 3);
        if (ran == 0)
        {
            result = 100;
        }
        else if (ran == 1)
        {
            result = 110;
        }
        else
        {
            result = 120;
        }
        return result;
    }
    public void TimeScale()
    {
        Time.timeScale = 1;
    }
    public void CallBridgeHideBanner()
    {
        Bridge.instance.HideBannerAds();
    }
    public void CallBridgeShowBanner()
    {
        Bridge.instance.ShowBannerAds();
    }
    public void ShowPopup()
    {
        isShowPopup = true;
    }
    public void DisPopup()
    {
        isShowPopup = false;
    }
}
[Serializable]
public class DaTaLevel
{
    /// <summary>
    /// These three public bools make up the whole saved record for each level, written by SaveLevel
    /// and read by Win.
    /// </summary>
    public bool isLock;
    public bool passLevel;
    public bool played;
}
