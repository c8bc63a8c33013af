// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): ads load at once, a shown rewarded video rewards the player,
// and an interstitial shows and closes.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs { }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        /// <summary>
        /// Handlers added here are dropped, so no load failure is ever reported; the real SDK
        /// raises this event when an ad fails to load.
        /// </summary>
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad { add { } remove { } }
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            loaded = false;
            Debug.Log("AdMob: rewarded video shown");
            OnAdRewarded?.Invoke(this, new Reward());
        }
    }

    public class InterstitialAd
    {
        bool loaded;

        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) { loaded = true; }
        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            loaded = false;
            Debug.Log("AdMob: interstitial shown and closed");
        }
    }
}
