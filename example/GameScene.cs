using System;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using B = Build;

/// <summary>Scene 1, the game, built the way the Unity scene holds it; GameManager puts "Level N" under Map.</summary>
public static class GameScene
{
    static readonly string[] skins = { "NormalBall", "FireBall", "IceBall", "ThunderBall", "DarkBall", "LightBall", "PlantBall" };
    static readonly int[] skinPrices = { 0, 2000, 2000, 2000, 5000, 5000, 5000 };

    public static void Build()
    {
        GameObject cam = B.Go("Main Camera");
        cam.tag = "MainCamera";
        Camera camera = cam.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 5;
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<CameraManager>();

        GameObject canvas = B.Ui("Canvas");
        canvas.AddComponent<Canvas>();

        // ShowInfoItem comes first so that its Start (which sets its instance) runs before GameManager's
        ShowInfoItem info = B.Go("ShowInfoItem", canvas).AddComponent<ShowInfoItem>();
        GameManager gm = B.Go("GameManager").AddComponent<GameManager>();
        gm.Map = B.Go("Map");

        SoundsManager sounds = B.Go("SoundsManager", canvas).AddComponent<SoundsManager>();
        B.SetField(sounds, "lstPrefabMusics", new List<GameObject> { MusicPrefab("MenuMusic"), MusicPrefab("GameMusic") });
        foreach (string s in new[] { "imgMusicOn", "imgMusicOff", "imgSoundOn", "imgSoundOff" })
            B.SetField(sounds, s, B.Sprite(s));
        var lstSounds = new List<AudioSource>();
        foreach (string s in new[] { "Button", "Win", "BallBreak", "BuyCoin", "Hint", "Ball", "Pause", "popUp" })
            lstSounds.Add(B.Audio(s, sounds.gameObject));
        B.SetField(sounds, "lstSounds", lstSounds);

        ShopManager shop = B.Go("ShopManager", canvas).AddComponent<ShopManager>();

        // art: ball sprites, dot sprites, materials, the ten ball effects (prefabs, two children each)
        for (int i = 0; i < skins.Length; i++)
        {
            gm.lstSpriteBall.Add(B.Sprite("ball_" + skins[i]));
            gm.lstIMG_Dots.Add(B.Sprite("dot_" + skins[i]));
        }
        gm._default = new Material { name = "Default" };
        gm._glow = new Material { name = "Glow" };
        gm._spriteDefault = new Material { name = "SpriteDefault" };
        string[] effects = { "Normal", "Fire", "Ice", "Thunder", "Dark", "Light", "Plant", "Shadow", "Hint", "ShadowPassed" };
        foreach (string e in effects)
        {
            GameObject eff = B.Go("EffBall" + e);
            B.Add<ParticleSystem>(B.Go("Move", eff));
            B.Add<ParticleSystem>(B.Go("Win", eff, false));
            gm.lstEffectBalls.Add(Host.Asset(eff));
        }

        // the world: effects of the level and the box-collider button
        gm.Eff_Explosion = Particles("Eff_Explosion", false);
        gm.Eff_FullDots = Particles("Eff_FullDots", true);
        gm.EffShadowDie = Particles("EffShadowDie", true);
        GameObject dalvino = B.Go("DalvinoButton");
        dalvino.transform.position = new Vector3(-2.2f, 4.4f, 0);
        B.Add<SpriteRenderer>(dalvino).sprite = B.Sprite("dalvino");
        BoxCollider2D box = dalvino.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.8f, 0.8f);
        DalvinoButtonScript dalvinoScript = dalvino.AddComponent<DalvinoButtonScript>();
        B.SetField(dalvinoScript, "boxCollider2D", box);
        dalvinoScript.m_MyEvent = new UnityEvent();
        dalvinoScript.m_MyEvent.AddListener(() => Debug.Log("DalvinoButton tapped"));
        B.Go("ReloadSceneOnKeyDown").AddComponent<ReloadSceneOnKeyDown>();

        gm.CameraBlur = B.Go("CameraBlur", canvas, false);
        B.Image("Blur", gm.CameraBlur);

