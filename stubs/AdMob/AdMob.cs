// Stand-in for Google Mobile Ads (GoogleMobileAds.Api, pre-v8 API): every ad loads (a banner reports it on the next frame); each call logs one line.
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
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
            Debug.Log("AdMob: InterstitialAd " + adUnitId);
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("AdMob: InterstitialAd.LoadAd " + adUnitId);
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            loaded = false;
            Debug.Log("AdMob: InterstitialAd.Show " + adUnitId);
        }
    }
}
