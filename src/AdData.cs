/*
 * Wraps three ad sources behind static calls: AdMob for a bottom banner and an interstitial, Unity
 * Ads for rewarded video, and DordevelAds for a second timed ad. Init starts Unity Ads once and,
 * unless PlayerData.NoAds is set, creates an AdsTimer object whose counters decide how often
 * ShowAdPaid and ShowAdFree may show an ad. LoadInterstitional must have loaded an ad before
 * ShowAdPaid has anything to show, while the banner shows itself once it loads. StopAnyAds tears
 * down the banner and the timer object. All state lives in static fields shared by every caller.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;
using System;

public static class AdData
{
    // Unity ADS
    public static string UNITY_ADS = "";

    //ADMOB
    public static string ADMOB_BANNER_ID = "YOUR_ADMOB_BANNER_ID";
    public static string ADMOB_INTERSTITIAL_ID = "YOUR_ADMOB_INTERSTITIAL_ID";

    public static BannerView BannerView;
    public static InterstitialAd InterstitialAd;

    static int AdFlag;
    private static bool _loaded;

    public static GameObject adsTimer;

    /// <summary>
    /// Repeat calls return at once because of _loaded. The game id is assigned before AdInit reads
    /// it.
    /// </summary>
    public static void Init()
    {
        if (_loaded) return;

        UNITY_ADS = "YOUR_UNITY_ADS_GAME_ID";
        AdInit();
        
        if (!PlayerData.NoAds)
        {
            adsTimer = new GameObject("ADS-TIMER");
            adsTimer.AddComponent<AdsTimer>();
        }
        _loaded = true;
    }

    /// <summary>
    /// Unity Ads is started only where Advertisement.isSupported is true. The false argument turns
    /// test mode off.
    /// </summary>
    static void AdInit()
    {
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize(UNITY_ADS, false);
        }
    }

    /// <summary>
    /// Runs Init only while it has not completed yet; after that the call does nothing.
    /// </summary>
    public static void AdReInit()
    {
        if (!_loaded) Init();
    }

    
    static AdRequest requestFS;
    public static void LoadInterstitional()
    {
        // Only one interstitial is held at a time. ShowAdPaid clears the field after showing, and
        // one that failed to load is destroyed here, so the next call loads a fresh one.
        if (!PlayerData.NoAds && (InterstitialAd == null || !InterstitialAd.IsLoaded()))
        {
            if (InterstitialAd != null) InterstitialAd.Destroy();
            InterstitialAd = new InterstitialAd(ADMOB_INTERSTITIAL_ID);
            requestFS = new AdRequest.Builder().Build();
            InterstitialAd.LoadAd(requestFS);
        }
    }

    /// <summary>
    /// Seconds, as counted by AdsTimer, that must pass before another interstitial or free ad. For
    /// example, at a timer of 41 an ad may show and at 39 it may not.
    /// </summary>
    static float defaultTime = 40;

    static AdRequest requestBanner;
    public static void LoadBanner()
    {
        if (!PlayerData.NoAds && BannerView == null)
        {
            BannerView = new BannerView(ADMOB_BANNER_ID, AdSize.SmartBanner, AdPosition.Bottom);
            requestBanner = new AdRequest.Builder().Build();
            BannerView.LoadAd(requestBanner);

            // The banner is shown only once it has loaded. StopAnyAds detaches this handler before
            // destroying the banner.
            BannerView.OnAdLoaded += AutoLoadBanner;
        }
    }

    /// <summary>
    /// Handler for the banner's load event. It shows whatever banner BannerView holds at that
    /// moment.
    /// </summary>
    static void AutoLoadBanner(object sender, EventArgs args)
    {
        BannerView.Show();
    }

    /// <summary>
    /// Shows the preloaded interstitial at most once per defaultTime seconds, and setting
    /// AdsTimer.timer to 0 starts the next wait. If no ad has loaded, the timer keeps running, so
    /// the next call tries again. Clearing the field makes LoadInterstitional build a new ad.
    /// </summary>
    public static void ShowAdPaid()
    {
        if (PlayerData.NoAds)
        {
            return;
        }
        if (AdsTimer.timer > defaultTime)
        {
            Debug.Log("ADS SHOWED");
            if (InterstitialAd != null && InterstitialAd.IsLoaded())
            {
                // The shown ad is released once the player closes it.
                InterstitialAd.OnAdClosed += (sender, args) => ((InterstitialAd)sender).Destroy();
                InterstitialAd.Show();
                InterstitialAd = null;
                AdsTimer.timer = 0;
            }
        }
    }

    public static void ShowAdFree()
    {
        if (PlayerData.NoAds)
        {
            return;
        }

        // All three conditions must hold at once. freeTimer must be past defaultTime, a
        // DordevelAds ad must be ready, and the count of passed races must be even. With 0, 2 or 4
        // races an ad may show; with 1 or 3 it never does.
        if(AdsTimer.freeTimer > defaultTime && Dordevel.DordevelAds.isAdReady && PlayerData.GetCountPassRaces % 2 == 0)
        {
            Dordevel.DordevelAds.ShowAd();
            AdsTimer.freeTimer = 0;
        }
    }

    /// <summary>
    /// Plays the Unity Ads placement named rewardedVideo. success receives item only when the
    /// result is Finished, so any other result calls nothing. fail runs only when no ad is ready at
    /// call time.
    /// </summary>
    public static void ShowVideoAd(string item, Action<string> success = null, Action fail = null)
    {
        if (Advertisement.IsReady())
        {
            ShowOptions sso = new ShowOptions
            {
                resultCallback = result =>
                {
                    if (result == ShowResult.Finished)
                    {
                        if(success != null) success(item);
                    }
                }
            };

            Advertisement.Show("rewardedVideo", sso);
        } else
        {
            if(fail != null) fail();
        }
    }

    public static bool RewardVideoReady()
    {
        return Advertisement.IsReady();
    }

    /// <summary>
    /// The load handler is removed before the banner is destroyed, so a late load event does not
    /// reach it. Destroying the timer object leaves the static AdsTimer counts at their last
    /// values.
    /// </summary>
    public static void StopAnyAds()
    {
        if(BannerView != null)
        {
            BannerView.OnAdLoaded -= AutoLoadBanner;
            BannerView.Hide();
            BannerView.Destroy();
            BannerView = null;
        }
        GameObject.Destroy(adsTimer);
    }
}