        // HUD
        GameObject hud = B.Go("HUD", canvas);
        GameObject coin = B.Go("Coin", hud);
        B.Go("CoinManager", coin).AddComponent<CoinManager>().txtCoin = B.Text("TxtCoin", coin, "0");
        B.Text("TxtLevel", hud, "Level " + GameManager._level);
        gm.btnSpawnBalls = Btn("btnSpawnBall", hud, gm.SpawnBall);
        gm.bgUseItem = B.Image("bgUseItem", hud).gameObject;
        gm.bgUseItem.SetActive(false);
        info.txtSkipLV = ItemGroup("SkipLevel", "BtnSkipLevel_Click", "txtSkipLV", hud, gm, gm.BtnSkipLevel_Click);
        info.txtSkipBall = ItemGroup("SkipBall", "BtnSkipBall_Click", "txtSkipBall", hud, gm, gm.BtnSkipBall_Click);
        info.txtShadow = ItemGroup("Shadow", "BtnShadowBall_Click", "txtShadow", hud, gm, gm.BtnShadowBall_Click);
        info.txtHint = ItemGroup("Hint", "BtnHint_Click", "txtHint", hud, gm, gm.BtnHint_Click);

        // the countdown after the last ball: its engine clip calls EventAnimation.EventWin at 2 s, looping
        gm.countDownMa = B.Go("countDownMa", canvas);
        gm.countDown = B.Go("countDown", gm.countDownMa, false);
        B.Add<Text>(gm.countDown).text = "3 2 1";
        Animation clip = gm.countDown.AddComponent<Animation>();
        clip.length = 2;
        clip.eventFunction = "EventWin";
        clip.eventTime = 2;
        gm.countDown.AddComponent<EventAnimation>();
        gm.countDown.AddComponent<AudioSource>().clip = new AudioClip { name = "countDown" };
        gm.countDown.AddComponent<CountDownSounds>();

        GameObject startEffects = B.Go("EffStartFirstBall", canvas);
        Effect("EffFirstBall", startEffects);
        Effect("EffNextBall", startEffects);
        gm.EffStartFirstBall = startEffects;
        gm.EffCoinWin = Effect("EffCoinWin", canvas);

        // pause pop-up: Setting opens it and stops time, Panel.Close gives time back
        GameObject pause = Popup("PanelPause", canvas, out GameObject pauseFrame);
        pause.GetComponent<Panel>().pauseOnEnable = true;
        gm.popup_Setting = pause;
        gm.Display_Sound = B.Go("DisplaySound", pauseFrame);
        B.SetField(sounds, "btnMusic", OnOff(Btn("btnMusic_Click", gm.Display_Sound, sounds.btnMusic_Click)));
        B.SetField(sounds, "btnSound", OnOff(Btn("btnSound_Click", gm.Display_Sound, sounds.btnSound_Click)));
        UnityAction closePause = () => { Close(pause); gm.CameraBlur.SetActive(false); };
        Btn("Resume", pauseFrame, gm.Resume, closePause, gm.CallBridgeShowBanner);
        GameObject pauseRestart = Btn("Restart", pauseFrame, closePause, gm.Restart);
        Btn("loadMainMenu", pauseFrame, closePause, gm.loadMainMenu);
        gm.buttonPause_Setting = Btn("Setting", hud, gm.Setting, gm.ShowPopup, gm.CallBridgeHideBanner,
            () => gm.CameraBlur.SetActive(true), () => Open(pause), () => Time.timeScale = 0);

        // win and lose dialogs
        gm.dialogWin = Popup("DialogWin", canvas, out GameObject winFrame);
        gm.popup_win = winFrame;
        gm.txtBonus = B.Text("txtBonus", winFrame, "0");
        gm.win1 = B.Go("Win1", winFrame, false);
        B.Text("TxtPlayed", gm.win1, "Level passed again");
        gm.win2 = B.Go("Win2", winFrame);
        GameObject multiply = Btn("btnMultiplyCoin", gm.win2, gm.btnMultiplyCoin);
        gm.txtWatchVideo = B.Text("txtWatchVideo", multiply, "0");
        GameObject takeCoin = Btn("btnTakeCoin", winFrame, gm.btnTakeCoin);
        UnityAction claimed = () => { takeCoin.SetActive(false); gm.win2.SetActive(false); };
        OnClick(takeCoin, claimed);
        OnClick(multiply, claimed);
        Btn("NextLevel", winFrame, gm.NextLevel);
        Btn("Restart", winFrame, gm.Restart);
        Btn("loadMainMenu", winFrame, gm.loadMainMenu);
        gm.dialogLose = Popup("DialogLose", canvas, out GameObject loseFrame);
        gm.popup_lose = loseFrame;
        B.Text("TxtLose", loseFrame, "Level failed");
        Btn("Restart", loseFrame, gm.Restart);
        Btn("loadMainMenu", loseFrame, gm.loadMainMenu);

