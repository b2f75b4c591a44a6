/*
 * Wraps the Google Mobile Ads banner, interstitial and rewarded-video ads in one singleton that is
 * kept across scene loads. ShowInterstitial and ShowRewardedVideo store the caller's callback.
 * They then either show an ad that is already loaded, or request a new one and set a flag so the
 * loaded handler shows it. SDK events reach the caller as InterstitialEvent or RewardedVideoEvent
 * values. The request methods read only the Android ad unit IDs.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using GoogleMobileAds.Api;

public class GoogleMobileAdsManager : MonoBehaviour
{
    public string IOSBannerAdUnitID = string.Empty;
    public string IOSInterstitialAdUnitID = string.Empty;
    public string IOSRewardedVideoAdUnitID = string.Empty;

    public string AndroidBannerAdUnitID = string.Empty;
    public string AndroidInterstitialAdUnitID = string.Empty;
    public string AndroidRewardedVideoAdUnitID = string.Empty;

    /// <summary>
    /// Only the rewarded-video failure handler uses this. With 3, the first two failures each
    /// request the ad again and the third reports FAILED. With 0 or 1, the first failure reports
    /// FAILED.
    /// </summary>
    [Tooltip("The number of times reloading an ad will be attempted if it fails to load")]
    public int loadAttempts = 0;

    /// <summary>
    /// ShowRewardedVideo resets this to zero, so the retry budget applies to each show request.
    /// </summary>
    private int currentLoadAttempts = 0;
    private BannerView bannerView;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;

    /// <summary>
    /// RewardBasedVideoAd.Instance is one shared object, so its handlers are attached only once.
    /// Attaching them on every request would run each handler several times per event.
    /// </summary>
    private bool rewardBasedEventHandlersSet = false;

    private bool showRewardedVideoWhenLoaded = false;
    private bool showInterstitialWhenLoaded = false;

    /// <summary>
    /// Only the latest callback is kept; each Show call replaces the previous one.
    /// </summary>
    private Action<InterstitialEvent> interstitialCallback;
    private Action<RewardedVideoEvent> rewardedVideoCallback;

    public static GoogleMobileAdsManager Instance;

    void Awake()
    {
        // A second copy destroys its whole GameObject, so the first instance stays the only one.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;

        DontDestroyOnLoad(gameObject);
    }

    public void RequestBanner()
    {
        string adUnitID = AndroidBannerAdUnitID;

        bannerView = new BannerView(adUnitID, AdSize.Banner, AdPosition.Bottom);

        bannerView.OnAdFailedToLoad += OnBannerAdFailedToLoad;
        bannerView.OnAdLoaded += OnBannerAdLoaded;

        AdRequest request = new AdRequest.Builder().Build();

        bannerView.LoadAd(request);
    }

    public void ShowBanner()
    {
        if (bannerView != null)
        {
            bannerView.Show();
        }
        else
        {
            // When no banner exists, one is created and shown before it has loaded;
            // OnBannerAdLoaded shows it again once loading finishes.
            RequestBanner();
            bannerView.Show();
        }
    }

    public void HideBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    public void DestroyBanner()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
            bannerView = null;
        }
    }

    void OnBannerAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        Debug.Log("Banner failed to load: " + e.Message);
    }

    void OnBannerAdLoaded(object sender, EventArgs e)
    {
        Debug.Log("Banner Loaded");

        // Because the banner is shown as soon as it loads, calling RequestBanner alone is enough
        // to display it.
        bannerView.Show();
    }

    public void RequestInterstitial()
    {
        string adUnitID = AndroidInterstitialAdUnitID;

        interstitial = new InterstitialAd(adUnitID);

        // Called when an ad request opened full screen content.
        interstitial.OnAdOpening += HandleInterstitialAdOpened;
        interstitial.OnAdLoaded += HandleInterstitialAdLoaded;
        interstitial.OnAdFailedToLoad += HandleInterstitialAdFailedToLoad;
        interstitial.OnAdClosed += HandleInterstitialClosed;

        AdRequest request = new AdRequest.Builder().Build();

        interstitial.LoadAd(request);
    }

    void HandleInterstitialAdOpened(object sender, EventArgs e)
    {
        Debug.Log("HandleInterstitialAdOpened");

        if (interstitialCallback != null)
        {
            interstitialCallback(InterstitialEvent.OPENED);
        }
    }

    void HandleInterstitialAdLoaded(object sender, EventArgs e)
    {
        Debug.Log("HandleInterstitialLoaded");

        // The ad is shown only if ShowInterstitial asked for it. The flag is cleared in both
        // cases, so a later load does not show an ad on its own.
        if (showInterstitialWhenLoaded && interstitial.IsLoaded())
        {
            interstitial.Show();
        }

        showInterstitialWhenLoaded = false;

        if (interstitialCallback != null)
        {
            interstitialCallback(InterstitialEvent.LOADED);
        }
    }

    void HandleInterstitialAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        Debug.Log("HandleInterstitialFailedToLoad: " + e.Message);

        if (interstitialCallback != null)
        {
            interstitialCallback(InterstitialEvent.FAILED);
        }
    }

    void HandleInterstitialClosed(object sender, EventArgs e)
    {
        // The native ad is destroyed before CLOSED is sent to the callback.
        interstitial.Destroy();

        if (interstitialCallback != null)
        {
            interstitialCallback(InterstitialEvent.CLOSED);
        }
    }

    public void ShowInterstitial(Action<InterstitialEvent> OnComplete)
    {
        interstitialCallback = OnComplete;

        // When there is no ad or it has not loaded yet, a new ad is requested and showing waits
        // for HandleInterstitialAdLoaded.
        if (interstitial == null || !interstitial.IsLoaded())
        {
            Debug.Log("Video not ready, show video");

            showInterstitialWhenLoaded = true;

            RequestInterstitial();
        }
        else
        {
            interstitial.Show();
        }
    }

    public void RequestRewardBasedVideoAd()
    {
        string adUnitID = AndroidRewardedVideoAdUnitID;

        rewardBasedVideo = RewardBasedVideoAd.Instance;

        if (!rewardBasedEventHandlersSet)
        {
            rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
            rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
            rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
            rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
            rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

            rewardBasedEventHandlersSet = true;
        }

        AdRequest request = new AdRequest.Builder().Build();

        // Here the ad unit ID goes to LoadAd, not to a constructor as for the banner and
        // interstitial.
        rewardBasedVideo.LoadAd(request, adUnitID);
    }

    void HandleRewardBasedVideoLoaded(object sender, EventArgs e)
    {
        Debug.Log("HandleRewardBasedVideoLoaded");

        // The same deferred-show pattern as the interstitial: the ad is shown only when
        // ShowRewardedVideo is waiting for it.
        if (showRewardedVideoWhenLoaded && rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }

        showRewardedVideoWhenLoaded = false;
    }

    void HandleRewardBasedVideoFailedToLoad(object sender, EventArgs e)
    {
        Debug.Log("HandleRewardBasedVideoFailedToLoad");

        // After the loadAttempts-th failure, FAILED is sent to the callback and
        // showRewardedVideoWhenLoaded stays set.
        currentLoadAttempts++;

        if (currentLoadAttempts < loadAttempts)
        {
            RequestRewardBasedVideoAd();
        }
        else if (rewardedVideoCallback != null)
        {
            rewardedVideoCallback(RewardedVideoEvent.FAILED);
        }
    }

    void HandleRewardBasedVideoOpened(object sender, EventArgs e)
    {
        Debug.Log("HandleRewardBasedVideoOpened");

        if (rewardedVideoCallback != null)
        {
            rewardedVideoCallback(RewardedVideoEvent.OPENED);
        }
    }

    void HandleRewardBasedVideoStarted(object sender, EventArgs e)
    {
        Debug.Log("HandleRewardBasedVideoStarted");
    }

    void HandleRewardBasedVideoRewarded(object sender, Reward e)
    {
        Debug.Log("HandleRewardBasedVideoRewarded");

        // Clearing the reference makes the next ShowRewardedVideo request a new ad instead of
        // reusing this one.
        rewardBasedVideo = null;

        if (rewardedVideoCallback != null)
        {
            rewardedVideoCallback(RewardedVideoEvent.REWARDED);
        }
    }

    void HandleRewardBasedVideoClosed(object sender, EventArgs e)
    {
        Debug.Log("HandleRewardBasedVideoClosed");

        rewardBasedVideo = null;

        if (rewardedVideoCallback != null)
        {
            rewardedVideoCallback(RewardedVideoEvent.CLOSED);
        }
    }

    void HandleRewardBasedVideoLeftApplication(object sender, EventArgs e)
    {
        Debug.Log("HandleRewardBasedVideoLeftApplication");
    }

    public void ShowRewardedVideo(Action<RewardedVideoEvent> OnStatusChanged)
    {
        rewardedVideoCallback = OnStatusChanged;

        // A new show request starts counting failed loads from zero again.
        currentLoadAttempts = 0;

        if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded())
        {
            Debug.Log("Video already ready, show video");

            rewardBasedVideo.Show();
            // Cleared here so that a load finished by an earlier request does not show the ad a
            // second time.
            showRewardedVideoWhenLoaded = false;
        }
        else
        {
            Debug.Log("Video not ready, show video");

            showRewardedVideoWhenLoaded = true;

            RequestRewardBasedVideoAd();
        }
    }

    /// <summary>
    /// Tells callers whether a show is still waiting for an ad to load.
    /// </summary>
    public bool IsTryingToShowRewardedVideo()
    {
        return showRewardedVideoWhenLoaded;
    }
}
