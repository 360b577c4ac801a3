/*
 * Shows and spends four item counts held in PlayerPrefs. Each count is a stored purchase count
 * (sumShadow, sumSkipLV, sumSkipBall, sumHint), and for three of them a skillBall count is added.
 * ShowInfo writes each total to its Text, or "+" when the total is zero or less. Each Use method
 * removes one unit when the total is positive and then calls ShowInfo, and ShopManager calls
 * ShowInfo after its purchases.
 */
using UnityEngine;
using UnityEngine.UI;
public class ShowInfoItem : MonoBehaviour
{
    public static ShowInfoItem instance;
    public Text txtShadow, txtSkipLV, txtSkipBall, txtHint;

    public GameObject shop;
    void Start()
    {
        // instance is assigned in Start, not Awake, so ShowInfo calls from other objects need this
        // Start to have run first.
        instance = this;
        ShowInfo();
    }

    public void ShowInfo()
    {
        // Example: sumShadow 2 and skillBallShadow 1 show "3".
        if (PlayerPrefs.GetInt("sumShadow") + PlayerPrefs.GetInt("skillBallShadow") > 0)
        {
            txtShadow.text = (PlayerPrefs.GetInt("sumShadow") + PlayerPrefs.GetInt("skillBallShadow")).ToString();
        }
        else
        {
            txtShadow.text = "+";
        }

        // Skip level has no skillBall count added to it.
        if (PlayerPrefs.GetInt("sumSkipLV") > 0)
        {
            txtSkipLV.text = PlayerPrefs.GetInt("sumSkipLV").ToString();
        }
        else
        {
            txtSkipLV.text = "+";
        }

        if (PlayerPrefs.GetInt("sumSkipBall") + PlayerPrefs.GetInt("skillBallSkip") > 0)
        {
            txtSkipBall.text = (PlayerPrefs.GetInt("sumSkipBall") + PlayerPrefs.GetInt("skillBallSkip")).ToString();
        }
        else
        {
            txtSkipBall.text = "+";
        }

        if (PlayerPrefs.GetInt("sumHint") + PlayerPrefs.GetInt("skillBallHint") > 0)
        {
            txtHint.text = (PlayerPrefs.GetInt("sumHint") + PlayerPrefs.GetInt("skillBallHint")).ToString();
        }
        else
        {
            txtHint.text = "+";
        }
    }

    /// <summary>
    /// The skillBall count is spent before the purchased one: with skillBallShadow 1 and sumShadow
    /// 2, one call leaves 0 and 2.
    /// </summary>
    public void UseShadown()
    {
        if (PlayerPrefs.GetInt("sumShadow") + PlayerPrefs.GetInt("skillBallShadow") > 0)
        {
            if (PlayerPrefs.GetInt("skillBallShadow") > 0)
            {
                PlayerPrefs.SetInt("skillBallShadow", PlayerPrefs.GetInt("skillBallShadow") - 1);
            }
            else if (PlayerPrefs.GetInt("sumShadow") > 0)
            {
                PlayerPrefs.SetInt("sumShadow", PlayerPrefs.GetInt("sumShadow") - 1);
            }

        }
        ShowInfo();
    }

    public void UseSkipLV()
    {
        if (PlayerPrefs.GetInt("sumSkipLV") > 0)
        {
            // Subtracts from the displayed number, which ShowInfo sets from sumSkipLV whenever
            // that is positive, so it equals the stored count while the two stay in step.
            PlayerPrefs.SetInt("sumSkipLV", int.Parse(txtSkipLV.text) - 1);
            txtHint.transform.parent.GetComponent<Button>().enabled = true;
        }
        ShowInfo();
    }

    public void UseSkipBall()
    {
        if (PlayerPrefs.GetInt("sumSkipBall") + PlayerPrefs.GetInt("skillBallSkip") > 0)
        {
            if (PlayerPrefs.GetInt("skillBallSkip") > 0)
            {
                PlayerPrefs.SetInt("skillBallSkip", PlayerPrefs.GetInt("skillBallSkip") - 1);
            }
            else if (PlayerPrefs.GetInt("sumSkipBall") > 0)
            {
                PlayerPrefs.SetInt("sumSkipBall", PlayerPrefs.GetInt("sumSkipBall") - 1);
            }
            // Using a skip level or a skip ball enables the Button on txtHint's parent, and using
            // a hint disables it.
            txtHint.transform.parent.GetComponent<Button>().enabled = true;
        }
        ShowInfo();
    }

    public void UseHint()
    {
        if (PlayerPrefs.GetInt("sumHint") + PlayerPrefs.GetInt("skillBallHint") > 0)
        {
            if (PlayerPrefs.GetInt("skillBallHint") > 0)
            {
                PlayerPrefs.SetInt("skillBallHint", PlayerPrefs.GetInt("skillBallHint") - 1);
            }
            else if (PlayerPrefs.GetInt("sumHint") > 0)
            {
                PlayerPrefs.SetInt("sumHint", PlayerPrefs.GetInt("sumHint") - 1);
            }
            txtHint.transform.parent.GetComponent<Button>().enabled = false;
        }
        ShowInfo();
    }
}