        // rate pop-up (levels 5, 10, 15 until rated): Frame, the prompt (child 1), Label, thanks mark (child 3)
        gm.ratePopup = Popup("RatePopup", canvas, out GameObject rateFrame);
        Rate rate = gm.ratePopup.AddComponent<Rate>();
        rate.goldStar = B.Sprite("goldStar");
        rate.grayStar = B.Sprite("grayStar");
        GameObject prompt = Btn("AnimClick", gm.ratePopup);
        B.Skeleton(prompt);
        rate.AnimRate = prompt.AddComponent<SpineAnimController>();
        OnClick(prompt, rate.AnimClick);
        B.Image("Label", gm.ratePopup);
        B.Go("Rated", gm.ratePopup, false);
        for (int i = 1; i <= 5; i++)
        {
            int k = i;
            rate.lstStars.Add(Btn("btnStar_Click " + i, rateFrame, () => rate.btnStar_Click(k)));
        }
        Image rateFill = B.Image("Fill", rateFrame);
        rateFill.fillAmount = 0;
        rate._Scale = rateFill.gameObject;
        Btn("btnRate_Click", rateFrame, rate.btnRate_Click);
        Btn("RateOnStore", rateFrame, rate.RateOnStore, () => Close(gm.ratePopup), gm.DisPopup);
        Btn("TimeScale", rateFrame, gm.TimeScale, () => Close(gm.ratePopup), gm.DisPopup);

        // the game's shop: tabs, the ball / item / coin dialogs, the buy-coin dialog
        GameObject shopPanel = Popup("ShopPanel", canvas, out GameObject shopFrame);
        gm.shop = info.shop = shopPanel;
        shop.Shop = B.Go("DialogBall", shopFrame, false);
        shop.Item = B.Go("DialogItem", shopFrame);
        shop.Coin = B.Go("DialogCoin", shopFrame, false);
        shop.lstDialog.AddRange(new[] { shop.Shop, shop.Item, shop.Coin });
        shop.bgSelected = B.Sprite("bgSelected");
        shop.bgNonSelect = B.Sprite("bgNonSelect");
        UnityAction[] tabs = { shop.inShop, shop.inItem, shop.inCoin };
        string[] tabNames = { "inShop", "inItem", "inCoin" };
        for (int i = 0; i < 3; i++)
        {
            string tabName = tabNames[i];
            GameObject tab = Btn(tabName, shopFrame, tabs[i], () => shop.selectBtn(tabName));
            tab.transform.localPosition = new Vector3(300 * (i - 1), i == 1 ? -760 : -788, 0);
            B.Image("Normal", tab).gameObject.SetActive(i != 1);
            B.Image("Selected", tab).gameObject.SetActive(i == 1);
            shop.lstButton.Add(tab);
        }
        Btn("Back", shopPanel, gm.Back, () => Close(shopPanel), gm.DisPopup, gm.CallBridgeShowBanner);
        for (int i = 0; i < skins.Length; i++)
            Skin(i, shop);
        shop.sumShadow = ItemRow("GetShadownball 1", shop.Item, shop.GetShadownball);
        shop.sumSkipLV = ItemRow("GetSkipLevel 1", shop.Item, shop.GetSkipLevel);
        shop.sumSkipball = ItemRow("GetSkipBall 1", shop.Item, shop.GetSkipBall);
        shop.sumHint = ItemRow("GetHint 1", shop.Item, shop.GetHint);
        Btn("GetFreeCoin", shop.Coin, shop.GetFreeCoin);
        UnityAction[] packs = { shop.BuyCoin1, shop.BuyCoin2, shop.BuyCoin3, shop.BuyCoin4, shop.BuyCoin5, shop.BuyCoin6 };
        for (int i = 0; i < 6; i++)
            Btn("BuyCoin" + (i + 1), shop.Coin, packs[i]);
        shop.EffCoinFree = Effect("EffCoinFree", shop.Coin);
        shop.EffCoin1 = Effect("EffCoin1", shop.Coin);
        shop.EffCoin2 = Effect("EffCoin2", shop.Coin);
        shop.EffCoin3 = Effect("EffCoin3", shop.Coin);
        shop.EffCoin4 = Effect("EffCoin4", shop.Coin);
        shop.EffCoin5 = Effect("EffCoin5", shop.Coin);
        shop.EffCoin6 = Effect("EffCoin6", shop.Coin);
        shop.EffCoinPanel = Effect("EffCoinPanel", shop.Coin);
        shop.dialogBuyCoin = Popup("DialogBuyCoin", canvas, out GameObject buyCoin);
        gm.popup_MoreCoin = shop.dialogBuyCoin;
        shop.animMoreCoin = Skel("MoreCoinSkeleton", buyCoin);
        SpineAnimOn(shop.animMoreCoin.gameObject);
        shop.btnBuyCoin = Btn("ShowDialog DialogCoin", buyCoin, () => Open(shopPanel), () => shop.ShowDialog("DialogCoin"),
            () => shop.selectBtn("inCoin"), () => Close(shop.dialogBuyCoin), gm.ShowPopup);
        DOTweenAnimation punch = shop.btnBuyCoin.AddComponent<DOTweenAnimation>();
        punch.id = "buyCoin";
        punch.duration = 0.5f;
        Btn("Close", shop.dialogBuyCoin, () => Close(shop.dialogBuyCoin));
        GameObject shopButton = Btn("Shop", hud, gm.Shop, () => Open(shopPanel), shop.inItem, () => shop.selectBtn("inItem"),
            gm.ShowPopup, gm.CallBridgeHideBanner);
        gm.lstrButton_SE_RE.Add(gm.buttonPause_Setting.GetComponent<Button>());
        gm.lstrButton_SE_RE.Add(shopButton.GetComponent<Button>());
        gm.lstrButton_SE_RE.Add(pauseRestart.GetComponent<Button>());

