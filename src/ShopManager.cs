/*
 * Runs the shop screen: switching between three tab dialogs, spending coins on four kinds of
 * items, and granting coins after rewarded-video or pack purchases handled through Bridge. Coin
 * and item counts live in PlayerPrefs keys (sumCoin, sumShadow, sumSkipLV, sumSkipBall, sumHint),
 * and each change writes the key and refreshes the matching Text. Coin grants go in a UnityEvent
 * handed to Bridge. When that event fires, its listener only enqueues the real work on
 * ExecuteOnMainThread, and Update drains the queue. Spending methods also refresh GameManager and
 * ShowInfoItem depending on the active scene's build index.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it points at the ShopManager that woke most recently.
    /// </summary>
    public static ShopManager instance;
    public GameObject Item, Coin, Shop;
    public List<GameObject> lstButton = new List<GameObject>();
    public List<GameObject> lstDialog = new List<GameObject>();
    public List<GameObject> lstButtonSelected = new List<GameObject>();
    public List<GameObject> lstBGSelected = new List<GameObject>();
    public List<GameObject> lstBG = new List<GameObject>();
    /// <summary>
    /// A thread-safe queue filled by purchase callbacks and emptied every frame in Update, so a
    /// callback raised off the main thread still has its Unity calls run from Update.
    /// </summary>
    public System.Collections.Concurrent.ConcurrentQueue<System.Action> ExecuteOnMainThread = new System.Collections.Concurrent.ConcurrentQueue<System.Action>();

    public GameObject dialogBuyCoin;
    public GameObject btnBuyCoin;
    public SkeletonGraphic animMoreCoin;

    public Text sumShadow, sumSkipLV, sumSkipball, sumHint;
    public Sprite bgSelected;
    public Sprite bgNonSelect;

    public GameObject EffCoinFree, EffCoin1, EffCoin2, EffCoin3, EffCoin4, EffCoin5, EffCoin6;
    public GameObject EffCoinPanel;

    public void Awake()
    {
        instance = this;
    }

    void Start()
    {
        setText();
    }

    /// <summary>
    /// Keys that were never written read as 0, so a fresh install shows 0 for every count.
    /// </summary>
    public void setText()
    {
        sumShadow.text = PlayerPrefs.GetInt("sumShadow").ToString();
        sumSkipLV.text = PlayerPrefs.GetInt("sumSkipLV").ToString();
        sumSkipball.text = PlayerPrefs.GetInt("sumSkipBall").ToString();
        sumHint.text = PlayerPrefs.GetInt("sumHint").ToString();
    }

    void Update()
    {
        // Runs every queued action in this frame, including any that are enqueued while the loop
        // is running.
        while (ExecuteOnMainThread.TryDequeue(out System.Action action))
        {
            action.Invoke();
        }
    }

    /// <summary>
    /// The tab methods share one layout rule: the active tab's button sits at y -760 and the other
    /// two at -788, 28 units lower. The item tab shows dialog 1, the ball tab dialog 0 and the gold
    /// tab dialog 2, so lstDialog and lstButton each need at least three entries.
    /// </summary>
    public void inItem()
    {
        lstDialog[1].SetActive(true);
        lstDialog[2].SetActive(false);
        lstDialog[0].SetActive(false);

        lstButton[0].transform.localPosition = new Vector3(-300, -788, 0);
        lstButton[1].transform.localPosition = new Vector3(0, -760, 0);
        lstButton[2].transform.localPosition = new Vector3(300, -788, 0);
        // Each tab switch also reports the press to Bridge.
        Bridge.instance.ShopItemPressed();
    }

    public void inShop()
    {
        lstDialog[0].SetActive(true);
        lstDialog[1].SetActive(false);
        lstDialog[2].SetActive(false);

        lstButton[0].transform.localPosition = new Vector3(-300, -760, 0);
        lstButton[1].transform.localPosition = new Vector3(0, -788, 0);
        lstButton[2].transform.localPosition = new Vector3(300, -788, 0);
        Bridge.instance.ShopBallPressed();
    }

    public void inCoin()
    {
        lstDialog[1].SetActive(false);
        lstDialog[0].SetActive(false);
        lstDialog[2].SetActive(true);

        lstButton[0].transform.localPosition = new Vector3(-300, -788, 0);
        lstButton[1].transform.localPosition = new Vector3(0, -788, 0);
        lstButton[2].transform.localPosition = new Vector3(300, -760, 0);
        Bridge.instance.ShopGoldPressed();
    }

    /// <summary>
    /// Matches by GameObject name, and every dialog with a different name is hidden, so a name that
    /// matches none hides them all.
    /// </summary>
    public void ShowDialog(string name)
    {
        foreach (var item in lstDialog)
        {
            if (name == item.name)
            {
                item.SetActive(true);
            }
            else
            {
                item.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Child 1 of a button is its selected look and child 0 its normal look. The named button shows
    /// child 1, and all others show child 0.
    /// </summary>
    public void selectBtn(string name)
    {
        foreach (var item in lstButton)
        {
            if (name == item.name)
            {
                item.transform.GetChild(0).gameObject.SetActive(false);
                item.transform.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                item.transform.GetChild(1).gameObject.SetActive(false);
                item.transform.GetChild(0).gameObject.SetActive(true);
            }

        }
    }

    /// <summary>
    /// Costs 1000 coins and adds num shadow items. With sumCoin 1200, the coin text becomes "200",
    /// which is parsed back and saved, so the label and the stored value agree. Below 1000 nothing
    /// is charged, and the buy-coin dialog opens with its "in" animation and the "buyCoin" tween
    /// restarted.
    /// </summary>
    public void GetShadownball(int num)
    {
        int gold = 1000;

        if (PlayerPrefs.GetInt("sumCoin") >= gold)
        {

            CoinManager.instance.txtCoin.text = (PlayerPrefs.GetInt("sumCoin") - gold).ToString();
            // int.Parse gets text that was just built from an int, so it matches the computed
            // balance.
            PlayerPrefs.SetInt("sumCoin", int.Parse(CoinManager.instance.txtCoin.text));

            PlayerPrefs.SetInt("sumShadow", PlayerPrefs.GetInt("sumShadow") + num);
            sumShadow.text = PlayerPrefs.GetInt("sumShadow").ToString();
            Bridge.instance.ShadowBall_GoldPurchase();
        }
        else
        {
            dialogBuyCoin.SetActive(true);
            animMoreCoin.GetComponent<SpineAnim>().Anim_Click("in");
            instance.btnBuyCoin.GetComponent<DOTweenAnimation>().DORestartById("buyCoin");
        }

        // Runs whether or not the purchase went through. Scene 1 refreshes the game's skill balls,
        // and any scene but 0 refreshes the ShowInfoItem counts, which needs ShowInfoItem.instance
        // to be set in that scene.
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            GameManager.instance.SetSkillBalls();
        }

        if (SceneManager.GetActiveScene().buildIndex != 0)
        {
            ShowInfoItem.instance.ShowInfo();
        }
    }

    /// <summary>
    /// Follows the GetShadownball flow at 5000 coins and adds to sumSkipLV.
    /// </summary>
    public void GetSkipLevel(int num)
    {
        int gold = 5000;

        if (PlayerPrefs.GetInt("sumCoin") >= gold)
        {
            CoinManager.instance.txtCoin.text = (PlayerPrefs.GetInt("sumCoin") - gold).ToString();
            PlayerPrefs.SetInt("sumCoin", int.Parse(CoinManager.instance.txtCoin.text));

            PlayerPrefs.SetInt("sumSkipLV", PlayerPrefs.GetInt("sumSkipLV") + num);
            sumSkipLV.text = PlayerPrefs.GetInt("sumSkipLV").ToString();
            Bridge.instance.SkipLevel_GoldPurchase();
        }
        else
        {
            dialogBuyCoin.SetActive(true);
            animMoreCoin.GetComponent<SpineAnim>().Anim_Click("in");
            instance.btnBuyCoin.GetComponent<DOTweenAnimation>().DORestartById("buyCoin");
        }

        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            GameManager.instance.SetSkillBalls();
        }

        if (SceneManager.GetActiveScene().buildIndex != 0)
        {
            ShowInfoItem.instance.ShowInfo();
        }

    }

    /// <summary>
    /// Follows the same flow at 1000 coins and adds to sumSkipBall. The key has a capital B while
    /// the Text field is named sumSkipball.
    /// </summary>
    public void GetSkipBall(int num)
    {
        int gold = 1000;

        if (PlayerPrefs.GetInt("sumCoin") >= gold)
        {
            CoinManager.instance.txtCoin.text = (PlayerPrefs.GetInt("sumCoin") - gold).ToString();
            PlayerPrefs.SetInt("sumCoin", int.Parse(CoinManager.instance.txtCoin.text));

            PlayerPrefs.SetInt("sumSkipBall", PlayerPrefs.GetInt("sumSkipBall") + num);
            sumSkipball.text = PlayerPrefs.GetInt("sumSkipBall").ToString();
            Bridge.instance.SkipBall_GoldPurchase();
        }
        else
        {
            dialogBuyCoin.SetActive(true);
            animMoreCoin.GetComponent<SpineAnim>().Anim_Click("in");
            instance.btnBuyCoin.GetComponent<DOTweenAnimation>().DORestartById("buyCoin");
        }
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            GameManager.instance.SetSkillBalls();
        }

        if (SceneManager.GetActiveScene().buildIndex != 0)
        {
            ShowInfoItem.instance.ShowInfo();
        }
    }

    /// <summary>
    /// Follows the same flow at 2000 coins and adds to sumHint.
    /// </summary>
    public void GetHint(int num)
    {
        int gold = 2000;

        if (PlayerPrefs.GetInt("sumCoin") >= gold)
        {
            CoinManager.instance.txtCoin.text = (PlayerPrefs.GetInt("sumCoin") - gold).ToString();
            PlayerPrefs.SetInt("sumCoin", int.Parse(CoinManager.instance.txtCoin.text));

            PlayerPrefs.SetInt("sumHint", PlayerPrefs.GetInt("sumHint") + num);
            sumHint.text = PlayerPrefs.GetInt("sumHint").ToString();
            Bridge.instance.Hint_GoldPurchase();
        }
        else
        {
            dialogBuyCoin.SetActive(true);
            animMoreCoin.GetComponent<SpineAnim>().Anim_Click("in");
            instance.btnBuyCoin.GetComponent<DOTweenAnimation>().DORestartById("buyCoin");
        }

        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            GameManager.instance.SetSkillBalls();
        }

        if (SceneManager.GetActiveScene().buildIndex != 0)
        {
            ShowInfoItem.instance.ShowInfo();
        }
    }

    /// <summary>
    /// Grants 500 coins only when Bridge invokes the event, not when this method returns. The
    /// listener runs on whatever thread Bridge calls it from, so it only enqueues. Update later
    /// shows the coin effect, plays the sounds, adds the coins and reports FreeGoldShop_Rewarded.
    /// </summary>
    public void GetFreeCoin()
    {
        UnityEvent e = new UnityEvent();
        e.AddListener(new UnityAction(() =>
       {
           ExecuteOnMainThread.Enqueue(new System.Action(() =>
           {
               EffCoinFree.SetActive(true);
               SoundsManager.instance.SoundCoins();
               // Adds through the text the same way the spend methods subtract: a stored 300
               // becomes "800", and then 800 is saved.
               CoinManager.instance.txtCoin.text = (PlayerPrefs.GetInt("sumCoin") + 500).ToString();
               PlayerPrefs.SetInt("sumCoin", int.Parse(CoinManager.instance.txtCoin.text));

               SoundsManager.instance.Sounds("BuyCoin");
               Bridge.instance.FreeGoldShop_Rewarded();
           }));
       }));
        Bridge.instance.ShowUnskipableVideo(e);
    }

    /// <summary>
    /// Each pack grant follows the GetFreeCoin pattern with a fixed amount: 3000, 11000, 21000,
    /// 35000, 70000 and 155000 for packs 1 to 6, each shown by its own EffCoin object.
    /// </summary>
    public void BuyCoin1()
    {
        UnityEvent e = new UnityEvent();
        e.AddListener(new UnityAction(() =>
        {
            ExecuteOnMainThread.Enqueue(new System.Action(() =>
            {
                EffCoin1.SetActive(true);
                SoundsManager.instance.SoundCoins();
                CoinManager.instance.txtCoin.text = (PlayerPrefs.GetInt("sumCoin") + 3000).ToString();
                PlayerPrefs.SetInt("sumCoin", int.Parse(CoinManager.instance.txtCoin.text));
            }));
        }));
        Bridge.instance.BuyPack1(e);
    }

    public void BuyCoin2()
    {
        UnityEvent e = new UnityEvent();
        e.AddListener(new UnityAction(() =>
        {
            ExecuteOnMainThread.Enqueue(new System.Action(() =>
            {
                EffCoin2.SetActive(true);
                // Only pack 2 also turns on EffCoinPanel.
                EffCoinPanel.SetActive(true);
                SoundsManager.instance.SoundCoins();
                CoinManager.instance.txtCoin.text = (PlayerPrefs.GetInt("sumCoin") + 11000).ToString();
                PlayerPrefs.SetInt("sumCoin", int.Parse(CoinManager.instance.txtCoin.text));
            }));
        }));
        Bridge.instance.BuyPack2(e);
    }

    public void BuyCoin3()
    {
        UnityEvent e = new UnityEvent();
        e.AddListener(new UnityAction(() =>
        {
            ExecuteOnMainThread.Enqueue(new System.Action(() =>
            {
                EffCoin3.SetActive(true);
                SoundsManager.instance.SoundCoins();
                // Only pack 3 closes the buy-coin dialog if it is open.
                if (dialogBuyCoin.activeInHierarchy)
                {
                    dialogBuyCoin.SetActive(false);
                }
                CoinManager.instance.txtCoin.text = (PlayerPrefs.GetInt("sumCoin") + 21000).ToString();
                PlayerPrefs.SetInt("sumCoin", int.Parse(CoinManager.instance.txtCoin.text));
            }));
        }));
        Bridge.instance.BuyPack3(e);
    }

    public void BuyCoin4()
    {
        UnityEvent e = new UnityEvent();
        e.AddListener(new UnityAction(() =>
        {
            ExecuteOnMainThread.Enqueue(new System.Action(() =>
            {
                EffCoin4.SetActive(true);
                SoundsManager.instance.SoundCoins();
                CoinManager.instance.txtCoin.text = (PlayerPrefs.GetInt("sumCoin") + 35000).ToString();
                PlayerPrefs.SetInt("sumCoin", int.Parse(CoinManager.instance.txtCoin.text));
            }));
        }));
        Bridge.instance.BuyPack4(e);
    }

    public void BuyCoin5()
    {
        UnityEvent e = new UnityEvent();
        e.AddListener(new UnityAction(() =>
        {
            ExecuteOnMainThread.Enqueue(new System.Action(() =>
            {
                EffCoin5.SetActive(true);
                SoundsManager.instance.SoundCoins();
                CoinManager.instance.txtCoin.text = (PlayerPrefs.GetInt("sumCoin") + 70000).ToString();
                PlayerPrefs.SetInt("sumCoin", int.Parse(CoinManager.instance.txtCoin.text));
            }));
        }));
        Bridge.instance.BuyPack5(e);
    }

    public void BuyCoin6()
    {
        UnityEvent e = new UnityEvent();
        e.AddListener(new UnityAction(() =>
        {
            ExecuteOnMainThread.Enqueue(new System.Action(() =>
            {
                EffCoin6.SetActive(true);
                SoundsManager.instance.SoundCoins();
                CoinManager.instance.txtCoin.text = (PlayerPrefs.GetInt("sumCoin") + 155000).ToString();
                PlayerPrefs.SetInt("sumCoin", int.Parse(CoinManager.instance.txtCoin.text));
            }));
        }));
        Bridge.instance.BuyPack6(e);
    }
}
