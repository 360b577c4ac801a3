/*
 * Creates the objects and components that both scenes share, from single helpers up to whole
 * pop-ups. Go, Ui and Add make objects and fetch or add components; Sprite, Audio and SkeletonData
 * give named assets; Btn and OnClick attach click listeners in the order given. The larger
 * builders combine these. Popup gives an inactive object whose Panel acts on a Frame child, and
 * Effect gives an inactive coin effect that hides itself. ShopPanel, Skin and ItemRow assemble the
 * shop's tabs, ball skins, item rows and buy-coin dialog, writing each reference into ShopManager,
 * while Sounds fills SoundsManager's fields through SetField by reflection.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Build
{
    /// <summary>
    /// The index is the ball id. Skin uses it with skinPrices, and the game scene uses it for its
    /// sprite lists; for example, id 4 is DarkBall at 5000. Both arrays hold seven entries and must
    /// stay the same length.
    /// </summary>
    public static readonly string[] skins = { "NormalBall", "FireBall", "IceBall", "ThunderBall", "DarkBall", "LightBall", "PlantBall" };
    public static readonly int[] skinPrices = { 0, 2000, 2000, 2000, 5000, 5000, 5000 };

    /// <summary>
    /// An object under a parent with a RectTransform gets a RectTransform itself, so children of
    /// the Canvas stay UI. A root object, or a child of a plain Transform, keeps a plain Transform.
    /// </summary>
    public static GameObject Go(string name, GameObject parent = null, bool active = true)
    {
        bool rect = parent != null && parent.transform is RectTransform;
        GameObject go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // Passing false keeps the new object's local position, rotation and scale, so any
        // localPosition set later is relative to the parent.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        // Deactivation comes after parenting, and objects added under this one later stay hidden
        // with it.
        if (!active) go.SetActive(false);
        return go;
    }

    public static GameObject Ui(string name, GameObject parent = null, bool active = true)
    {
        // Unlike Go, this always adds a RectTransform, even for a root such as the Canvas.
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent.transform, false);
        if (!active) go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Returns the component already present when there is one, so repeated calls on one object
    /// share a single instance instead of stacking duplicates.
    /// </summary>
    public static T Add<T>(GameObject go) where T : Component => go.GetComponent<T>() ?? go.AddComponent<T>();

    public static GameObject Button(string name, GameObject parent, UnityAction onClick)
    {
        GameObject go = Go(name, parent);
        Add<Image>(go).sprite = Sprite(name);
        Button b = Add<Button>(go);
        // Btn passes null here and attaches its own listeners afterwards.
        if (onClick != null) b.onClick.AddListener(onClick);
        return go;
    }

    public static Text Text(string name, GameObject parent, string text = "")
    {
        Text t = Add<Text>(Go(name, parent));
        t.text = text;
        return t;
    }

    public static Image Image(string name, GameObject parent)
    {
        Image i = Add<Image>(Go(name, parent));
        i.sprite = Sprite(name);
        return i;
    }

    public static SkeletonGraphic Skeleton(GameObject go)
    {
        SkeletonGraphic s = Add<SkeletonGraphic>(go);
        s.skeletonDataAsset = SkeletonData();
        return s;
    }

    public static SkeletonDataAsset SkeletonData()
    {
        SkeletonDataAsset d = new SkeletonDataAsset { name = "placeholder" };
        // Registers the animations in, idle, out and click; the menu's setting button plays click
        // by name.
        return d.Add("in", 0.5f, ("end_in", 0.5f)).Add("idle", 1f).Add("out", 0.5f).Add("click", 0.3f);
    }

    public static Sprite Sprite(string name)
    {
        return new Sprite { name = name };
    }

    public static AudioSource Audio(string name, GameObject parent)
    {
        AudioSource a = Add<AudioSource>(Go(name, parent));
        a.clip = new AudioClip { name = name, length = 1f };
        return a;
    }

    public static void SetField(object target, string field, object value)
    {
        // Looks up instance fields whether public or not, so private fields of game components can
        // be filled.
        var f = target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
        // A misspelt field name throws with the type and field named as soon as the scene is
        // built, rather than leaving a reference unset.
        if (f == null) throw new System.MissingFieldException(target.GetType().Name, field);
        f.SetValue(target, value);
    }

    /// <summary>The shop pop-up (ball, item and coin dialogs, tab `open` open) and its buy-coin dialog, as both scenes hold them.</summary>
    public static GameObject ShopPanel(ShopManager shop, GameObject canvas, int open, out GameObject shopFrame)
    {
        GameObject shopPanel = Popup("ShopPanel", canvas, out shopFrame);
        // Only the dialog at index open starts active, and Coin always starts hidden. So open 0
        // shows DialogBall, open 1 shows DialogItem, and open 2 would leave all three hidden.
        shop.Shop = Go("DialogBall", shopFrame, open == 0);
        shop.Item = Go("DialogItem", shopFrame, open == 1);
        shop.Coin = Go("DialogCoin", shopFrame, false);
        // The order Shop, Item, Coin matches the tab indices 0 to 2 used by tabs, tabNames and
        // open.
        shop.lstDialog.AddRange(new[] { shop.Shop, shop.Item, shop.Coin });
        shop.bgSelected = Sprite("bgSelected");
        shop.bgNonSelect = Sprite("bgNonSelect");
        UnityAction[] tabs = { shop.inShop, shop.inItem, shop.inCoin };
        string[] tabNames = { "inShop", "inItem", "inCoin" };
        for (int i = 0; i < 3; i++)
        {
            // Copied into a local per iteration so that each tab's lambda selects its own name; a
            // lambda capturing i would see 3 after the loop.
            string tabName = tabNames[i];
            GameObject tab = Btn(tabName, shopFrame, tabs[i], () => shop.selectBtn(tabName));
            // Tabs sit at x -300, 0 and 300. The open tab is raised to y -760, while the others
            // sit at -788.
            tab.transform.localPosition = new Vector3(300 * (i - 1), i == open ? -760 : -788, 0);
            Image("Normal", tab).gameObject.SetActive(i != open);
            Image("Selected", tab).gameObject.SetActive(i == open);
            shop.lstButton.Add(tab);
        }
        // Adds one ball skin per entry of skins, in id order, under the ball dialog.
        for (int i = 0; i < skins.Length; i++)
            Skin(i, shop);
        // Each row returns its Count text, which is kept on ShopManager.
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
        // The buy-coin dialog is its own pop-up on the canvas, not a child of the shop panel, so
        // it can be shown while the shop is closed.
        shop.dialogBuyCoin = Popup("DialogBuyCoin", canvas, out GameObject buyCoin);
        shop.animMoreCoin = Skel("MoreCoinSkeleton", buyCoin);
        // SpineAnimOn reads the SkeletonGraphic, so it must come after Skel.
        SpineAnimOn(shop.animMoreCoin.gameObject);
        // Listener order: show the shop panel, switch to the coin dialog, mark the inCoin tab,
        // then close the buy-coin dialog.
        shop.btnBuyCoin = Btn("ShowDialog DialogCoin", buyCoin, () => shopPanel.SetActive(true), () => shop.ShowDialog("DialogCoin"),
            () => shop.selectBtn("inCoin"), () => Close(shop.dialogBuyCoin));
        DOTweenAnimation punch = shop.btnBuyCoin.AddComponent<DOTweenAnimation>();
        punch.id = "buyCoin";
        punch.duration = 0.5f;
        Btn("Close", shop.dialogBuyCoin, () => Close(shop.dialogBuyCoin));
        return shopPanel;
    }

    public static SoundsManager Sounds(GameObject canvas)
    {
        SoundsManager sounds = Go("SoundsManager", canvas).AddComponent<SoundsManager>();
        // The menu music comes first and the game music second. The field is private, hence
        // SetField.
        SetField(sounds, "lstPrefabMusics", new List<GameObject> { MusicPrefab("MenuMusic"), MusicPrefab("GameMusic") });
        foreach (string s in new[] { "imgMusicOn", "imgMusicOff", "imgSoundOn", "imgSoundOff" })
            SetField(sounds, s, Sprite(s));
        var lstSounds = new List<AudioSource>();
        // One audio source per sound, created as children of the manager and stored in this order.
        foreach (string s in new[] { "Button", "Win", "BallBreak", "BuyCoin", "Hint", "Ball", "Pause", "popUp" })
            lstSounds.Add(Audio(s, sounds.gameObject));
        SetField(sounds, "lstSounds", lstSounds);
        return sounds;
    }

    /// <summary>A ball skin: the object named after its owned key, with a Button (select) that is
    /// the parent of bgSelect, the buy and select buttons.</summary>
    public static void Skin(int id, ShopManager shop)
    {
        GameObject skin = Btn(skins[id], shop.Shop);
        // The skin's own Button starts disabled, so the SelectBall listener added at the end of
        // this method only matters once something enables it.
        skin.GetComponent<Button>().enabled = false;
        BuyBall ball = skin.AddComponent<BuyBall>();
        ball.IDBall = id;
        ball.bgSelect = Image("bgSelect", skin).gameObject;
        Image("Ball", skin);
        int price = skinPrices[id];
        // The button name shows the price from the parallel table; for example, id 2 gives
        // "GetBall 2000".
        ball.btnBuy = Btn("GetBall " + price, skin, () => ball.GetBall(price));
        ball.btnSelect = Btn("SelectBall", skin, ball.SelectBall);
        Image("Selected", ball.btnSelect);
        // Ball 0 costs 0 and starts with select shown and buy hidden; every other ball starts the
        // other way round.
        if (id == 0)
            ball.btnBuy.SetActive(false);
        else
            ball.btnSelect.SetActive(false);
        // Only LightBall (id 5) and PlantBall (id 6) get an extra Follow or Subscribe button.
        if (id == 5) Btn("Follow", skin, ball.Follow);
        if (id == 6) Btn("Subscribe", skin, ball.Subscribe);
        OnClick(skin, ball.SelectBall);
        // The three lists grow in id order, so each list's index equals the ball id.
        shop.lstButtonSelected.Add(ball.btnSelect);
        shop.lstBGSelected.Add(ball.bgSelect);
        shop.lstBG.Add(skin);
    }

    public static Text ItemRow(string name, GameObject parent, Action<int> buy)
    {
        // The row is named after the first word minus its first three letters: "GetHint 1" gives
        // "Hint", so the row is "HintRow". A first word shorter than three characters would throw.
        GameObject row = Go(name.Split(' ')[0].Substring(3) + "Row", parent);
        Image("Icon", row);
        Btn(name, row, () => buy(1));
        return Text("Count", row, "0");
    }

    public static GameObject MusicPrefab(string name)
    {
        GameObject go = Go(name);
        go.tag = "Music";
        go.AddComponent<AudioSource>().loop = true;
        go.AddComponent<Music>().isActiveMusic = true;
        // Returns what Host.Asset hands back for the built object.
        return Host.Asset(go);
    }

    public static GameObject Btn(string name, GameObject parent, params UnityAction[] calls)
    {
        // Builds the button with no listener, then appends the calls; UnityEvent invokes them in
        // the order they were added.
        GameObject go = Button(name, parent, null);
        OnClick(go, calls);
        return go;
    }

    public static void OnClick(GameObject go, params UnityAction[] calls)
    {
        // Reuses an existing Button, so later calls append to the same onClick list.
        Button button = go.GetComponent<Button>() ?? go.AddComponent<Button>();
        foreach (UnityAction call in calls)
            button.onClick.AddListener(call);
    }

    public static GameObject OnOff(GameObject button)
    {
        Image("On", button);
        Image("Off", button).gameObject.SetActive(false);
        return button;
    }

    public static SkeletonGraphic Skel(string name, GameObject parent) => Skeleton(Go(name, parent));

    public static GameObject SpineAnimOn(GameObject go)
    {
        // Needs a SkeletonGraphic already on the object, otherwise anim is set to null.
        go.AddComponent<SpineAnim>().anim = go.GetComponent<SkeletonGraphic>();
        return go;
    }

    /// <summary>An inactive pop-up with Panel (tweening its Frame) and a UIAppear title.</summary>
    public static GameObject Popup(string name, GameObject parent, out GameObject frame)
    {
        // Starts inactive; the caller shows it with SetActive(true).
        GameObject go = Go(name, parent, false);
        go.AddComponent<CanvasGroup>();
        frame = Go("Frame", go);
        // The Panel is given the Frame child rather than the whole pop-up.
        go.AddComponent<Panel>().parent = frame.transform;
        Image("Title", frame).gameObject.AddComponent<UIAppear>();
        return go;
    }

    /// <summary>
    /// Works only on objects that carry a Panel, such as those from Popup; on anything else
    /// GetComponent gives null and the call throws.
    /// </summary>
    public static void Close(GameObject popup) => popup.GetComponent<Panel>().Close();

    /// <summary>An inactive effect; once shown, its engine clip calls WaitForDeactive.Deactive.</summary>
    public static GameObject Effect(string name, GameObject parent)
    {
        GameObject go = Go(name, parent, false);
        Image("Coins", go);
        Animation clip = go.AddComponent<Animation>();
        // The clip lasts 1 s, and the Deactive event at 0.9 s plus the 0.1 s wait also add up to 1
        // s.
        clip.length = 1;
        clip.eventFunction = "Deactive";
        clip.eventTime = 0.9f;
        WaitForDeactive wait = go.AddComponent<WaitForDeactive>();
        wait.delay = 0.1f;
        wait.targetObject = go;
        return go;
    }
}
