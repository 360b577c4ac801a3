using UnityEngine;

/// <summary>
/// On the persistent ads object, beside ShowAds. The first one is kept: the ads object appears
/// again each time the menu scene loads, and ShowAds destroys that duplicate.
/// </summary>
public class GlobalAds : MonoBehaviour
{
    public static GlobalAds mInstance;

    void Awake()
    {
        if (mInstance == null)
        {
            mInstance = this;
        }
    }

    public void ShowAds()
    {
        global::ShowAds.Instance.showBanner();
    }

    public void HideAds()
    {
        global::ShowAds.Instance.hideBanner();
    }
}
