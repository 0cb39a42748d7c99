/*
 * Keeps one ad manager alive across scenes and runs two ad networks. Google Mobile Ads supplies a
 * bottom banner and an interstitial, both requested at Start, and Unity Ads supplies a video whose
 * result grants a reward. Before calling ShowUnityAds, a caller stores a reward code under the
 * PlayerPrefs key "Ads"; after the video, that code picks which scene object gets the reward, and
 * the code is then reset. The Google callbacks only log, except the interstitial close handler,
 * which releases the ad that was shown.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first AdsManager to wake, so Instance is null to any caller that runs before that
    /// Awake.
    /// </summary>
    private static AdsManager instance;
    public static AdsManager Instance
    {
        get
        {
            return instance;
        }
    }
    #region Attribute
    /// <summary>
    /// Ad unit id read only when RequestBanner builds the BannerView, so changing it affects only
    /// the next request.
    /// </summary>
    public string bannerID = "YOUR_BANNER_AD_UNIT_ID";
    public string fullBannerID = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    /// <summary>
    /// Assigned in RequestBanner; HideBanner and ShowBanner dereference it, so RequestBanner must
    /// have run before they are called.
    /// </summary>
    private BannerView bannerView;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;
    #endregion


    #region Start
    void Awake()
    {
        // The first copy survives scene loads. Any copy that wakes later, such as one in a
        // reloaded scene, destroys its own object, so Instance and its loaded ads stay unique.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }
    // Use this for initialization
    public void Start()
    {
        Init();
    }
    public void Init()
    {
        RequestInterstitial();
        RequestBanner();
    }
    #endregion

    public void HideBanner()
    {
        bannerView.Hide();
    }
    public void ShowBanner()
    {
        bannerView.Show();
    }
    #region Requests
    private AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder().Build();
    }
    public void RequestBanner()
    {
        // SmartBanner sizes the banner to the screen width and anchors it at the bottom. The
        // handlers are subscribed before LoadAd so the load result reaches them.
        bannerView = new BannerView(bannerID, AdSize.SmartBanner, AdPosition.Bottom);

        // Called when an ad request has successfully loaded.
        bannerView.OnAdLoaded += HandleAdLoaded;
        // Called when an ad request failed to load.
        bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
        // Called when an ad is clicked.
        bannerView.OnAdOpening += HandleAdOpened;
        // Called when the user returned from the app after an ad click.
        bannerView.OnAdClosed += HandleAdClosed;
        // Called when the ad click caused the user to leave the application.
        bannerView.OnAdLeavingApplication += HandleAdLeftApplication;

        bannerView.LoadAd(CreateAdRequest());
    }

    private void RequestInterstitial()
    {
        interstitial = new InterstitialAd(fullBannerID);

        // Called when an ad request has successfully loaded.
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        // Called when an ad request failed to load.
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        // Called when an ad is clicked.
        interstitial.OnAdOpening += HandleInterstitialOpened;
        // Called when the user returned from the app after an ad click.
        interstitial.OnAdClosed += HandleInterstitialClosed;
        // Called when the ad click caused the user to leave the application.
        interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

        interstitial.LoadAd(CreateAdRequest());
    }
    /// <summary>
    /// Does nothing while the ad is still loading. After Show, the next interstitial is requested
    /// at once, so the field already holds the new ad when the shown one closes.
    /// </summary>
    public void ShowInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            RequestInterstitial();
        }
    }
    #endregion
    #region Banner callback handlers
    public void HandleAdLoaded(object sender, EventArgs args)
    {
        print("HandleAdLoaded event received");
    }

    /// <summary>
    /// Only logs the failure; no retry is made, so the banner stays empty until RequestBanner runs
    /// again.
    /// </summary>
    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleFailedToReceiveAd event received with message: "
                            + args.Message);
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        print("HandleAdOpened event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        print("HandleAdLeftApplication event received");
    }

    #endregion
    #region Interstitial callback handlers

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        print("HandleInterstitialLoaded event received");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleInterstitialFailedToLoad event received with message: "
                            + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        print("HandleInterstitialOpened event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        print("HandleInterstitialClosed event received");
        // ShowInterstitial requests a fresh ad in its place, so the closed one is released here.
        ((InterstitialAd)sender).Destroy();
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        print("HandleInterstitialLeftApplication event received");
    }
    #endregion

    #region NativeExpress callback handlers

    public void HandleNativeExpressAdLoaded(object sender, EventArgs args)
    {
        print("HandleNativeExpressAdAdLoaded event received");
    }

    // Called when an ad request failed to load.
    public void HandleNativeExpresseAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleNativeExpressAdFailedToReceiveAd event received with message: "
                            + args.Message);
    }

    public void HandleNativeExpressAdOpened(object sender, EventArgs args)
    {
        print("HandleNativeExpressAdAdOpened event received");
    }

    public void HandleNativeExpressAdClosed(object sender, EventArgs args)
    {
        print("HandleNativeExpressAdAdClosed event received");
    }

    public void HandleNativeExpressAdLeftApplication(object sender, EventArgs args)
    {
        print("HandleNativeExpressAdAdLeftApplication event received");
    }
    #endregion
    #region reward events

    /// <summary>
    /// Shows a video only when Advertisement reports ready. Otherwise HandleAdResult is never
    /// called and the stored "Ads" code stays set.
    /// </summary>
    public void ShowUnityAds()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show(string.Empty, new ShowOptions
            {
                resultCallback = HandleAdResult
            });
        }
    }

    private void HandleAdResult(ShowResult result)
    {
        // A skipped video rewards the same as a finished one. A failed one grants nothing and
        // leaves the "Ads" code in place.
        switch (result)
        {
            case ShowResult.Finished:
                SuccesCallback();
                break;
            case ShowResult.Skipped:
                SuccesCallback();
                break;
            case ShowResult.Failed:
                break;
        }
    }

    private void SuccesCallback()
    {
        // Code 1 calls HomeController.DoneMoreLife(30), code 2 calls
        // HomeController.DoneAddCoin(30), and code 3, set by UIManager.MoreLife, calls
        // UIManager.DoneMoreLife. Any other value, including the 0 read for a missing key, grants
        // nothing. Each target is found by type, so that object must be in the loaded scene.
        switch (PlayerPrefs.GetInt("Ads"))
        {
            case 1:
                FindObjectOfType<HomeController>().DoneMoreLife(30);
                break;
            case 2:
                FindObjectOfType<HomeController>().DoneAddCoin(30);
                break;
            case 3:
                FindObjectOfType<UIManager>().DoneMoreLife();
                break;
        }

        // Setting the code to -1 stops a later ad result from granting the same reward again
        // unless a new code is stored.
        PlayerPrefs.SetInt("Ads", -1);
    }
    private void GameOver()
    {

    }
    #endregion
}
