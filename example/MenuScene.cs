/*
 * Builds the main-menu scene in code. It creates the camera, the ad and service objects and a
 * music object that starts playing. Then it builds a Canvas carrying GameMenu, the managers, the
 * title screen and the level list. After those come the bottom bar, the self-hiding effects and
 * the settings, followed by the offer, rate, mission, gift, daily-bonus and shop pop-ups.
 * Components get their references by direct assignment, or through SetField for private fields.
 * Creation order fixes sibling indices, such as the Rate children, and list order, such as the 87
 * level nodes and nine missions. Buttons receive listeners in the order passed.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using B = Build;
using static Build;

/// <summary>Scene 0, the main menu, built the way the Unity scene holds it.</summary>
public static class MenuScene
{
    public static void Build()
    {
        GameObject cam = B.Go("Main Camera");
        cam.tag = "MainCamera";
        Camera camera = cam.AddComponent<Camera>();
        camera.orthographic = true;
        // An orthographic size of 960 shows 1920 units of height, with the camera at (540, 960)
        // centred on the canvas placed at the same point.
        camera.orthographicSize = 960;
        cam.transform.position = new Vector3(540, 960, -10);

        GameObject ads = B.Go("AdsManager");
        ads.AddComponent<ShowAds>();
        ads.AddComponent<GlobalAds>();
        ads.AddComponent<Bridge>();

        GameObject services = B.Go("Services");
        services.AddComponent<Services>();
        services.AddComponent<WEcrossinstall>();
        services.AddComponent<Test>();

        GameObject music = B.Go("Music");
        music.tag = "Music";
        AudioSource musicSource = music.AddComponent<AudioSource>();
        musicSource.loop = true;
        // The music starts playing during the build, before any manager exists.
        musicSource.Play();
        music.AddComponent<Music>().isActiveMusic = true;

        GameObject canvas = B.Ui("Canvas");
        canvas.AddComponent<Canvas>();
        canvas.transform.position = new Vector3(540, 960, 0);
        GameMenu gm = canvas.AddComponent<GameMenu>();
        gm.BG_music = music;

        SoundsManager sounds = Sounds(canvas);

        LevelManager lm = B.Go("LevelManager", canvas).AddComponent<LevelManager>();
        lm.lockSprite = B.Sprite("lock");
        MissionManager mm = B.Go("MissionManager", canvas).AddComponent<MissionManager>();
        // Its target is set later, once the mission pop-up exists.
        WaitForDeactive missionWait = mm.gameObject.AddComponent<WaitForDeactive>();
        missionWait.delay = 0.5f;
        ShopManager shop = B.Go("ShopManager", canvas).AddComponent<ShopManager>();

        gm.cameraBlur = B.Go("CameraBlur", canvas, false);
        B.Image("Blur", gm.cameraBlur);

        // Title screen
        gm.UI_Map = B.Go("UI_Map", canvas);
        B.Image("Map", gm.UI_Map);
        gm.UI_Ball = B.Go("UI_Ball", canvas);
        B.Image("Ball", gm.UI_Ball);
        gm.UI_Title = B.Go("UI_Title", canvas);
        AniMainMenu aniMain = gm.UI_Title.AddComponent<AniMainMenu>();
        aniMain.AnimManiMeunu = Anim("TitleSkeleton", gm.UI_Title);
        gm.UI_Gamemenu = B.Go("UI_Gamemenu", canvas);
        gm.Pre_Main = B.Go("Pre_Main", gm.UI_Gamemenu);
        // Listener order: gm.goi1lan, then aniMain.tatAnim, then gm.LoadGamePlay.
        gm.btngameplay = Btn("LoadGamePlay", gm.Pre_Main, gm.goi1lan, aniMain.tatAnim, gm.LoadGamePlay);
        Skel("PlaySkeleton", gm.btngameplay).gameObject.AddComponent<CheckInOut>();

        // Level list
        gm.panel_Level = B.Go("panel_Level", canvas, false);
        GameObject scroll = B.Go("ScrollViewLevel", gm.panel_Level);
        lm.scrollRect = scroll.AddComponent<ScrollRect>();
        ShowInScroll inScroll = scroll.AddComponent<ShowInScroll>();
        inScroll.top = B.Go("Top", scroll).transform;
        // Top at y 800 and Bottom at -800 give ShowInScroll two reference points 1600 units apart.
        inScroll.top.localPosition = new Vector3(0, 800, 0);
        inScroll.bottom = B.Go("Bottom", scroll).transform;
        inScroll.bottom.localPosition = new Vector3(0, -800, 0);
        GameObject content = B.Go("Content", B.Go("Viewport", scroll));
        content.transform.localPosition = new Vector3(0, -700, 0);
        // One RectTransform is both LevelManager's content panel and the ScrollRect's content.
        lm.contentPanel = lm.scrollRect.content = (RectTransform)content.transform;
        // lstEff receives lv1 to lv87 in order, so index n - 1 holds level n.
        for (int n = 1; n <= 87; n++)
            inScroll.lstEff.Add(LevelNode(n, content, lm));

        // Bottom bar, on every screen of the menu
        GameObject bar = B.Go("Bar", canvas);
        GameObject coin = B.Go("Coin", bar);
        // Here CoinManager sits on Coin itself, next to its text.
        coin.AddComponent<CoinManager>().txtCoin = B.Text("TxtCoin", coin, "0");
        gm.Timer = B.Go("Timer", bar);
        Timer timer = gm.Timer.AddComponent<Timer>();
        timer.timerText = B.Text("TxtTimer", gm.Timer);
        lm.aniGift = Skel("GiftSkeleton", gm.Timer);
        lm.aniGift.gameObject.AddComponent<CheckInOut>();

        // Effects that hide themselves (an engine clip calls WaitForDeactive.Deactive)
        GameObject effects = B.Go("Effects", canvas);
        gm.EffCoinVideo = Effect("EffCoinVideo", effects);
        gm.EffCoinGift = Effect("EffCoinGift", effects);

        // Settings
        gm.Panel_setting = B.Go("Panel_setting", canvas, false);
        SettingPanel settingPanel = gm.Panel_setting.AddComponent<SettingPanel>();
        GameObject setContent = B.Go("Content", gm.Panel_setting);
        setContent.AddComponent<UIAppear>();
        B.Image("Blur", gm.Panel_setting);
        B.Image("Frame", gm.Panel_setting);
        SpineAnimController settingBg = Anim("SettingSkeleton", setContent);
        B.SetField(settingPanel, "AnimSetting", settingBg);
        // settingPanel.animSetting and lm.ani both point at the SkeletonGraphic of the same
        // controller stored in AnimSetting.
        settingPanel.animSetting = lm.ani = settingBg.GetComponent<SkeletonGraphic>();
        gm.DisplaySound = B.Go("DisplaySound", setContent);
        B.SetField(sounds, "btnMusic", OnOff(Btn("btnMusic_Click", gm.DisplaySound, sounds.btnMusic_Click)));
        B.SetField(sounds, "btnSound", OnOff(Btn("btnSound_Click", gm.DisplaySound, sounds.btnSound_Click)));
        SpineImageSlots slots = Skel("PauseIcon", gm.DisplaySound).gameObject.AddComponent<SpineImageSlots>();
        slots.anim = slots.GetComponent<SkeletonGraphic>();
        slots.lockSlot = "Pause";
        slots.status = "pause";
        Notification notification = setContent.AddComponent<Notification>();
        B.SetField(notification, "imgNotificationOn", B.Sprite("imgNotificationOn"));
        B.SetField(notification, "imgNotificationOff", B.Sprite("imgNotificationOff"));
        // The notification sprites go into private fields, and the button gets On and Off images.
        notification.btn_Notification = OnOff(Btn("btn_NotificationClick", setContent, notification.btn_NotificationClick));

        // Subscription and diamond offers
        gm.Panel_Diamond = Popup("Panel_Diamond", canvas, out GameObject diamond);
        Btn("ThoatDiamond", diamond, gm.ThoatDiamond);
        Btn("TryForFree", diamond, gm.TryForFree);
        gm.Panel_STsub = Popup("Panel_STsub", canvas, out GameObject sub);
        Btn("exitSub", sub, gm.exitSub);
        Btn("thoaSTsub", sub, gm.thoaSTsub);
        // Of the offer buttons, only this one also calls DisPopup.
        Btn("thoatsettingTryForFree", sub, gm.thoatsettingTryForFree, gm.DisPopup);
        gm.checkdasub = Popup("checkdasub", canvas, out GameObject hasSub);
        Btn("btn_yes", hasSub, gm.btn_yes);
        Btn("ntn_No", hasSub, gm.ntn_No);
        Btn("vaoSTsub", setContent, gm.vaoSTsub);
        // Leaving settings runs settingPanel.tatAnimBG, then gm.thoaSetTing, then DisPopup.
        Btn("thoaSetTing", setContent, settingPanel.tatAnimBG, gm.thoaSetTing, gm.DisPopup);

        // Rate: the prompt (child 0), its pop-up, and the thanks mark (child 3) once rated
        GameObject rateGo = B.Go("Rate", canvas);
        Rate rate = rateGo.AddComponent<Rate>();
        rate.goldStar = B.Sprite("goldStar");
        rate.grayStar = B.Sprite("grayStar");
        // Creation order makes btnPreRate child 0, RatePanel 1, Label 2 and Rated 3. Label and
        // Rated hang under Rate itself, not under the panel.
        GameObject prompt = B.Go("btnPreRate", rateGo);
        B.Skeleton(prompt);
        rate.AnimRate = prompt.AddComponent<SpineAnimController>();
        GameObject ratePanel = Popup("RatePanel", rateGo, out GameObject rateFrame);
        B.Image("Label", rateGo);
        B.Go("Rated", rateGo, false);
        for (int i = 1; i <= 5; i++)
        {
            // k copies i so that each star passes its own number instead of the 6 that i reaches
            // after the loop.
            int k = i;
            rate.lstStars.Add(Btn("btnStar_Click " + i, rateFrame, () => rate.btnStar_Click(k)));
        }
        Image rateFill = B.Image("Fill", rateFrame);
        rateFill.fillAmount = 0;
        rate._Scale = rateFill.gameObject;
        Btn("btnRate_Click", rateFrame, rate.btnRate_Click);
        Btn("RateOnStore", rateFrame, rate.RateOnStore, () => Close(ratePanel), gm.DisPopup);
        Btn("Close", ratePanel, () => Close(ratePanel), gm.DisPopup);
        // The prompt has no Button until this OnClick adds one. Clicking plays AnimClick, calls
        // btnPreRate, shows the rate panel, then calls ShowPopup.
        OnClick(prompt, rate.AnimClick, gm.btnPreRate, () => ratePanel.SetActive(true), gm.ShowPopup);
        GameObject rateInSetting = Btn("AnimRate", setContent);
        B.Skeleton(rateInSetting);
        settingPanel.Animclik = rateInSetting.AddComponent<SpineAnimController>();
        // The settings copy opens the same rate panel, with settingPanel.AnimRate in place of
        // rate.AnimClick.
        OnClick(rateInSetting, settingPanel.AnimRate, gm.btnPreRate, () => ratePanel.SetActive(true), gm.ShowPopup);

        // Missions
        gm.popup_Mission = B.Go("PopupMission", canvas, false);
        GameObject missionFrame = B.Go("Frame", gm.popup_Mission);
        mm.lstani.Add(Anim("MissionSkeleton", missionFrame));
        // The WaitForDeactive on MissionManager now targets the mission pop-up; Back calls its
        // DeactiveMission last.
        missionWait.targetObject = gm.popup_Mission;
        Action<int>[] claims = { mm.BtnClamp_Click1, mm.BtnClamp_Click2, mm.BtnClamp_Click3, mm.BtnClamp_Click4,
            mm.BtnClamp_Click5, mm.BtnClamp_Click6, mm.BtnClamp_Click7, mm.BtnClamp_Click8 };
        // Nine missions, 0 to 8, so each lstMission index equals its MissionID; Mission0 holds
        // only a text.
        for (int i = 0; i <= 8; i++)
        {
            GameObject m = B.Go("Mission" + i, missionFrame, false);
            m.AddComponent<MissionID>().ID = i;
            B.Image("Bg", m);
            mm.lstMission.Add(m);
            if (i == 0)
            {
                B.Text("Text", m, "New missions soon");
                continue;
            }
            Image fill = B.Image("Fill", m);
            fill.fillAmount = 0;
            // Field names are built from i, for example img3, M3, coinM3 and btn3 for Mission3.
            // MissionManager must have each one, or SetField throws MissingFieldException.
            B.SetField(mm, "img" + i, fill);
            B.Image("Going", m);
            B.SetField(mm, "M" + i, B.Text("Text", m));
            B.SetField(mm, "coinM" + i, B.Text("Coin", m));
            // claims[i - 1] belongs to Mission i, so Mission1 gets BtnClamp_Click1. The copy lets
            // each button call its own handler, passing the 500 shown in its name.
            Action<int> claim = claims[i - 1];
            GameObject claimBtn = Btn("BtnClamp_Click" + i + " 500", m, () => claim(500));
            claimBtn.SetActive(false);
            B.SetField(mm, "btn" + i, claimBtn.GetComponent<Button>());
        }
        Btn("Back", gm.popup_Mission, mm.Back, mm.animuot, gm.DisPopup, missionWait.DeactiveMission);

        // Gift
        gm.Panel_Gift = Popup("Panel_Gift", canvas, out GameObject gift);
        gm.popup_Gift = gift;
        gm.SpinGift1 = SpineAnimOn(Skel("SpinGift1", gift).gameObject);
        gm.SpinGift2 = SpineAnimOn(Skel("SpinGift2", gift).gameObject);
        gm.SpinGift1.AddComponent<CheckInOut>();
        gm.SpinGift2.AddComponent<CheckInOut>();
        // Watching the video passes 400 and resets the timer. Taking the free coins passes 100,
        // resets the timer, closes the gift pop-up and hides the blur.
        Btn("WatchVideo 400", gift, () => gm.WatchVideo(400), timer.ResetTimer);
        Btn("TakeCoinFree 100", gift, () => gm.TakeCoinFree(100), timer.ResetTimer, () => Close(gm.Panel_Gift),
            () => gm.cameraBlur.SetActive(false));

        // Daily bonus (bonusChild is its claim dialog)
        gm.bonus_day = Popup("BonusDay", canvas, out GameObject bonusFrame);
        BonusDays bonus = gm.bonus_day.AddComponent<BonusDays>();
        bonus.camBlur = gm.cameraBlur;
        bonus.ball1 = B.Image("Ball1", bonusFrame).gameObject;
        bonus.ball2 = B.Image("Ball2", bonusFrame).gameObject;
        lm.animClaim = Anim("ClaimSkeleton", bonusFrame);
        // The claim dialog is a pop-up nested inside the bonus pop-up, and gm.bonusChild holds it
        // as well.
        bonus.dialogBonus = gm.bonusChild = Popup("DialogBonus", gm.bonus_day, out GameObject bonusDialog);
        bonus.txtBonus = B.Text("TxtBonus", bonusDialog);
        bonus.txtBonusX4 = B.Text("TxtBonusX4", bonusDialog);
        // Closes the inner dialog before the outer pop-up, then hides the blur and calls DisPopup.
        // Both take buttons run it after their own handler.
        UnityAction closeBonus = () =>
        {
            Close(bonus.dialogBonus);
            Close(gm.bonus_day);
            gm.cameraBlur.SetActive(false);
            gm.DisPopup();
        };
        Btn("TakeGold", bonusDialog, bonus.TakeGold, closeBonus);
        Btn("TakeGoldx4", bonusDialog, bonus.TakeGoldx4, closeBonus);
        // Seven bonus buttons, one per amount; foreach gives each lambda its own g.
        foreach (int g in new[] { 50, 100, 150, 200, 250, 300, 500 })
            Btn("RecieveBonus " + g, bonusFrame, () => bonus.RecieveBonus(g), lm.aniclick);
        Btn("Close", gm.bonus_day, () => Close(gm.bonus_day), () => gm.cameraBlur.SetActive(false), gm.DisPopup);

        // Shop: tabs, the ball / item / coin dialogs
        GameObject shopPanel = ShopPanel(shop, canvas, 0, out GameObject shopFrame);
        // GameMenu receives the shop's Frame, not the panel.
        gm.panel_Coin = shopFrame;
        Btn("Close", shopPanel, () => Close(shopPanel), gm.DisPopup);


        // Bar buttons that open the pop-ups
        GameObject btnSetting = Btn("vao_setting", bar);
        B.Skeleton(btnSetting);
        lm.aniSetting = btnSetting.AddComponent<SpineAnimController>();
        // The setting button plays its own click animation before opening settings.
        OnClick(btnSetting, () => lm.aniSetting.PlayAnim("click"), gm.vao_setting, lm.goiSetting, gm.ShowPopup);
        GameObject btnMission = Btn("ClickMission", bar);
        lm.aniMission = Skel("MissionSkeleton", btnMission);
        lm.aniMission.gameObject.AddComponent<CheckInOut>();
        // SpineAnimOn returns the object, so the new component is fetched back from it.
        SpineAnim missionClick = SpineAnimOn(lm.aniMission.gameObject).GetComponent<SpineAnim>();
        mm.notiMission = B.Image("Notice", btnMission).gameObject;
        mm.notiMission.SetActive(false);
        // Order: delayed click animation, then the pop-up is shown, then mm.ClickMission runs.
        OnClick(btnMission, () => missionClick.DelayAnim_Click("click"), () => gm.popup_Mission.SetActive(true), mm.ClickMission);
        GameObject btnShop = Btn("Shop", bar);
        lm.aniShop = Skel("ShopSkeleton", btnShop);
        lm.aniShop.gameObject.AddComponent<CheckInOut>();
        SpineAnim shopClick = SpineAnimOn(lm.aniShop.gameObject).GetComponent<SpineAnim>();
        // Opens on the ball tab, matching the open tab 0 given to ShopPanel.
        OnClick(btnShop, () => shopClick.DelayAnim_Click("click"), () => shopPanel.SetActive(true), shop.inShop, () => shop.selectBtn("inShop"), gm.ShowPopup);
        Btn("WatchVideo 100", bar, () => gm.WatchVideo(100));
    }

    static GameObject LevelNode(int n, GameObject content, LevelManager lm)
    {
        GameObject node = B.Go("lv" + n, content);
        // Nodes zigzag upward: odd n at x -150 and even n at 150, rising 180 per level. So lv1
        // sits at (-150, 0), lv2 at (150, 180) and lv87 at (-150, 15480).
        node.transform.localPosition = new Vector3(n % 2 == 0 ? 150 : -150, (n - 1) * 180, 0);
        Image image = node.AddComponent<Image>();
        image.sprite = B.Sprite("node");
        // The node's Image and Button both start disabled.
        image.enabled = false;
        Button button = node.AddComponent<Button>();
        button.enabled = false;
        Level level = node.AddComponent<Level>();
        B.SetField(level, "levelName", "lv" + n);
        level.lockSlot = level.lockSlot_1 = "Level BG";
        level.openLock = level.openLock_1 = "Level BG Pass";
        level._lock = level._lock_1 = "Level BG UnPass";
        // Node's children in order: Skeleton, Map (hidden), Lock with the shared lock sprite,
        // Number and Pass (hidden).
        GameObject inner = B.Go("Node", node);
        Skel("Skeleton", inner);
        B.Image("Map", inner).gameObject.SetActive(false);
        B.Image("Lock", inner).sprite = lm.lockSprite;
        B.Text("Number", inner, n.ToString());
        B.Image("Pass", inner).gameObject.SetActive(false);
        button.onClick.AddListener(level.EffectButtons_Click);
        // n is this call's parameter, so each node passes its own level; EffectButtons_Click runs
        // first.
        button.onClick.AddListener(() => lm.btnLevel_Click(n));
        return node;
    }

    /// <summary>
    /// Adds a skeleton child under parent and returns a SpineAnimController on it.
    /// </summary>
    static SpineAnimController Anim(string name, GameObject parent) => Skel(name, parent).gameObject.AddComponent<SpineAnimController>();
}
