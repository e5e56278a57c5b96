// Stand-in for Google Mobile Ads (GoogleMobileAds.Api, pre-v8 API): every ad loads (a banner reports it on the next frame) unless a test makes interstitials fail; a shown interstitial is closed at once; each call logs one line.
using System;
using DG.Tweening;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Bottom
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class BannerView
    {
        readonly string adUnitId;

        public event EventHandler<EventArgs> OnAdLoaded;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            Debug.Log("AdMob: BannerView " + adUnitId);
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("AdMob: BannerView.LoadAd " + adUnitId);
            DOVirtual.DelayedCall(0, () =>
            {
                if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
            });
        }

        public void Show()
        {
            Debug.Log("AdMob: BannerView.Show " + adUnitId);
        }

        public void Hide()
        {
            Debug.Log("AdMob: BannerView.Hide " + adUnitId);
        }

        public void Destroy()
        {
            Debug.Log("AdMob: BannerView.Destroy " + adUnitId);
        }
    }

    public class InterstitialAd
    {
        // Test hook: while true, an interstitial fails to load (no network or no fill).
        public static bool ForceLoadFail;

        readonly string adUnitId;
        bool loaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
            Debug.Log("AdMob: InterstitialAd " + adUnitId);
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("AdMob: InterstitialAd.LoadAd " + adUnitId + (ForceLoadFail ? " failed" : ""));
            loaded = !ForceLoadFail;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            loaded = false;
            Debug.Log("AdMob: InterstitialAd.Show " + adUnitId);
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            Debug.Log("AdMob: InterstitialAd.Destroy " + adUnitId);
        }
    }
}
