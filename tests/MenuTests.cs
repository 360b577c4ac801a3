/*
 * Drives the menu scene (build index 0) through Play and Host, covering the entry panels, level
 * list, settings, rating, shop tabs and purchases, rewarded and interstitial ads, daily bonus,
 * gift timer, missions, music and the ad manager that lives across scenes. Time away is simulated
 * by rewinding the saved "time" pref between a pause and a resume, or between a quit and a
 * restart. Relaunch writes every pref to a JSON file and names it in the PLAYERPREFS environment
 * variable for the duration of Scenes.Start. Results are read from scene objects, PlayerPrefs,
 * Spine animation names and tagged host log lines.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static bool On(string name) => Play.Find(name) != null;
    /// <summary>
    /// Counts only lines equal to the text, so a longer line with the same start is not counted.
    /// </summary>
    static int Lines(string line) => Host.Log.Count(l => l == line);
    /// <summary>
    /// Ad lines are kept in log order. M1 shows two "banner hidden" lines at launch, which is why
    /// later checks Skip(2).
    /// </summary>
    static string[] Ads() => Host.Log.Where(l => l.StartsWith("[ads]")).ToArray();
    /// <summary>
    /// Reads the name of the animation playing on track 0 of the object's SkeletonGraphic.
    /// </summary>
    static string Anim(string name) => Play.Find(name).GetComponent<SkeletonGraphic>().AnimationState.GetCurrent(0).Animation.Name;
    static int Scene => SceneManager.GetActiveScene().buildIndex;
    static Timer Gift => Play.Find("Timer").GetComponent<Timer>();
    static AudioSource Music => GameObject.Find("Music").GetComponent<AudioSource>();

    /// <summary>Scene 0 again with the prefs kept (as back from a level).</summary>
    static void Reload()
    {
        // Unlike Play.Menu, this only reloads scene 0 and keeps every pref, so settings and
        // ratings can be checked after a reload.
        SceneManager.LoadScene(0);
        Host.Frame();
        Host.Frame();
    }

    /// <summary>The app quits, the saved moment is set back by the time away, and the app starts again from its saved prefs.</summary>
    static void Relaunch(double away = 0)
    {
        // The quit comes first, so Back rewinds the moment saved at quit.
        Play.Do("quit");
        Back(away);
        string file = Path.Combine(AppContext.BaseDirectory, "relaunch-prefs.json");
        var json = new StringBuilder("{");
        // Floats keep at least one decimal, so they read back as floats ("0.0###": 610.5 stays
        // "610.5", 3 becomes "3.0"). Ints are written bare, and any other value is cast to string
        // and JSON-encoded. Keys are written as they are.
        foreach (var p in PlayerPrefs.Entries)
            json.Append(json.Length > 1 ? "," : "").Append('"').Append(p.Key).Append("\":").Append(p.Value switch
            {
                float f => f.ToString("0.0###", CultureInfo.InvariantCulture),
                int i => i.ToString(CultureInfo.InvariantCulture),
                _ => System.Text.Json.JsonSerializer.Serialize((string)p.Value),
            });
        File.WriteAllText(file, json.Append('}').ToString());
        // The variable is set only around Scenes.Start, so later starts in the same run do not
        // read this file.
        Environment.SetEnvironmentVariable("PLAYERPREFS", file);
        Scenes.Start(false);
        Environment.SetEnvironmentVariable("PLAYERPREFS", null);
    }

    /// <summary>Sets the gift timer's saved moment back by the given seconds.</summary>
    static void Back(double seconds) =>
        PlayerPrefs.SetString("time", DateTime.Parse(PlayerPrefs.GetString("time")).AddSeconds(-seconds).ToString());

    /// <summary>The app goes to the background for that many seconds.</summary>
    static void Away(double seconds)
    {
        // The rewind falls between pause and resume, so the resume sees a gap. For example, in M12
        // Away(588) after 10 s leaves 600 − 10 − 588 = 2 s on the gift timer.
        Play.Do("pause");
        Back(seconds);
        Play.Do("resume");
    }

    [Fact]
    public void M1_Launch()
    {
        Play.Menu();
        Assert.True(On("Panel_Diamond"));
        // At launch the diamond panel is up, and two "banner hidden" lines are the only ad lines.
        Assert.Equal(new[] { "[ads] banner hidden", "[ads] banner hidden" }, Ads());
        Play.Do("click TryForFree");
        Assert.False(On("Panel_Diamond"));
        Assert.Equal(1, PlayerPrefs.GetInt("lan1"));
        Play.Do("click vao_setting", "click vaoSTsub", "click exitSub");
        Assert.False(On("Panel_STsub"));
        // thoaSTsub followed by vaoSTsub leaves checkdasub on with the panel shut. ntn_No,
        // vaoSTsub and btn_yes then take it off again.
        Play.Do("click vaoSTsub", "click thoaSTsub", "click vaoSTsub");
        Assert.True(On("checkdasub"));
        Assert.False(On("Panel_STsub"));
        Play.Do("click ntn_No", "click vaoSTsub", "click btn_yes");
        Assert.False(On("checkdasub"));
        Play.Do("click vaoSTsub", "click thoatsettingTryForFree");
        Assert.False(On("Panel_STsub") || On("Panel_setting"));
        // Back from a level the menu opens straight onto the level panel, with the title, menu and
        // diamond panels off.
        Play.Do("click LoadGamePlay", "wait 1", "click Setting", "click loadMainMenu", "wait 1");
        Assert.Equal(0, Scene);
        Assert.True(On("panel_Level"));
        Assert.False(On("UI_Gamemenu") || On("UI_Title") || On("Panel_Diamond"));
        Play.NoErrors();
    }

    [Fact]
    public void M2_Play()
    {
        Play.Menu();
        // A first play with no tutorial pref starts level 1 in scene 1 and sets Tutorial to 1.
        Play.Do("click ThoatDiamond", "click LoadGamePlay", "wait 0.1");
        Assert.Equal(1, Scene);
        Assert.Equal(1, GameManager._level);
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
        Play.Menu();
        // With Tutorial at 1, the same button stays in scene 0, sets Tutorial to 2 and opens the
        // level panel with the daily bonus. The title plays "out" and the play button stays
        // enabled.
        PlayerPrefs.SetInt("Tutorial", 1);
        Play.Do("click ThoatDiamond", "click LoadGamePlay");
        Assert.Equal(0, Scene);
        Assert.Equal(2, PlayerPrefs.GetInt("Tutorial"));
        Assert.True(On("panel_Level") && On("BonusDay"));
        Assert.False(On("UI_Gamemenu") || On("Panel_Gift") || On("CameraBlur"));
        Assert.Equal("out", Anim("TitleSkeleton"));
        Assert.True(GameMenu.instance.btngameplay.GetComponent<Button>().enabled);
        Play.NoErrors();
    }

    [Fact]
    public void M3_LevelList()
    {
        Play.Menu();
        PlayerPrefs.SetInt("Tutorial", 2);
        GameManager.SaveLevel("lv2", true, true, true);
        GameManager.SaveLevel("lv3", true, false, false);
        PlayerPrefs.SetString("CurrentLevel", "lv3");
        Play.Do("click ThoatDiamond", "click LoadGamePlay", "wait 0.1");
        // lv2 is passed and lv3 is open but not passed, so lv3 shows neither Pass nor Lock and
        // only lv4 is locked. Buttons 1 to 3 are enabled.
        Assert.True(On("lv2/Node/Pass"));
        Assert.False(On("lv3/Node/Pass") || On("lv3/Node/Lock"));
        Assert.True(On("lv4/Node/Lock"));
        Assert.Equal(new[] { true, true, true, false }, new[] { 1, 2, 3, 4 }.Select(n => Play.Find("lv" + n).GetComponent<Button>().enabled));
        Assert.Equal("Level BG Pass", Play.Find("lv3/Node/Skeleton").GetComponent<SkeletonGraphic>().Skeleton.GetAttachment("Level BG"));
        Assert.Equal("Level BG UnPass", Play.Find("lv4/Node/Skeleton").GetComponent<SkeletonGraphic>().Skeleton.GetAttachment("Level BG"));
        Transform scroll = Play.Find("ScrollViewLevel").transform;
        // The list scrolls so that the current level sits about 5 units below the scroll view's
        // origin.
        Assert.Equal(-5f, scroll.InverseTransformPoint(Play.Find("lv3").transform.position).y, 1);
        // Nodes are built for lv3 and lv7 but not lv12.
        Assert.True(On("lv3/Node") && On("lv7/Node"));
        Assert.False(On("lv12/Node"));
        Play.Do("click lv3", "wait 0.3");
        // Clicking a level plays "click", lowers the music into 0.3–0.5 and changes scene only
        // after about 0.6 s, with _level 3.
        Assert.Equal("click", Anim("lv3/Node/Skeleton"));
        Assert.InRange(Music.volume, 0.3f, 0.5f);
        Assert.Equal(0, Scene);
        Play.Do("wait 0.3");
        Assert.Equal(1, Scene);
        Assert.Equal(3, GameManager._level);
        Play.NoErrors();
    }

    [Fact]
    public void M4_Settings()
    {
        Play.Menu();
        Play.Do("click ThoatDiamond", "click vao_setting");
        SkeletonGraphic skeleton = Play.Find("SettingSkeleton").GetComponent<SkeletonGraphic>();
        Assert.Equal("in", skeleton.AnimationState.GetCurrent(0).Animation.Name);
        Assert.Equal("click", Anim("vao_setting"));
        AudioSource popUp = Play.Find("popUp").GetComponent<AudioSource>();
        // The pop-up sound starts between 0.25 s and 0.35 s after the settings open.
        Play.Do("wait 0.25");
        Assert.False(popUp.isPlaying);
        Play.Do("wait 0.1");
        Assert.True(popUp.isPlaying);
        Play.Do("click btnMusic_Click", "click btnSound_Click", "click btn_NotificationClick", "wait 0.1");
        Assert.Equal(0f, Music.volume);
        Assert.True(On("btnMusic_Click/Off") && On("btnSound_Click/Off") && On("btn_NotificationClick/Off"));
        Assert.False(On("btnMusic_Click/On") || On("btnSound_Click/On") || On("btn_NotificationClick/On"));
        // Turning notifications off stores _Notification as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("_Notification"));
        Play.Do("click thoaSetTing", "wait 1");
        Assert.False(On("Panel_setting"));
        Assert.Equal("out", skeleton.AnimationState.GetCurrent(0).Animation.Name);
        // With sound off, reopening settings plays no pop-up. Turning music back on raises the
        // volume to at least 0.28.
        Play.Do("click vao_setting", "wait 0.4");
        Assert.False(popUp.isPlaying);
        Play.Do("click btnMusic_Click", "wait 0.1");
        Assert.InRange(Music.volume, 0.28f, 1f);
        Play.NoErrors();
    }

    [Fact]
    public void M5_Rate()
    {
        Play.Menu();
        Play.Do("click ThoatDiamond", "click btnPreRate", "click btnStar_Click 3");
        // Three stars colour the first three gold and fill the frame to 3/5 = 0.6.
        Assert.Equal(new[] { "goldStar", "goldStar", "goldStar", "grayStar", "grayStar" },
            Enumerable.Range(1, 5).Select(i => Play.Find("btnStar_Click " + i).GetComponent<Image>().sprite.name));
        Assert.Equal(0.6f, Play.Find("RatePanel/Frame/Fill").GetComponent<Image>().fillAmount, 3);
        Play.Do("click btnRate_Click", "click RateOnStore", "wait 0.5");
        // Rate followed by RateOnStore sets Rated, opens one store page and closes the panel. The
        // pre-rate button goes only after a reload.
        Assert.Equal(1, PlayerPrefs.GetInt("Rated"));
        Assert.Single(Host.Log, l => l.StartsWith("[url] https://play.google.com/store/apps/"));
        Assert.False(On("RatePanel"));
        Assert.True(On("btnPreRate"));
        Reload();
        Assert.False(On("btnPreRate"));
        Assert.True(On("Rate/Rated"));
        Play.NoErrors();
    }

    [Fact]
    public void Rate_StorePageOnlyForFourOrFiveStars()
    {
        Play.Menu();
        // With three stars no page opens. With four the page opens, but Rated stays 0 because
        // btnRate_Click is never pressed.
        Play.Do("click ThoatDiamond", "click btnPreRate", "click btnStar_Click 3", "click RateOnStore", "wait 0.5");
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("[url]"));
        Play.Do("click btnPreRate", "click btnStar_Click 4", "click RateOnStore");
        Assert.Single(Host.Log, l => l.StartsWith("[url] https://play.google.com/store/apps/"));
        Assert.Equal(0, PlayerPrefs.GetInt("Rated"));
        Play.NoErrors();
    }

    [Fact]
    public void M6_ShopTabs()
    {
        Play.Menu();
        Play.Do("click ThoatDiamond", "click Shop", "wait 0.5");
        // The shop opens on the ball tab.
        Assert.True(On("DialogBall") && On("inShop/Selected"));
        string[] tabs = { "inShop", "inItem", "inCoin" }, dialogs = { "DialogBall", "DialogItem", "DialogCoin" };
        // The order visits every tab and also switches between each pair in both directions.
        foreach (int i in new[] { 1, 2, 1, 0, 2, 0 })
        {
            Play.Do("click " + tabs[i]);
            Assert.Equal(new[] { dialogs[i] }, dialogs.Where(On));
            Assert.Equal(new[] { tabs[i] }, tabs.Where(t => On(t + "/Selected")));
            Assert.Equal(tabs.Where(t => t != tabs[i]), tabs.Where(t => On(t + "/Normal")));
            // Only the selected tab is moved to y = −760.
            Assert.Equal(new[] { tabs[i] }, tabs.Where(t => Play.Find(t).transform.localPosition.y == -760));
        }
        // LightBall with no coins opens the buy-coin dialog. ShowDialog DialogCoin then switches
        // the shop to the coin tab.
        Play.Do("click LightBall/GetBall 5000");
        Assert.True(On("DialogBuyCoin"));
        Play.Do("click ShowDialog DialogCoin", "wait 0.5");
        Assert.False(On("DialogBuyCoin") || On("DialogBall"));
        Assert.True(On("DialogCoin") && On("inCoin/Selected") && On("inShop/Normal"));
        Play.NoErrors();
    }

    [Fact]
    public void M7_BoostersForCoins()
    {
        Play.Menu();
        var boosters = new[] { ("GetShadownball 1", 1000, "sumShadow", "ShadownballRow"), ("GetSkipLevel 1", 5000, "sumSkipLV", "SkipLevelRow"),
            ("GetSkipBall 1", 1000, "sumSkipBall", "SkipBallRow"), ("GetHint 1", 2000, "sumHint", "HintRow") };
        Play.Do("click ThoatDiamond", "click Shop", "click inItem");
        foreach (var (button, price, key, row) in boosters)
        {
            // One coin short buys nothing, keeps the coins and opens the buy-coin dialog playing
            // "in".
            PlayerPrefs.SetInt("sumCoin", price - 1);
            Play.Do("click " + button);
            Assert.Equal(price - 1, Play.Coins);
            Assert.Equal(0, PlayerPrefs.GetInt(key));
            Assert.True(On("DialogBuyCoin"));
            Assert.Equal("in", Anim("MoreCoinSkeleton"));
            Play.Do("click DialogBuyCoin/Close", "wait 0.5");
            // The exact price brings coins to 0 and the item count and its row label to 1, with no
            // dialog. Each purchase logs one _GoldPurchase line.
            PlayerPrefs.SetInt("sumCoin", price);
            Play.Do("click " + button);
            Assert.Equal(0, Play.Coins);
            Assert.Equal("0", Play.Text("TxtCoin"));
            Assert.Equal(1, PlayerPrefs.GetInt(key));
            Assert.Equal("1", Play.Text(row + "/Count"));
            Assert.False(On("DialogBuyCoin"));
        }
        Assert.Equal(4, Host.Log.Count(l => l.EndsWith("_GoldPurchase")));
        Play.NoErrors();
    }

    [Fact]
    public void M8_BuyBallInTheMenu()
    {
        Play.Menu();
        PlayerPrefs.SetInt("sumCoin", 2500);
        Play.Do("click ThoatDiamond", "click Shop", "click inShop", "click FireBall/GetBall 2000");
        // FireBall for 2000 out of 2500 leaves 500, sets the FireBall flag and selects it as
        // IDBall 1.
        Assert.Equal(500, Play.Coins);
        Assert.Equal(1, PlayerPrefs.GetInt("FireBall"));
        Assert.Equal(1, PlayerPrefs.GetInt("IDBall"));
        Assert.True(On("FireBall/bgSelect") && On("FireBall/SelectBall/Selected"));
        Assert.False(On("FireBall/GetBall 2000") || On("NormalBall/bgSelect"));
        // IceBall cannot be paid from 500, so no flag is written and the buy-coin dialog opens.
        Play.Do("click IceBall/GetBall 2000");
        Assert.Equal(500, Play.Coins);
        Assert.False(PlayerPrefs.HasKey("IceBall"));
        Assert.True(On("DialogBuyCoin"));
        Play.Do("click DialogBuyCoin/Close", "click NormalBall/SelectBall");
        Assert.Equal(0, PlayerPrefs.GetInt("IDBall"));
        Assert.True(On("NormalBall/bgSelect"));
        Assert.False(On("FireBall/bgSelect"));
        // Follow and Subscribe give their skins with no coins spent. Selecting LightBall gives
        // IDBall 5, the same index the skins table in GameTests uses.
        Play.Do("click LightBall/Follow", "click PlantBall/Subscribe", "click LightBall/SelectBall");
        Assert.Equal(new[] { 1, 1, 5 }, new[] { "LightBall", "PlantBall", "IDBall" }.Select(k => PlayerPrefs.GetInt(k)));
        Assert.True(On("LightBall/bgSelect") && On("PlantBall/SelectBall"));
        Assert.Equal(500, Play.Coins);
        Play.NoErrors();
    }

    [Fact]
    public void M9_CoinsForARewardedVideo()
    {
        Play.Menu();
        PlayerPrefs.SetInt("Tutorial", 1);
        Play.Do("click ThoatDiamond");
        // A 700 s absence runs the gift timer down, so play opens the gift panel.
        Away(700);
        Play.Do("click LoadGamePlay", "click WatchVideo 400", "wait 0.1");
        Assert.Equal(400, Play.Coins);
        Assert.True(On("EffCoinGift"));
        Assert.Equal("out", Anim("SpinGift1"));
        Play.Do("wait 0.6");
        Assert.False(On("Panel_Gift"));
        Play.Do("click WatchVideo 100", "wait 0.1");
        Assert.Equal(500, Play.Coins);
        Assert.True(On("EffCoinVideo"));
        // The 50 bonus is taken four times for a video, giving +200. With the shop's 500, the
        // total is 400 + 100 + 200 + 500 = 1200.
        Play.Do("click RecieveBonus 50", "click TakeGoldx4", "wait 0.1");
        Assert.Equal(700, Play.Coins);
        Play.Do("click Shop", "click inCoin", "click GetFreeCoin", "wait 0.1");
        Assert.Equal(1200, Play.Coins);
        Assert.True(On("EffCoinFree"));
        Assert.Equal(4, Lines("[ads] rewarded video shown"));
        foreach (string e in new[] { "FreeGoldGiftX4_Rewarded", "FreeGoldVideo_Rewarded", "FreeGoldShop_Rewarded" })
            Assert.Equal(e == "FreeGoldGiftX4_Rewarded" ? 2 : 1, Lines("[analytics] " + e));
        Play.NoErrors();
    }

    [Fact]
    public void Ads_RewardedVideoAdMobFirstThenIronSource()
    {
        Play.Menu();
        // Flags the Google Mobile Ads side as having no fill.
        GoogleMobileAds.Api.MobileAds.noFill = true;
        Play.Do("click ThoatDiamond", "click Shop", "click inCoin", "click GetFreeCoin", "wait 0.1");
        Assert.Equal(500, Play.Coins);
        Play.Do("click GetFreeCoin", "wait 0.1");
        Assert.Equal(1000, Play.Coins);
        // The first video still shows on the Google Mobile Ads side, and the second falls to
        // ironSource. Once fill is back, the next two show ironSource then Google Mobile Ads, each
        // paying 500.
        Assert.Equal(new[] { "[ads] rewarded video shown", "[ads] ironSource rewarded video shown" }, Ads().Skip(2));
        GoogleMobileAds.Api.MobileAds.noFill = false;
        Play.Do("click GetFreeCoin", "wait 0.1", "click GetFreeCoin", "wait 0.1");
        Assert.Equal(2000, Play.Coins);
        Assert.Equal(new[] { "[ads] ironSource rewarded video shown", "[ads] rewarded video shown" }, Ads().Skip(4));
        Play.NoErrors();
    }

    [Fact]
    public void M10_CoinPacks()
    {
        Play.Menu();
        Play.Do("click ThoatDiamond", "click Shop", "click inCoin");
        int[] amounts = { 3000, 11000, 21000, 35000, 70000, 155000 };
        for (int i = 1; i <= 6; i++)
        {
            // Unpaid packs add nothing and log one "not paid" line each.
            Play.Do("click BuyCoin" + i);
            Assert.Equal(0, Play.Coins);
            Assert.Equal(1, Lines("[store] pack" + i + " not paid"));
        }
        // Once the store answers paid, each pack adds its amount and plays its effect. The total
        // is 3000 + 11000 + 21000 + 35000 + 70000 + 155000 = 295000.
        Store.StoreService.answerPaid = true;
        for (int i = 1; i <= 6; i++)
        {
            int before = Play.Coins;
            Play.Do("click BuyCoin" + i, "wait 0.1");
            Assert.Equal(before + amounts[i - 1], Play.Coins);
            Assert.True(On("EffCoin" + i));
        }
        Assert.Equal(amounts.Sum().ToString(), Play.Text("TxtCoin"));
        Play.NoErrors();
    }

    [Fact]
    public void M11_DailyBonus()
    {
        Play.Menu();
        PlayerPrefs.SetInt("sumCoin", 5);
        PlayerPrefs.SetInt("Tutorial", 1);
        Play.Do("click ThoatDiamond", "click LoadGamePlay", "click RecieveBonus 150");
        // The 150 bonus is shown next to its 600 (×4) option. TakeGold adds the plain 150 to the 5
        // coins already there.
        Assert.Equal("150", Play.Text("TxtBonus"));
        Assert.Equal("600", Play.Text("TxtBonusX4"));
        Assert.Equal("click", Anim("ClaimSkeleton"));
        Play.Do("click TakeGold", "wait 0.5");
        Assert.Equal(155, Play.Coins);
        Assert.False(On("DialogBonus") || On("BonusDay"));
        Play.NoErrors();
    }

    [Fact]
    public void M12_GiftTimer()
    {
        Play.Menu();
        PlayerPrefs.SetInt("Tutorial", 1);
        Play.Do("click ThoatDiamond", "wait 10");
        // Ten seconds in, the 600 s gift timer reads 00:09:49.
        Assert.Equal("00:09:49", Play.Text("TxtTimer"));
        Away(588);
        // With 588 s more taken off, under 2 s is left. After 2.1 s the text reads zero and the
        // timer's scale is zero.
        Assert.InRange(Gift.timer, 0f, 2f);
        Play.Do("wait 2.1");
        Assert.Equal("00:00:00", Play.Text("TxtTimer"));
        Assert.Equal(Vector3.zero, Gift.transform.localScale);
        Play.Do("click LoadGamePlay");
        Assert.True(On("Panel_Gift") && On("CameraBlur"));
        // Taking the free coins closes the gift panel and blur, logs FreeGoldGift and resets the
        // timer to about 600 s at full scale.
        Play.Do("click TakeCoinFree 100", "wait 0.5");
        Assert.Equal(100, Play.Coins);
        Assert.Equal(1, Lines("[analytics] FreeGoldGift"));
        Assert.False(On("Panel_Gift") || On("CameraBlur"));
        Assert.InRange(Gift.timer, 599f, 600f);
        Assert.Equal(Vector3.one, Gift.transform.localScale);
        Play.NoErrors();
    }

    [Fact]
    public void Timer_ShowsHoursAndTakesOffTimeAway()
    {
        Play.Menu();
        // 3725.5 s is 1 h 2 min 5 s, and 610.5 s is 10 min 10 s. The pattern allows the second
        // before each, since some time passes before the text is read.
        foreach (var (saved, shown) in new[] { (3725.5f, "^01:02:0[45]$"), (610.5f, "^00:10:(09|10)$") })
        {
            Play.Do("pause");
            PlayerPrefs.SetFloat("timer", saved);
            PlayerPrefs.SetString("time", DateTime.Now.ToString());
            Play.Do("resume");
            Assert.Matches(shown, Play.Text("TxtTimer"));
        }
        Away(300);
        Assert.InRange(Gift.timer, 610.5f - 300 - 3, 610.5f - 300);
        Play.Do("wait 5");
        Relaunch(away: 200);
        // Away 300, wait 5 and away 200 make 505 s in all, leaving about 105.5 s and allowing for
        // the waits.
        Assert.InRange(Gift.timer, 610.5f - 505 - 5, 610.5f - 505);
        Play.NoErrors();
    }

    [Fact]
    public void M13_Missions()
    {
        Play.Menu();
        // SumM3 saved at 7 of 7 makes mission 3 complete, so the notice shows after a reload.
        MissionManager.SaveMission("SumM3", 7, 7);
        Reload();
        Assert.True(On("ClickMission/Notice"));
        Play.Do("click ClickMission", "wait 0.35");
        Assert.False(On("Mission1"));
        Assert.Equal("in", Anim("Frame/MissionSkeleton"));
        Play.Do("wait 0.1");
        // Missions 1 and 2 start at their targets of 20 and 120, with mission 3 full.
        Assert.Equal(new[] { "0/20", "0/120", "7/7" }, new[] { 1, 2, 3 }.Select(i => Play.Text("Mission" + i + "/Text")));
        Assert.Equal(1f, Play.Find("Mission3/Fill").GetComponent<Image>().fillAmount);
        Assert.False(On("Mission4") || On("Mission3/Going") || On("BtnClamp_Click1 500"));
        // Claiming pays 500, doubles the target to 14, raises the next reward to 1000, reveals
        // Mission4 and clears the notice.
        Play.Do("click BtnClamp_Click3 500");
        Assert.Equal(500, Play.Coins);
        Assert.Equal("0/14", Play.Text("Mission3/Text"));
        Assert.Equal("1000", Play.Text("Mission3/Coin"));
        Assert.True(On("Mission4") && On("Mission3/Going"));
        Assert.False(On("BtnClamp_Click3 500") || On("ClickMission/Notice"));
        Image bg = Play.Find("Mission1/Bg").GetComponent<Image>();
        // Back fades the panel out, taking the background alpha to 0 within 0.6 s.
        Play.Do("click PopupMission/Back", "wait 0.6");
        Assert.Equal(0f, bg.color.a, 2);
        Assert.False(On("PopupMission"));
        Play.NoErrors();
    }

    [Fact]
    public void Missions_ClaimsCycleTargetsRewardsAndPanels()
    {
        Play.Menu();
        Play.Do("click ThoatDiamond", "click ClickMission", "wait 0.5");
        int[] targets = { 40, 60, 20 }, rewards = { 1000, 2500, 500 };
        for (int round = 0; round < 3; round++)
        {
            // The claim is called directly, with no completion. Slot 1's targets run 40, 60, 20
            // with rewards 1000, 2500, 500, and each claim reveals the next Mission panel.
            MissionManager.instance.BtnClamp_Click1(500);
            Assert.Equal("0/" + targets[round], Play.Text("Mission1/Text"));
            Assert.Equal(targets[round], JsonUtility.FromJson<DataMission>(PlayerPrefs.GetString("SumM1")).sumMission);
            Assert.Equal(rewards[round], PlayerPrefs.GetInt("coinM1"));
            Assert.Equal(rewards[round].ToString(), Play.Text("Mission1/Coin"));
            Assert.True(On("Mission" + (4 + round)));
            Assert.False(On("Mission" + (5 + round)));
        }
        // Three claims of 500 each.
        Assert.Equal(1500, Play.Coins);
        PlayerPrefs.SetInt("numCount", 8);
        MissionManager.instance.BtnClamp_Click2(100);
        // Claiming slot 2 resets numCount from 8 to 0 and shows Mission0. Four claims log four
        // MissionCompleted lines.
        Assert.Equal(0, PlayerPrefs.GetInt("numCount"));
        Assert.True(On("Mission0"));
        Assert.Equal(4, Lines("[analytics] MissionCompleted"));
        Play.NoErrors();
    }

    [Fact]
    public void M14_MusicAndSounds()
    {
        Play.Menu();
        Play.Do("click ThoatDiamond", "click Shop", "wait 1");
        // The shop lowers the music into 0.28–0.3, and closing it restores 1.
        Assert.InRange(Music.volume, 0.28f, 0.3f);
        Play.Do("click ShopPanel/Close", "wait 1");
        Assert.Equal(1f, Music.volume);
        // TurnOffMusic and DestroyMusic each remove the Music-tagged object within one frame. Two
        // PlayMusic calls leave exactly one.
        SoundsManager.instance.TurnOffMusic();
        Host.Frame();
        Assert.Null(GameObject.FindGameObjectWithTag("Music"));
        SoundsManager.instance.PlayMusic();
        SoundsManager.instance.DestroyMusic();
        Host.Frame();
        Assert.Null(GameObject.FindGameObjectWithTag("Music"));
        SoundsManager.instance.PlayMusic();
        SoundsManager.instance.PlayMusic();
        Assert.Single(Host.Objects, g => g.tag == "Music");
        Play.Do("click LoadGamePlay", "wait 0.1");
        Assert.Equal(1, Scene);
        // The menu music object carries on into scene 1.
        Assert.Equal("MenuMusic(Clone)", GameObject.FindGameObjectWithTag("Music").name);
        Play.NoErrors();
    }

    [Fact]
    public void Settings_SoundMusicAndNotificationPersist()
    {
        Play.Menu();
        Play.Do("click ThoatDiamond", "click vao_setting", "click btnMusic_Click", "click btnSound_Click", "click btn_NotificationClick");
        for (int pass = 0; pass < 2; pass++)
        {
            bool off = pass == 0;
            // Pass 0 checks everything off after the reload: silent music, no pop-up sound, Off
            // children. The same clicks then turn all three back on for pass 1.
            Reload();
            Assert.Equal(off ? 0f : 1f, Music.volume);
            Play.Do("click vao_setting", "wait 0.4");
            Assert.Equal(!off, Play.Find("popUp").GetComponent<AudioSource>().isPlaying);
            foreach (string b in new[] { "btnMusic_Click", "btnSound_Click", "btn_NotificationClick" })
                Assert.True(On(b + (off ? "/Off" : "/On")) && !On(b + (off ? "/On" : "/Off")));
            Play.Do("click btnMusic_Click", "click btnSound_Click", "click btn_NotificationClick");
        }
        Play.NoErrors();
    }

    [Fact]
    public void M15_AdsLiveAcrossScenesAndBanner()
    {
        Play.Menu();
        ShowAds ads = ShowAds.Instance;
        // Facebook is initialised and the banner stays hidden at launch. A banner request logs
        // "banner shown" after one frame.
        Assert.True(Facebook.Unity.FB.IsInitialized);
        Assert.Equal(new[] { "[ads] banner hidden", "[ads] banner hidden" }, Ads());
        Bridge.instance.ShowBannerAds();
        Host.Frame();
        Assert.Equal("[ads] banner shown", Ads().Last());
        Play.Do("click ThoatDiamond", "click LoadGamePlay", "wait 0.5");
        Assert.Equal(1, Scene);
        // The same ad manager object carries over into scene 1 and back to scene 0, and only one
        // instance exists after the reload.
        Assert.Same(ads, ShowAds.Instance);
        Bridge.instance.HideBannerAds();
        Host.Frame();
        Assert.Equal("[ads] banner hidden", Ads().Last());
        Reload();
        Assert.Same(ads, Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(ShowAds))));
        Play.NoErrors();

        Host.Reset(true);   // read before its Awake, the ad manager still stays
        ads = new GameObject("Ads").AddComponent<ShowAds>();
        // A new manager is already the Instance before any frame runs. Its bool conversion is
        // still true after a frame, so it was not destroyed.
        Assert.Same(ads, ShowAds.Instance);
        Host.Frame();
        Assert.True(ads);
    }

    [Fact]
    public void Ads_InterstitialSpacedAdMobThenIronSourceAndRemoveAds()
    {
        Play.Menu();
        GoogleMobileAds.Api.MobileAds.noFill = true;
        Action show = () => { Bridge.instance.ShowInterstitial(); Host.Frame(); };
        Play.Do("wait 29");
        // At 29 s it is too early, so nothing shows. At 30.5 s one interstitial shows, and an
        // immediate second request inside the spacing shows nothing.
        show();
        Assert.Equal(2, Ads().Length);
        Play.Do("wait 1.5");
        show();
        show();
        Assert.Equal(new[] { "[ads] interstitial shown" }, Ads().Skip(2));
        Play.Do("wait 29");
        show();
        Assert.Equal(3, Ads().Length);
        Play.Do("wait 1.5");
        show();
        // The next one, another 30.5 s later, falls to ironSource because of the no-fill flag.
        Assert.Equal(new[] { "[ads] interstitial shown", "[ads] ironSource interstitial shown" }, Ads().Skip(2));
        PlayerPrefs.SetInt("RemoveAds", 1);
        // With RemoveAds saved and the app relaunched, no ad line is logged at all: not the two
        // launch banner lines seen in M1, nor any interstitial or banner after 31 s and a pause.
        Relaunch();
        GoogleMobileAds.Api.MobileAds.noFill = false;
        Play.Do("wait 31");
        show();
        Bridge.instance.ShowBannerAds();
        Play.Do("pause", "resume");
        Assert.Empty(Ads());
        Play.NoErrors();
    }
}