        // tutorials: the first one (level 1, first play), the shadow one (level 4) and the skip one (level 8)
        TutorialManager tm = B.Go("TutorialManager", canvas).AddComponent<TutorialManager>();
        tm.tutorial = B.Go("Tutorial", tm.gameObject, false);
        tm.bg1 = B.Image("Bg1", tm.tutorial).gameObject;
        tm.bg1.SetActive(false);
        tm.bg2 = B.Image("Bg2", tm.tutorial).gameObject;
        tm.hands = B.Image("Hands", tm.tutorial).gameObject;
        tm.hands_2 = B.Image("Hands2", tm.tutorial).gameObject;
        tm.hands_2.SetActive(false);
        tm.LoseTutorial = B.Go("LoseTutorial", tm.tutorial, false);
        B.Text("Text", tm.LoseTutorial, "Oops! Tap to try again");
        gm.popup_loseTutorial = tm.LoseTutorial;
        tm.tutorial_shadow_skip = B.Go("TutorialShadowSkip", tm.gameObject, false);
        string[] texts =
        {
            "Tap the button to release the ball", "Tap anywhere to begin", "The ball waits for the next one: release it",
            "Release the balls one after another", "Now release the shadow ball", "Tap the shadow ball to shield the next ball",
            "Tap skip ball to take the next ball away"
        };
        for (int i = 0; i < texts.Length; i++)
        {
            Text t = B.Text("Text" + i, i < 4 ? tm.tutorial : tm.tutorial_shadow_skip, texts[i]);
            t.gameObject.SetActive(i == 1);
            tm.lstText.Add(t.gameObject);
        }
        for (int i = 0; i < 3; i++)
        {
            GameObject hand = B.Image("Hand" + i, tm.tutorial_shadow_skip).gameObject;
            hand.SetActive(false);
            tm.lstHands.Add(hand);
        }
        for (int i = 0; i < 2; i++)
        {
            GameObject bg = B.Image("BG" + i, tm.tutorial_shadow_skip).gameObject;
            bg.SetActive(false);
            tm.lstBG.Add(bg);
        }
    }

    /// <summary>An item group: child 0 the Button (its count text below it), child 1 the guide.</summary>
    static Text ItemGroup(string name, string button, string text, GameObject parent, GameManager gm, UnityAction onClick)
    {
        GameObject group = B.Go(name, parent);
        group.tag = "ButtonItems";
        Text count = B.Text(text, Btn(button, group, onClick), "+");
        ItemsInGame items = group.AddComponent<ItemsInGame>();
        items.guide = B.Go("Guide", group, false);
        B.Image("GuideGet", items.guide);
        B.Image("GuideUse", items.guide);
        B.Skeleton(group);
        SpineAnimOn(group);
        group.AddComponent<CheckInOut>();
        gm.lstGroupItems.Add(group);
        return count;
    }

    /// <summary>A ball skin: the object named after its owned key, with a Button (select) that is
    /// the parent of bgSelect, the buy and select buttons.</summary>
    static void Skin(int id, ShopManager shop)
    {
        GameObject skin = Btn(skins[id], shop.Shop);
        skin.GetComponent<Button>().enabled = false;
        BuyBall ball = skin.AddComponent<BuyBall>();
        ball.IDBall = id;
        ball.bgSelect = B.Image("bgSelect", skin).gameObject;
        B.Image("Ball", skin);
        int price = skinPrices[id];
        ball.btnBuy = Btn("GetBall " + price, skin, () => ball.GetBall(price));
        ball.btnSelect = Btn("SelectBall", skin, ball.SelectBall);
        B.Image("Selected", ball.btnSelect);
        if (id == 0)
            ball.btnBuy.SetActive(false);
        else
            ball.btnSelect.SetActive(false);
        if (id == 5) Btn("Follow", skin, ball.Follow);
        if (id == 6) Btn("Subscribe", skin, ball.Subscribe);
        OnClick(skin, ball.SelectBall);
        shop.lstButtonSelected.Add(ball.btnSelect);
        shop.lstBGSelected.Add(ball.bgSelect);
        shop.lstBG.Add(skin);
    }

    static Text ItemRow(string name, GameObject parent, Action<int> buy)
    {
        GameObject row = B.Go(name.Split(' ')[0].Substring(3) + "Row", parent);
        B.Image("Icon", row);
        Btn(name, row, () => buy(1));
        return B.Text("Count", row, "0");
    }

    static GameObject MusicPrefab(string name)
    {
        GameObject go = B.Go(name);
        go.tag = "Music";
        go.AddComponent<AudioSource>();
        go.AddComponent<Music>().isActiveMusic = true;
        return Host.Asset(go);
    }

    static GameObject Particles(string name, bool active)
    {
        GameObject go = B.Go(name, null, active);
        go.AddComponent<ParticleSystem>();
        return go;
    }

    static GameObject Btn(string name, GameObject parent, params UnityAction[] calls)
    {
        GameObject go = B.Button(name, parent, null);
        OnClick(go, calls);
        return go;
    }

    static void OnClick(GameObject go, params UnityAction[] calls)
    {
        Button button = go.GetComponent<Button>() ?? go.AddComponent<Button>();
        foreach (UnityAction call in calls)
            button.onClick.AddListener(call);
    }

    static GameObject OnOff(GameObject button)
    {
        B.Image("On", button);
        B.Image("Off", button).gameObject.SetActive(false);
        return button;
    }

    static SkeletonGraphic Skel(string name, GameObject parent) => B.Skeleton(B.Go(name, parent));

    static GameObject SpineAnimOn(GameObject go)
    {
        go.AddComponent<SpineAnim>().anim = go.GetComponent<SkeletonGraphic>();
        return go;
    }

    /// <summary>An inactive pop-up with Panel (tweening its Frame) and a UIAppear title.</summary>
    static GameObject Popup(string name, GameObject parent, out GameObject frame)
    {
        GameObject go = B.Go(name, parent, false);
        go.AddComponent<CanvasGroup>();
        frame = B.Go("Frame", go);
        go.AddComponent<Panel>().parent = frame.transform;
        B.Image("Title", frame).gameObject.AddComponent<UIAppear>();
        return go;
    }

    /// <summary>Opens a pop-up with its UIAppear parts (Panel.Close leaves them off).</summary>
    static void Open(GameObject popup)
    {
        popup.SetActive(true);
        foreach (UIAppear part in popup.transform.GetComponentsInAllChildren<UIAppear>())
            part.gameObject.SetActive(true);
    }

    static void Close(GameObject popup) => popup.GetComponent<Panel>().Close();

    /// <summary>An inactive effect; once shown, its engine clip calls WaitForDeactive.Deactive.</summary>
    static GameObject Effect(string name, GameObject parent)
    {
        GameObject go = B.Go(name, parent, false);
        B.Image("Coins", go);
        Animation clip = go.AddComponent<Animation>();
        clip.length = 1;
        clip.eventFunction = "Deactive";
        clip.eventTime = 0.9f;
        WaitForDeactive wait = go.AddComponent<WaitForDeactive>();
        wait.delay = 0.1f;
        wait.targetObject = go;
        return go;
    }
}
