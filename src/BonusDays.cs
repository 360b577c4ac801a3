/*
 * Shows a bonus dialog with an amount and four times that amount. RecieveBonus stores the amount
 * in currentGold, TakeGold adds it to the "sumCoin" pref, and TakeGoldx4 passes four times it to
 * GameMenu.
 */
using UnityEngine;
using UnityEngine.UI;

public class BonusDays : MonoBehaviour
{
    public static BonusDays instance;

    public Text txtBonus;
    public Text txtBonusX4;
    public GameObject dialogBonus;

    public GameObject camBlur;
    public GameObject ball1, ball2;

    public int currentGold;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void RecieveBonus(int gold)
    {
        currentGold = gold;
        dialogBonus.SetActive(true);
        txtBonus.text = gold.ToString();
        // For example, gold 50 shows 50 and 200, while currentGold keeps 50 and both take methods
        // work from it.
        txtBonusX4.text = (gold * 4).ToString();
    }

    public void TakeGold()
    {
        PlayerPrefs.SetInt("sumCoin", PlayerPrefs.GetInt("sumCoin") + currentGold);
        SoundsManager.instance.SoundCoins();
    }

    public void TakeGoldx4()
    {
        GameMenu.instance.OffLineBonus(currentGold * 4);
    }
}
