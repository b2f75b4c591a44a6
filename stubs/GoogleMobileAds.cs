// Stand-in for the Google Mobile Ads plugin: an ad loads at once (an empty ad unit id fails), and showing it writes what the player would see.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdSize
    {
        Banner
    }

    public enum AdPosition
    {
        Bottom
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class Ad
    {
        protected string adUnitId;
        readonly string kind;
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        protected Ad(string kind, string adUnitId)
        {
            this.kind = kind;
            this.adUnitId = adUnitId;
        }

        public bool IsLoaded() => loaded;

        /// <summary>
        /// The events fire before LoadAd returns, whereas the plugin loads over the network and
        /// raises them later.
        /// </summary>
        protected void Load()
        {
            loaded = !string.IsNullOrEmpty(adUnitId);
            if (loaded)
            {
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "no ad unit id" });
            }
        }

        /// a full-screen ad opens once a load
        protected bool Open()
        {
            if (!loaded)
            {
                return false;
            }
            loaded = false;
            Debug.Log("[ad] " + kind + " " + adUnitId + " fills the screen");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            return true;
        }

        protected void Close()
        {
            Debug.Log("[ad] " + kind + " closed");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class BannerView : Ad
    {
        readonly AdPosition position;
        bool shown;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base("banner", adUnitId)
        {
            this.position = position;
        }

        public void LoadAd(AdRequest request) => Load();

        public void Show()
        {
            if (IsLoaded() && !shown)
            {
                Debug.Log("[ad] banner " + adUnitId + " shows at the " + position);
                shown = true;
            }
        }

        public void Hide()
        {
            if (shown)
            {
                Debug.Log("[ad] banner hidden");
                shown = false;
            }
        }

        public void Destroy() => Hide();
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) : base("interstitial", adUnitId) { }

        public void LoadAd(AdRequest request) => Load();

        /// <summary>
        /// Opens and closes within the call, whereas a real interstitial stays open until the user
        /// dismisses it.
        /// </summary>
        public void Show()
        {
            if (Open())
            {
                Close();
            }
        }

        public void Destroy() { }
    }

    public class RewardBasedVideoAd : Ad
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdStarted, OnAdLeavingApplication;
        public event EventHandler<Reward> OnAdRewarded;

        RewardBasedVideoAd() : base("rewarded video", null) { }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            Load();
        }

        /// <summary>
        /// Rewards at once and closes without any video playing, whereas the plugin rewards only
        /// after the user watches it.
        /// </summary>
        public void Show()
        {
            if (Open())
            {
                OnAdStarted?.Invoke(this, EventArgs.Empty);
                OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
                Close();
            }
        }
    }
}
