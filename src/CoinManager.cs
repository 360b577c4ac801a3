using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the saved coins ("sumCoin") in txtCoin.
/// </summary>
public class CoinManager : MonoBehaviour
{
    public static CoinManager instance;
    public Text txtCoin;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        txtCoin.text = PlayerPrefs.GetInt("sumCoin").ToString();
    }
}
