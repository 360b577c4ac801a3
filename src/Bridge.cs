using UnityEngine;
using UnityEngine.Events;
using Firebase.Analytics;

/// <summary>
/// The game's one door to ads, analytics and the store. Ads go to ShowAds; every game event is
/// logged to Firebase Analytics under its own name, with the level where one is passed. The
/// first one is kept: the ads object appears again each time the menu scene loads.
/// </summary>
public class Bridge : MonoBehaviour
{
    public static Bridge instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    // Ads
    public void ShowBannerAds()
    {
        ShowAds.Instance.showBanner();
    }

    public void HideBannerAds()
    {
        ShowAds.Instance.hideBanner();
    }

    public void ShowInterstitial()
    {
        ShowAds.Instance.ShowInterstitial();
    }

    /// <summary>
    /// onSuccess is invoked only when the video has been watched to the end.
    /// </summary>
    public void ShowUnskipableVideo(UnityEvent onSuccess)
    {
        ShowAds.Instance.ShowAd(onSuccess);
    }

    // Store: the event is invoked only when the pack is paid.
    public void BuyPack1(UnityEvent onPaid) { BuyPack("pack1", onPaid); }
    public void BuyPack2(UnityEvent onPaid) { BuyPack("pack2", onPaid); }
    public void BuyPack3(UnityEvent onPaid) { BuyPack("pack3", onPaid); }
    public void BuyPack4(UnityEvent onPaid) { BuyPack("pack4", onPaid); }
    public void BuyPack5(UnityEvent onPaid) { BuyPack("pack5", onPaid); }
    public void BuyPack6(UnityEvent onPaid) { BuyPack("pack6", onPaid); }

    void BuyPack(string pack, UnityEvent onPaid)
    {
        Store.StoreService.Purchase(pack, () => onPaid.Invoke());
    }

    // Analytics: levels
    public void LevelLoaded(int level) { FirebaseAnalytics.LogEvent("LevelLoaded", "level", level); }
    public void LevelCompleted(int level) { FirebaseAnalytics.LogEvent("LevelCompleted", "level", level); }
    public void HintUsed(int level) { FirebaseAnalytics.LogEvent("HintUsed", "level", level); }
    public void ShadowBallUsed(int level) { FirebaseAnalytics.LogEvent("ShadowBallUsed", "level", level); }
    public void SkipBallUsed(int level) { FirebaseAnalytics.LogEvent("SkipBallUsed", "level", level); }
    public void SkipLevelUsed(int level) { FirebaseAnalytics.LogEvent("SkipLevelUsed", "level", level); }

    // Analytics: balls bought in the ball shop
    public void FireBall_Purchase() { FirebaseAnalytics.LogEvent("FireBall_Purchase"); }
    public void IceBall_Purchase() { FirebaseAnalytics.LogEvent("IceBall_Purchase"); }
    public void ThunderBall_Purchase() { FirebaseAnalytics.LogEvent("ThunderBall_Purchase"); }
    public void DarkBall_Purchase() { FirebaseAnalytics.LogEvent("DarkBall_Purchase"); }
    public void LightBall_Purchase() { FirebaseAnalytics.LogEvent("LightBall_Purchase"); }
    public void PlantBall_Purchase() { FirebaseAnalytics.LogEvent("PlantBall_Purchase"); }

    // Analytics: items bought with gold
    public void ShadowBall_GoldPurchase() { FirebaseAnalytics.LogEvent("ShadowBall_GoldPurchase"); }
    public void SkipLevel_GoldPurchase() { FirebaseAnalytics.LogEvent("SkipLevel_GoldPurchase"); }
    public void SkipBall_GoldPurchase() { FirebaseAnalytics.LogEvent("SkipBall_GoldPurchase"); }
    public void Hint_GoldPurchase() { FirebaseAnalytics.LogEvent("Hint_GoldPurchase"); }

    // Analytics: free gold
    public void FreeGoldGift() { FirebaseAnalytics.LogEvent("FreeGoldGift"); }
    public void FreeGoldGiftX4_Rewarded() { FirebaseAnalytics.LogEvent("FreeGoldGiftX4_Rewarded"); }
    public void FreeGoldVideo_Rewarded() { FirebaseAnalytics.LogEvent("FreeGoldVideo_Rewarded"); }
    public void FreeGoldWinX4_Rewarded() { FirebaseAnalytics.LogEvent("FreeGoldWinX4_Rewarded"); }
    public void FreeGoldShop_Rewarded() { FirebaseAnalytics.LogEvent("FreeGoldShop_Rewarded"); }

    // Analytics: shop and missions
    public void ShopItemPressed() { FirebaseAnalytics.LogEvent("ShopItemPressed"); }
    public void ShopBallPressed() { FirebaseAnalytics.LogEvent("ShopBallPressed"); }
    public void ShopGoldPressed() { FirebaseAnalytics.LogEvent("ShopGoldPressed"); }
    public void MissionPressed() { FirebaseAnalytics.LogEvent("MissionPressed"); }
    public void MissionCompleted() { FirebaseAnalytics.LogEvent("MissionCompleted"); }
}
