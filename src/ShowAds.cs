/*
 * Sets up Facebook, AdMob (with AppLovin, Vungle and Unity Ads mediation) and IronSource, then
 * loads and shows banner, interstitial and rewarded ads. Awake keeps one persistent instance and
 * reads the remove-ads flag, and Start then runs the AdMob setup followed by the IronSource setup.
 * Public show and hide calls and several SDK callbacks enqueue actions on ExecuteOnMainThread, and
 * Update runs them. Interstitials are rate-limited by timecallshowinter against
 * GlobalVariable.timerad, and a rewarded completion resets that timestamp and invokes the
 * UnityEvent last passed to ShowAd. AdMob is tried first for both interstitial and rewarded ads,
 * with IronSource as the backup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using GoogleMobileAds.Api;
using UnityEngine.Events;
using GoogleMobileAds.Common;
using Facebook.Unity;
using GoogleMobileAds.Api.Mediation.AppLovin;
using GoogleMobileAds.Api.Mediation.UnityAds;
using GoogleMobileAds.Api.Mediation.Vungle;

public class ShowAds : MonoBehaviour
{
    /// <summary>
    /// Actions queued here run in Update on the Unity main thread, in the order they were added;
    /// ConcurrentQueue lets SDK callbacks on other threads enqueue without a lock.
    /// </summary>
    public System.Collections.Concurrent.ConcurrentQueue<Action> ExecuteOnMainThread = new System.Collections.Concurrent.ConcurrentQueue<Action>();
    /// <summary>
    /// Passes the pause state to IronSource, and on resume queues an interstitial attempt, which
    /// still has to pass the remove-ads and cooldown checks in ShowInterstitial.
    /// </summary>
    void OnApplicationPause(bool isPaused)
    {
        IronSource.Agent.onApplicationPause(isPaused);

        if (!isPaused)
        {
            ShowInterstitial();
        }
    }

    BannerView bannerView;
    InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;
    /// <summary>
    /// Backing field for Instance; Awake sets it to the first ShowAds that wakes.
    /// </summary>
    private static ShowAds mInstance;
    /// <summary>
    /// When true, banner and interstitial requests and shows return early; rewarded ads do not
    /// check it.
    /// </summary>
    public bool isremoveads = false;
    /// <summary>
    /// Time.time in seconds of the last interstitial attempt or reward; ShowInterstitial measures
    /// its cooldown from here.
    /// </summary>
    float timecallshowinter;
    /// <summary>
    /// Guards the one-time handler registration on the shared RewardBasedVideoAd.
    /// </summary>
    private bool rewardBasedEventHandlersSet;


    /// <summary>
    /// Moves the start of the interstitial cooldown; for example, passing -1 disables the check,
    /// because ShowInterstitial only applies the cooldown when the value is zero or more.
    /// </summary>
    public void settimeshowad(float time)
    {
        timecallshowinter = time;
    }

    /// <summary>
    /// Falls back to FindObjectOfType when Awake has not run yet, and returns null if no ShowAds
    /// exists in the scene.
    /// </summary>
    public static ShowAds Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<ShowAds>();
            }
            return mInstance;
        }
    }

    // Use this for initialization
    void Awake()
    {
        // A second ShowAds destroys its own GameObject and returns before DontDestroyOnLoad, so
        // only the first instance survives scene loads.
        if (mInstance && mInstance != this)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            mInstance = this;
            // A stored value of 1 means ads are removed; a missing key or any other value leaves
            // them on.
            isremoveads = PlayerPrefs.GetInt("RemoveAds", 0) == 1 ? true : false;
            // Starting the cooldown here means the first interstitial waits a full
            // GlobalVariable.timerad after launch.
            timecallshowinter = Time.time;

            // Initialize FB SDK.
            if (!FB.IsInitialized)
            {
                FB.Init(OnInitComplete, OnHideUnity);
            }
            else
            {
                // Already initialized, signal an app activation App Event
                FB.ActivateApp();
            }
        }
        // Reached only by the surviving instance, because the duplicate branch returns early.
        DontDestroyOnLoad(gameObject);

    }

    void OnInitComplete()
    {
    }

    private void OnHideUnity(bool isGameShown)
    {
        Debug.Log("OnHideUnity");
    }

    /// <summary>
    /// Consent is set on each mediation network before MobileAds.Initialize, then interstitial,
    /// rewarded and banner ads are requested in that order.
    /// </summary>
    public void SetAdmobGoogle()
    {


        AppLovin.SetHasUserConsent(true);
        AppLovin.Initialize();

        Vungle.UpdateConsentStatus(VungleConsent.ACCEPTED, "1.0.0");
        // true if the European user consents to the sharing of personal data.
        UnityAds.SetGDPRConsentMetaData(true);

        string appId = "YOUR_ADMOB_APP_ID";

        MobileAds.SetiOSAppPauseOnBackground(true);
        
        // Initialize the Google Mobile Ads SDK.
        MobileAds.Initialize(appId);
        RequestInterstitialAdmob();
        RequestRewardVideoAdsAdmob();
        // Reset so that HandleAdLoaded hides the first banner that loads.
        isInitializedBanner = false;
        RequestBanner();
        
    }

    /// <summary>
    /// Sets consent, initializes IronSource for rewarded video and interstitial only, subscribes
    /// the rewarded-video callbacks, and loads the first IronSource interstitial.
    /// </summary>
    public void setupIronSource()
    {
        IronSource.Agent.setConsent(true);

        // For client side callbacks
        IronSourceConfig.Instance.setClientSideCallbacks(true);

        string id = IronSource.Agent.getAdvertiserId();
        Debug.Log("unity-script: IronSource.Agent.getAdvertiserId : " + id);

        Debug.Log("unity-script: IronSource.Agent.validateIntegration");
        IronSource.Agent.validateIntegration();
        Debug.Log("unity-script: unity version" + IronSource.unityVersion());

        // SDK init
        Debug.Log("unity-script: IronSource.Agent.init");
        IronSource.Agent.init("YOUR_IRONSOURCE_APP_KEY", IronSourceAdUnits.REWARDED_VIDEO , IronSourceAdUnits.INTERSTITIAL);


        //Add Rewarded Video Events
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        // Each call to this method adds these subscriptions again; Start calls it once.
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
        RequestInterstitialIronSource();


    }

    /// <summary>
    /// AdMob setup runs before IronSource, so the AdMob requests are issued first.
    /// </summary>
    void Start()
    {
        SetAdmobGoogle();
        setupIronSource();
    }
    void Update()
    {
        // Drains the whole queue each frame, including actions enqueued by actions run in this
        // same loop.
        while (ExecuteOnMainThread.TryDequeue(out Action action))
        {
            action.Invoke();
        }

    }
    /// <summary>
    /// Each call builds a new bottom smart banner for GlobalVariable.banneradmob and replaces
    /// bannerView.
    /// </summary>
    private void RequestBanner()
    {
        if (isremoveads)
            return;
        // Create a smart banner at the bottom of the screen.
        bannerView = new BannerView( GlobalVariable.banneradmob, AdSize.SmartBanner , AdPosition.Bottom);

        // Called when an ad request has successfully loaded.
        bannerView.OnAdLoaded += HandleAdLoaded;
        // Called when an ad request failed to load.
        bannerView.OnAdFailedToLoad += HandleFailedToLoad;


        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the banner with the request.
        bannerView.LoadAd(request);
    }

    /// <summary>
    /// Does nothing when ads are removed; otherwise asks IronSource to load an interstitial for the
    /// backup path.
    /// </summary>
    public void RequestInterstitialIronSource()
    {
        if (isremoveads)
            return;
        IronSource.Agent.loadInterstitial();
    }
    public void RequestInterstitialAdmob()
    {
        if (isremoveads)
            return;
        // Initialize an InterstitialAd.
        string[] placements = { "YOUR_INTERSTITIAL_PLACEMENT_1", "YOUR_INTERSTITIAL_PLACEMENT_2", "YOUR_INTERSTITIAL_PLACEMENT_3" };

        // The Vungle extras list the placements that the mediated Vungle adapter may fill this
        // request from.
        var extras = new VungleInterstitialMediationExtras();
        extras.SetAllPlacements(placements);

        // Create an ad request with additional mediation settings.
        AdRequest request = new AdRequest.Builder().AddMediationExtras(extras).Build();
        // Each request destroys the last InterstitialAd, builds a new one and registers its handlers
        // on that new object.
        interstitial?.Destroy();
        // Uses the AdMob interstitial unit id from GlobalVariable.interadmob.
        interstitial = new InterstitialAd(GlobalVariable.interadmob);
        
        // Register for ad events.
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        interstitial.LoadAd(request);
    }
    /// <summary>
    /// Has no remove-ads check, so rewarded videos keep loading for users who removed ads.
    /// </summary>
    public void RequestRewardVideoAdsAdmob()
    {
        // Get singleton reward based video ad reference.
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        if (!rewardBasedEventHandlersSet)
        {
            rewardBasedEventHandlersSet = true;
            // RewardBasedVideoAd is a singleton, so handlers should only be registered once.

            this.rewardBasedVideo.OnAdClosed += this.HandleAdCloseVideoRewarded;
            this.rewardBasedVideo.OnAdFailedToLoad += this.HandleAdFailedToLoadVideoRewarded;
            this.rewardBasedVideo.OnAdLeavingApplication += this.HandleAdLeavingApplicationVideoRewarded;
            this.rewardBasedVideo.OnAdLoaded += this.HandleAdLoadedVideoRewarded;
            this.rewardBasedVideo.OnAdOpening += this.HandleAdOpeningVideoRewarded;
            this.rewardBasedVideo.OnAdStarted += this.HandleAdStartedVideoRewarded;
            this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        }
        string[] placements = { "YOUR_REWARDED_PLACEMENT_1", "YOUR_REWARDED_PLACEMENT_2", "YOUR_REWARDED_PLACEMENT_3" };

        var extras = new VungleRewardedVideoMediationExtras();
        extras.SetAllPlacements(placements);

        var request = new AdRequest.Builder().AddMediationExtras(extras).Build();
        // Loads into the shared RewardBasedVideoAd with the unit id GlobalVariable.rewardedvideo;
        // the reward callbacks fire on the handlers registered above.
        this.rewardBasedVideo.LoadAd(request, GlobalVariable.rewardedvideo);
    }
    public void hideBanner()
    {
        // isremoveads is read when the queued action runs in Update, not when hideBanner is
        // called.
        ExecuteOnMainThread.Enqueue(() => {
            if (isremoveads)
                return;
            if (bannerView != null)
                bannerView.Hide();
        });
        
    }

    public void showBanner()
    {
        ExecuteOnMainThread.Enqueue(() => {
            if (isremoveads)
                return;
            if (bannerView != null)
                bannerView.Show();
        });

    }

  

    /// <summary>
    /// Failed rewarded loads are not retried here; the next load comes from ShowAd's fallback
    /// branch or from HandleAdCloseVideoRewarded.
    /// </summary>
    private void HandleAdFailedToLoadVideoRewarded(object sender, AdFailedToLoadEventArgs e)
    {
    }

    private void HandleAdOpeningVideoRewarded(object sender, EventArgs e)
    {
        Debug.Log("HandleAdOpeningVideoRewarded");
    }

    private void HandleAdStartedVideoRewarded(object sender, EventArgs e)
    {
        Debug.Log("HandleAdStartedVideoRewarded");
    }

    private void HandleAdLoadedVideoRewarded(object sender, EventArgs e)
    {
        Debug.Log("HandleAdLoadedVideoRewarded");
    }

    private void HandleAdLeavingApplicationVideoRewarded(object sender, EventArgs e)
    {
        Debug.Log("HandleAdLeavingApplicationVideoRewarded");
    }

    /// <summary>
    /// After a rewarded ad closes, preloads the next one with the same Vungle placements and unit
    /// id as RequestRewardVideoAdsAdmob.
    /// </summary>
    private void HandleAdCloseVideoRewarded(object sender, EventArgs e)
    {
        string[] placements = { "YOUR_REWARDED_PLACEMENT_1", "YOUR_REWARDED_PLACEMENT_2", "YOUR_REWARDED_PLACEMENT_3" };

        var extras = new VungleRewardedVideoMediationExtras();
        extras.SetAllPlacements(placements);

        var request = new AdRequest.Builder().AddMediationExtras(extras).Build();
        this.rewardBasedVideo.LoadAd(request, GlobalVariable.rewardedvideo);
        Debug.Log("HandleAdCloseVideoRewarded");
    }

    /// <summary>
    /// The cooldown reset and the success event both run inside the queued action, on the main
    /// thread.
    /// </summary>
    private void HandleRewardBasedVideoRewarded(object sender, Reward e)
    {
        Debug.Log("HandleRewardBasedVideoRewarded");
        ExecuteOnMainThread.Enqueue(() => {
            timecallshowinter = Time.time;
            if (onSuccessEvent != null)
                onSuccessEvent.Invoke();
        });
    }
 
    



    /// <summary>
    /// Sends one set of AppsFlyer values under five event names and catches any exception, so
    /// tracking errors do not leave this IronSource callback.
    /// </summary>
    void RewardedVideoAdOpenedEvent()
    {
        try
        {
            Dictionary<string, string> eventValues = new Dictionary<string, string>();
            eventValues.Add("af_content_id", "1");
            eventValues.Add("af_content_type", "category_rewardedvideo");
            eventValues.Add("af_currency", "USD");
            eventValues.Add("af_quantity", "1");
            AppsFlyer.trackRichEvent("ad_watched_monetized_admob", eventValues);
            AppsFlyer.trackRichEvent("ad_watched_monetized_vungle", eventValues);
            AppsFlyer.trackRichEvent("ad_watched_monetized_unityads", eventValues);
            AppsFlyer.trackRichEvent("ad_watched_monetized_fan", eventValues);
            AppsFlyer.trackRichEvent("ad_watched_monetized_applovin", eventValues);
        }
        catch (Exception)
        {
        }
    }
    /************* RewardedVideo AdInfo Delegates *************/
    // Invoked when the rewarded video ad is closed.
    void RewardedVideoAdClosedEvent()
    {
    }
    // Invoked when the rewarded video availability changes.
    void RewardedVideoAvailabilityChangedEvent(bool available)
    {
    }
    // Invoked when the video ad starts playing.
    void RewardedVideoAdStartedEvent()
    {
    }
    // Invoked when the video ad finishes playing.
    void RewardedVideoAdEndedEvent()
    {
    }
    // Invoked when the user completed the video and should be rewarded. 
    // Placement - the Placement the user completed a video from.
    void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
    {
        //ironsouce
        timecallshowinter = Time.time;
        // Only the event invocation is queued; the timestamp above is set directly in the
        // callback.
        ExecuteOnMainThread.Enqueue(() => {
            if (onSuccessEvent != null)
                onSuccessEvent.Invoke();
        });

    }
    // The rewarded video ad was failed to show.
    void RewardedVideoAdShowFailedEvent(IronSourceError error)
    {
    }
    /// <summary>
    /// Holds the event from the most recent ShowAd call, and each call overwrites it; the AdMob and
    /// IronSource reward handlers both invoke it and skip it when null.
    /// </summary>
    UnityEvent onSuccessEvent;
    /// <summary>
    /// Stores the success event first, so whichever network grants the reward invokes it. A loaded
    /// AdMob video is shown and tracked; otherwise a new AdMob load is started and IronSource is
    /// asked to show.
    /// </summary>
    public void ShowAd(UnityEvent onSuccessEvent)
    {
        this.onSuccessEvent = onSuccessEvent;
        // show rewarded adnormal
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
            try
            {
                Dictionary<string, string> eventValues = new Dictionary<string, string>();
                eventValues.Add("af_content_id", "1");
                eventValues.Add("af_content_type", "category_rewardedvideo");
                eventValues.Add("af_currency", "USD");
                eventValues.Add("af_quantity", "1");
                AppsFlyer.trackRichEvent("ad_watched_monetized_admob", eventValues);
                AppsFlyer.trackRichEvent("ad_watched_monetized_vungle", eventValues);
                AppsFlyer.trackRichEvent("ad_watched_monetized_unityads", eventValues);
                AppsFlyer.trackRichEvent("ad_watched_monetized_fan", eventValues);
                AppsFlyer.trackRichEvent("ad_watched_monetized_applovin", eventValues);
            }
            catch (Exception)
            {
            }
        }
        else//roi quang cao backup
        {
            string[] placements = { "YOUR_REWARDED_PLACEMENT_1", "YOUR_REWARDED_PLACEMENT_2", "YOUR_REWARDED_PLACEMENT_3" };

            var extras = new VungleRewardedVideoMediationExtras();
            extras.SetAllPlacements(placements);

            var request = new AdRequest.Builder().AddMediationExtras(extras).Build();
            this.rewardBasedVideo.LoadAd(request, GlobalVariable.rewardedvideo);


            // The AdMob load above completes later, so only this IronSource call can show an ad
            // during this ShowAd call.
            IronSource.Agent.showRewardedVideo();
        }
    }

    public void ShowInterstitial()
    {

        // The whole decision runs later in Update, so the remove-ads flag and the cooldown are
        // read on the main thread when the action runs.
        ExecuteOnMainThread.Enqueue(() =>
        {
            if (isremoveads == true)
                return;
            // With timerad 30 and the last attempt at 100 s, a call at 120 s sees 20 < 30 and
            // returns, while a call at 131 s sees 31 and goes on.
            if (timecallshowinter >= 0 && Time.time - timecallshowinter < GlobalVariable.timerad)
                return;

            // Set before either network is checked, so an attempt that shows nothing still
            // restarts the cooldown.
            timecallshowinter = Time.time;
            // show admob
            if (interstitial.IsLoaded())
            {
                interstitial.Show();

                // The next AdMob interstitial is requested right after Show, and that request
                // replaces the interstitial field.
                RequestInterstitialAdmob();
                try
                {
                    Dictionary<string, string> eventValues = new Dictionary<string, string>();
                    // Content id "2" and the interstitial type separate these events from the
                    // rewarded ones, which use "1".
                    eventValues.Add("af_content_id", "2");
                    eventValues.Add("af_content_type", "category_interstitial");
                    eventValues.Add("af_currency", "USD");
                    eventValues.Add("af_quantity", "1");
                    AppsFlyer.trackRichEvent("ad_watched_monetized_admob", eventValues);
                    AppsFlyer.trackRichEvent("ad_watched_monetized_vungle", eventValues);
                    AppsFlyer.trackRichEvent("ad_watched_monetized_unityads", eventValues);
                    AppsFlyer.trackRichEvent("ad_watched_monetized_fan", eventValues);
                    AppsFlyer.trackRichEvent("ad_watched_monetized_applovin", eventValues);
                }
                catch (Exception)
                {
                }
            }
            else
            {

                print("Interstitial is not ready yet.");
                // The AdMob reload starts first, then IronSource shows its interstitial only if
                // one is ready.
                RequestInterstitialAdmob();
                // roi quang cao backup
                if (IronSource.Agent.isInterstitialReady())
                {
                    IronSource.Agent.showInterstitial();
                }
                // Runs whether or not an IronSource interstitial was just shown, so the backup is
                // reloaded after every fallback attempt.
                IronSource.Agent.loadInterstitial();

            }

        });

    }

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        Debug.Log("HandleInterstitialLoaded event received.");
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log(
            "HandleOnAdFailedToLoad event received.");
    }



    /// <summary>
    /// Stays false until the first banner loads after SetAdmobGoogle; HandleAdLoaded hides that
    /// banner, so it appears only after showBanner.
    /// </summary>
    bool isInitializedBanner;
    // Called when an ad request has successfully loaded.
    public void HandleAdLoaded(object sender, EventArgs args)
    {
        // Only the first load is hidden; later loads keep whatever visibility showBanner or
        // hideBanner set.
        if (isInitializedBanner == false)
        {
            print("IsInitializedBanner false: Hide banner ads");
            bannerView.Hide();
            isInitializedBanner = true;
        }
        print("HandleAdLoaded event received.");
    }

    // Called when an ad request failed to load.
    void HandleFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        // On a banner load failure, calls HideAds on GlobalAds.mInstance and also hides this
        // banner.
        GlobalAds.mInstance.HideAds();

        MonoBehaviour.print("HandleAdfailed event received." + e.Message);
        // Handle the ad failed to load event.
        bannerView.Hide();
    }
}
