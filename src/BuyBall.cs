/*
 * Handles one shop item for a ball type, using PlayerPrefs keys for the selected type ("IDBall"),
 * the coin total ("sumCoin"), ownership (keyed by the GameObject's name) and skill counts. GetBall
 * charges coins, marks the item owned and selected, and notifies Bridge. SelectBall switches to an
 * owned item without a charge. When the active scene has build index 1, both also reapply the type
 * to every ball in SpawnBalls and reset the skill counts. SetStatus keeps the highlight in line
 * with the stored selection.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BuyBall : MonoBehaviour {
    /// <summary>
    /// Uses the same 0–6 values that Ball.SetIDBall maps to ball types.
    /// </summary>
    public int IDBall;
    public GameObject btnBuy, btnSelect, bgSelect;

    void Awake() {
        // Makes sure "IDBall" exists, so a fresh install starts on type 0.
        if (!PlayerPrefs.HasKey("IDBall")) {
            PlayerPrefs.SetInt("IDBall", 0);
        }
    }

    void Start() {
        // Ownership is stored under this object's name, so each shop item needs a unique name.
        if (PlayerPrefs.HasKey(name) && btnBuy != null) {
            btnBuy.SetActive(false);
            btnSelect.SetActive(true);
        }

        SetStatus();
    }

    // Update is called once per frame
    void Update() {
    }

    #region BUTTON EVENTS

    public void GetBall(int coin) {
        // The check is ">=", so an exact balance is enough: 500 coins for a 500-coin price leaves
        // 0. Only IDs 1–6 trigger a Bridge purchase call.
        if (PlayerPrefs.GetInt("sumCoin") >= coin) {
            PlayerPrefs.SetInt("IDBall", IDBall);

            if (PlayerPrefs.GetInt("IDBall") == 1) {
                Bridge.instance.FireBall_Purchase();
            }
            else if (PlayerPrefs.GetInt("IDBall") == 2) {
                Bridge.instance.IceBall_Purchase();
            }
            else if (PlayerPrefs.GetInt("IDBall") == 3) {
                Bridge.instance.ThunderBall_Purchase();
            }
            else if (PlayerPrefs.GetInt("IDBall") == 4) {
                Bridge.instance.DarkBall_Purchase();
            }
            else if (PlayerPrefs.GetInt("IDBall") == 5) {
                Bridge.instance.LightBall_Purchase();
            }
            else if (PlayerPrefs.GetInt("IDBall") == 6) {
                Bridge.instance.PlantBall_Purchase();
            }

            // Every item's highlight is cleared before this item is marked selected.
            ShopManager.instance.lstBGSelected.ForEach(s => s.SetActive(false));
            ShopManager.instance.lstButtonSelected.ForEach(s => s.transform.GetChild(0).gameObject.SetActive(false));

            btnBuy.SetActive(false);
            btnSelect.SetActive(true);
            bgSelect.SetActive(true);
            btnSelect.transform.GetChild(0).gameObject.SetActive(true);

            bgSelect.transform.parent.GetComponent<Button>().enabled = true;
            PlayerPrefs.SetInt(name, 1);

            // The new balance is written to the coin text and then parsed back into "sumCoin", so
            // the stored and shown values match. For example, 1200 − 300 shows "900" and stores
            // 900.
            CoinManager.instance.txtCoin.text = (PlayerPrefs.GetInt("sumCoin") - coin).ToString();
            PlayerPrefs.SetInt("sumCoin", int.Parse(CoinManager.instance.txtCoin.text));

            // The in-game balls and their skills are refreshed only in the scene at build index 1.
            if (SceneManager.GetActiveScene().buildIndex == 1) {
            GameManager.instance.SetSkillBalls();
            SpawnBalls.instance.SetDots_Ball();
            // SetIDBall has to run before SetImageBall, because the sprite is chosen from proBall.
            SpawnBalls.instance.lstBall.ForEach(s => s.GetComponent<Ball>().SetIDBall());
            SpawnBalls.instance.lstBall.ForEach(s => s.GetComponent<Ball>().SetImageBall());
            foreach (var item in SpawnBalls.instance.lstBall) {
                if (item.activeInHierarchy) {
                    item.GetComponent<Ball>().Eff_Move();
                }
            }

            ResetSkillBall();
            }
        }
        else {
            // Without enough coins, the buy-coin dialog opens with its "in" animation and the
            // "buyCoin" tween restarts.
            ShopManager.instance.dialogBuyCoin.SetActive(true);
            ShopManager.instance.animMoreCoin.GetComponent<SpineAnim>().Anim_Click("in");
            ShopManager.instance.btnBuyCoin.GetComponent<DG.Tweening.DOTweenAnimation>().DORestartById("buyCoin");
        }
    }

    public void SelectBall() {
        ShopManager.instance.lstButtonSelected.ForEach(s => s.transform.GetChild(0).gameObject.SetActive(false));
        ShopManager.instance.lstBGSelected.ForEach(s => s.SetActive(false));

        // Highlights are cleared either way, but the selection changes only if the buy button is
        // hidden, that is, the item is owned.
        if (!btnBuy.activeInHierarchy) //CHECK IF NOT ACTIVE BTNBUY IS SHOP
        {
            PlayerPrefs.SetInt("IDBall", IDBall);
            SetStatus();
            if (SceneManager.GetActiveScene().buildIndex == 1) {
                GameManager.instance.SetSkillBalls();
                SpawnBalls.instance.SetDots_Ball();
                SpawnBalls.instance.lstBall.ForEach(s => s.GetComponent<Ball>().SetIDBall());
                SpawnBalls.instance.lstBall.ForEach(s => s.GetComponent<Ball>().SetImageBall());
                foreach (var item in SpawnBalls.instance.lstBall) {
                    if (item.activeInHierarchy) {
                        item.GetComponent<Ball>().Eff_Move();
                    }
                }

                ResetSkillBall();
            }
        }
    }

    #endregion

    #region SKILL

    /// <summary>
    /// Sets the three skill counters for the selected type, for example type 4 gives shadow 2 and
    /// the others 0. An unmapped ID leaves the keys unchanged, but ShowInfo still runs.
    /// </summary>
    void ResetSkillBall() {
        if (PlayerPrefs.GetInt("IDBall") == 0) {
            PlayerPrefs.SetInt("skillBallHint", 0);
            PlayerPrefs.SetInt("skillBallSkip", 0);
            PlayerPrefs.SetInt("skillBallShadow", 0);
        }
        else if (PlayerPrefs.GetInt("IDBall") == 1) {
            PlayerPrefs.SetInt("skillBallHint", 0);
            PlayerPrefs.SetInt("skillBallSkip", 0);
            PlayerPrefs.SetInt("skillBallShadow", 1);
        }
        else if (PlayerPrefs.GetInt("IDBall") == 2) {
            PlayerPrefs.SetInt("skillBallHint", 1);
            PlayerPrefs.SetInt("skillBallSkip", 0);
            PlayerPrefs.SetInt("skillBallShadow", 0);
        }
        else if (PlayerPrefs.GetInt("IDBall") == 3) {
            PlayerPrefs.SetInt("skillBallHint", 0);
            PlayerPrefs.SetInt("skillBallSkip", 1);
            PlayerPrefs.SetInt("skillBallShadow", 0);
        }
        else if (PlayerPrefs.GetInt("IDBall") == 4) {
            PlayerPrefs.SetInt("skillBallHint", 0);
            PlayerPrefs.SetInt("skillBallSkip", 0);
            PlayerPrefs.SetInt("skillBallShadow", 2);
        }
        else if (PlayerPrefs.GetInt("IDBall") == 5) {
            PlayerPrefs.SetInt("skillBallHint", 2);
            PlayerPrefs.SetInt("skillBallSkip", 0);
            PlayerPrefs.SetInt("skillBallShadow", 0);
        }
        else if (PlayerPrefs.GetInt("IDBall") == 6) {
            PlayerPrefs.SetInt("skillBallHint", 0);
            PlayerPrefs.SetInt("skillBallSkip", 2);
            PlayerPrefs.SetInt("skillBallShadow", 0);
        }

        ShowInfoItem.instance.ShowInfo();
    }

    #endregion

    #region SET STATUS

    public void SetStatus() {
        // The highlight follows whether the stored selection equals this item's IDBall.
        if (PlayerPrefs.GetInt("IDBall") == IDBall) {
            btnSelect.transform.GetChild(0).gameObject.SetActive(true);
            bgSelect.SetActive(true);
        }
        else {
            btnSelect.transform.GetChild(0).gameObject.SetActive(false);
            bgSelect.SetActive(false);
        }

        //bgSelect of button item in shop
        if (!btnBuy.activeInHierarchy) {
            // Once the buy button is hidden, the item's parent button is enabled so it can be
            // selected.
            bgSelect.transform.parent.GetComponent<Button>().enabled = true;
        }
    }

    #endregion

    #region SOCIAL

    public void Follow() {
        // Unlocks the item without charging coins and leaves the current selection unchanged.
        // Subscribe does the same.
        PlayerPrefs.SetInt(name, 1);
        btnBuy.SetActive(false);
        btnSelect.SetActive(true);
    }

    public void Subscribe() {
        PlayerPrefs.SetInt(name, 1);
        btnBuy.SetActive(false);
        btnSelect.SetActive(true);
    }

    #endregion
}
