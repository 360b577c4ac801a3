/*
 * Builds the game scene in code: camera, canvas and managers, then GameManager's art lists and the
 * world effects. Next come the HUD with its item groups, the countdown, and the pause, win, lose
 * and rate pop-ups, followed by the shop and the tutorial objects. Objects are created in
 * hierarchy order, which fixes child indices such as those of the rate pop-up and item groups. The
 * same order fixes lists whose index follows a skin or a tutorial step. Buttons receive listeners
 * in the order given, so handlers that close a pop-up run after the game's own handler.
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

/// <summary>Scene 1, the game, built the way the Unity scene holds it; GameManager puts "Level N" under Map.</summary>
public static class GameScene
{
    public static void Build()
    {
        GameObject cam = B.Go("Main Camera");
        cam.tag = "MainCamera";
        Camera camera = cam.AddComponent<Camera>();
        camera.orthographic = true;
        // An orthographic size of 5 shows 10 world units of height, centred on the origin, seen
        // from z -10.
        camera.orthographicSize = 5;
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<CameraManager>();

        GameObject canvas = B.Ui("Canvas");
        canvas.AddComponent<Canvas>();

        // ShowInfoItem comes first so that its Start (which sets its instance) runs before GameManager's
        ShowInfoItem info = B.Go("ShowInfoItem", canvas).AddComponent<ShowInfoItem>();
        GameManager gm = B.Go("GameManager").AddComponent<GameManager>();
        gm.Map = B.Go("Map");

        SoundsManager sounds = Sounds(canvas);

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
        // Ten effect prefabs in the order of effects, the first seven following the skin order.
        // Each has an active Move child and an inactive Win child.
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
        // The collider goes into the script's private field by reflection, and the event only logs
        // the tap.
        B.SetField(dalvinoScript, "boxCollider2D", box);
        dalvinoScript.m_MyEvent = new UnityEvent();
        dalvinoScript.m_MyEvent.AddListener(() => Debug.Log("DalvinoButton tapped"));
        B.Go("ReloadSceneOnKeyDown").AddComponent<ReloadSceneOnKeyDown>();

        gm.CameraBlur = B.Go("CameraBlur", canvas, false);
        B.Image("Blur", gm.CameraBlur);

        // HUD
        GameObject hud = B.Go("HUD", canvas);
        GameObject coin = B.Go("Coin", hud);
        // The coin text sits on Coin, beside the CoinManager child that holds a reference to it.
        B.Go("CoinManager", coin).AddComponent<CoinManager>().txtCoin = B.Text("TxtCoin", coin, "0");
        gm.btnSpawnBalls = Btn("btnSpawnBall", hud, gm.SpawnBall);
        gm.bgUseItem = B.Image("bgUseItem", hud).gameObject;
        gm.bgUseItem.SetActive(false);
        // Each ItemGroup returns its count text for ShowInfoItem. The groups are created, and
        // added to gm.lstGroupItems, in the order SkipLevel, SkipBall, Shadow, Hint.
        info.txtSkipLV = ItemGroup("SkipLevel", "BtnSkipLevel_Click", "txtSkipLV", hud, gm, gm.BtnSkipLevel_Click);
        info.txtSkipBall = ItemGroup("SkipBall", "BtnSkipBall_Click", "txtSkipBall", hud, gm, gm.BtnSkipBall_Click);
        info.txtShadow = ItemGroup("Shadow", "BtnShadowBall_Click", "txtShadow", hud, gm, gm.BtnShadowBall_Click);
        info.txtHint = ItemGroup("Hint", "BtnHint_Click", "txtHint", hud, gm, gm.BtnHint_Click);

        // the countdown after the last ball: its engine clip calls EventAnimation.EventWin at 2 s, looping
        gm.countDownMa = B.Go("countDownMa", canvas);
        // The countdown starts hidden under its active holder.
        gm.countDown = B.Go("countDown", gm.countDownMa, false);
        B.Add<Text>(gm.countDown).text = "3 2 1";
        Animation clip = gm.countDown.AddComponent<Animation>();
        clip.length = 2;
        clip.eventFunction = "EventWin";
        clip.eventTime = 2;
        gm.countDown.AddComponent<EventAnimation>();
        gm.countDown.AddComponent<AudioSource>().clip = new AudioClip { name = "countDown" };
        gm.countDown.AddComponent<CountDownSounds>();

        // Both start effects are hidden children of one holder, which GameManager receives as a
        // whole.
        GameObject startEffects = B.Go("EffStartFirstBall", canvas);
        Effect("EffFirstBall", startEffects);
        Effect("EffNextBall", startEffects);
        gm.EffStartFirstBall = startEffects;
        gm.EffCoinWin = Effect("EffCoinWin", canvas);

        // pause pop-up: Setting opens it; its Panel stops time on enable and gives it back on Close
        GameObject pause = Popup("PanelPause", canvas, out GameObject pauseFrame);
        pause.GetComponent<Panel>().pauseOnEnable = true;
        gm.popup_Setting = pause;
        gm.Display_Sound = B.Go("DisplaySound", pauseFrame);
        // The sound buttons go into private SoundsManager fields, and OnOff adds their On and Off
        // images.
        B.SetField(sounds, "btnMusic", OnOff(Btn("btnMusic_Click", gm.Display_Sound, sounds.btnMusic_Click)));
        B.SetField(sounds, "btnSound", OnOff(Btn("btnSound_Click", gm.Display_Sound, sounds.btnSound_Click)));
        // Shared by the three pause buttons: it closes the pop-up through its Panel and hides the
        // blur.
        UnityAction closePause = () => { Close(pause); gm.CameraBlur.SetActive(false); };
        // Resume runs the game's handler first, then closes the pop-up, then shows the banner;
        // Restart and loadMainMenu close the pop-up before the game handler runs.
        Btn("Resume", pauseFrame, gm.Resume, closePause, gm.CallBridgeShowBanner);
        GameObject pauseRestart = Btn("Restart", pauseFrame, closePause, gm.Restart);
        Btn("loadMainMenu", pauseFrame, closePause, gm.loadMainMenu);
        // Opening runs the game's handlers, hides the banner and turns the blur on, and activates
        // the pause pop-up last.
        gm.buttonPause_Setting = Btn("Setting", hud, gm.Setting, gm.ShowPopup, gm.CallBridgeHideBanner,
            () => gm.CameraBlur.SetActive(true), () => pause.SetActive(true));

        // win and lose dialogs
        gm.dialogWin = Popup("DialogWin", canvas, out GameObject winFrame);
        // GameManager receives both the pop-up and its Frame.
        gm.popup_win = winFrame;
        gm.txtBonus = B.Text("txtBonus", winFrame, "0");
        // Win1 starts hidden and Win2 shown.
        gm.win1 = B.Go("Win1", winFrame, false);
        B.Text("TxtPlayed", gm.win1, "Level passed again");
        gm.win2 = B.Go("Win2", winFrame);
        GameObject multiply = Btn("btnMultiplyCoin", gm.win2, gm.btnMultiplyCoin);
        gm.txtWatchVideo = B.Text("txtWatchVideo", multiply, "0");
        GameObject takeCoin = Btn("btnTakeCoin", winFrame, gm.btnTakeCoin);
        // Added after each button's own listener, so gm.btnTakeCoin or gm.btnMultiplyCoin runs
        // before the claim hides the take button and Win2.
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
        // Creation order makes Popup's Frame child 0, AnimClick child 1, Label child 2 and Rated
        // child 3. Creating another child before these shifts the indices.
        GameObject prompt = Btn("AnimClick", gm.ratePopup);
        B.Skeleton(prompt);
        rate.AnimRate = prompt.AddComponent<SpineAnimController>();
        OnClick(prompt, rate.AnimClick);
        B.Image("Label", gm.ratePopup);
        B.Go("Rated", gm.ratePopup, false);
        for (int i = 1; i <= 5; i++)
        {
            // k copies i for each star. A lambda capturing i would see 6 after the loop, so every
            // star would pass 6.
            int k = i;
            rate.lstStars.Add(Btn("btnStar_Click " + i, rateFrame, () => rate.btnStar_Click(k)));
        }
        Image rateFill = B.Image("Fill", rateFrame);
        // The rating fill starts empty.
        rateFill.fillAmount = 0;
        rate._Scale = rateFill.gameObject;
        Btn("btnRate_Click", rateFrame, rate.btnRate_Click);
        // Both buttons run their own handler, then close the rate pop-up, then call DisPopup.
        Btn("RateOnStore", rateFrame, rate.RateOnStore, () => Close(gm.ratePopup), gm.DisPopup);
        Btn("TimeScale", rateFrame, gm.TimeScale, () => Close(gm.ratePopup), gm.DisPopup);

        // the game's shop: tabs, the ball / item / coin dialogs, the buy-coin dialog
        GameObject shopPanel = ShopPanel(shop, canvas, 1, out GameObject shopFrame);
        gm.shop = info.shop = shopPanel;
        // Back runs gm.Back, closes the panel, then calls DisPopup and shows the banner.
        Btn("Back", shopPanel, gm.Back, () => Close(shopPanel), gm.DisPopup, gm.CallBridgeShowBanner);
        gm.popup_MoreCoin = shop.dialogBuyCoin;
        // Appended after the listeners ShopPanel gave the buy-coin button.
        OnClick(shop.btnBuyCoin, gm.ShowPopup);
        // Opening the shop shows the panel, switches to the item tab and marks it, then runs the
        // popup and banner handlers.
        GameObject shopButton = Btn("Shop", hud, gm.Shop, () => shopPanel.SetActive(true), shop.inItem, () => shop.selectBtn("inItem"),
            gm.ShowPopup, gm.CallBridgeHideBanner);
        // The list holds the Setting, Shop and pause Restart buttons, in that order.
        gm.lstrButton_SE_RE.Add(gm.buttonPause_Setting.GetComponent<Button>());
        gm.lstrButton_SE_RE.Add(shopButton.GetComponent<Button>());
        gm.lstrButton_SE_RE.Add(pauseRestart.GetComponent<Button>());

        // tutorials: the first one (level 1, first play), the shadow one (level 4) and the skip one (level 8)
        TutorialManager tm = B.Go("TutorialManager", canvas).AddComponent<TutorialManager>();
        // The tutorial root starts hidden. Inside it, Bg2 and Hands are shown while Bg1 and Hands2
        // are hidden.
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
        // Texts 0 to 3 go under the first tutorial and 4 to 6 under the shadow-skip one. Only text
        // 1 starts active, and its lstText index equals its position in texts.
        for (int i = 0; i < texts.Length; i++)
        {
            Text t = B.Text("Text" + i, i < 4 ? tm.tutorial : tm.tutorial_shadow_skip, texts[i]);
            t.gameObject.SetActive(i == 1);
            tm.lstText.Add(t.gameObject);
        }
        // Three hands and two backgrounds, all hidden and listed in creation order.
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
        // The button is created before Guide, making it child 0. Its count text starts as "+" and
        // is a child of the button.
        Text count = B.Text(text, Btn(button, group, onClick), "+");
        ItemsInGame items = group.AddComponent<ItemsInGame>();
        items.guide = B.Go("Guide", group, false);
        B.Image("GuideGet", items.guide);
        B.Image("GuideUse", items.guide);
        // The skeleton must exist before SpineAnimOn reads it.
        B.Skeleton(group);
        SpineAnimOn(group);
        group.AddComponent<CheckInOut>();
        gm.lstGroupItems.Add(group);
        return count;
    }

    static GameObject Particles(string name, bool active)
    {
        // These are root objects, so Go gives them a plain Transform.
        GameObject go = B.Go(name, null, active);
        go.AddComponent<ParticleSystem>();
        return go;
    }
}
