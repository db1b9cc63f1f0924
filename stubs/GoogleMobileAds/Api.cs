// Stand-in for the Google Mobile Ads (AdMob) SDK: loads succeed on a later frame while the
// device is online and fail while offline; shown ads report back on a later frame.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>
        /// Does nothing here, while the SDK's Initialize starts the Mobile Ads SDK before ads are
        /// requested.
        /// </summary>
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
        public static readonly AdSize customBanner = new AdSize();
        public static readonly AdSize customBanner2 = new AdSize();
    }

    public enum AdPosition { Top, Center, BottomRight }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    static class Network
    {
        internal static bool Online { get { return Application.internetReachability != NetworkReachability.NotReachable; } }

        internal static void Load(object sender, Action loaded, Func<EventHandler<AdFailedToLoadEventArgs>> failed)
        {
            Engine.Post(() =>
            {
                if (Online) loaded();
                else failed()?.Invoke(sender, new AdFailedToLoadEventArgs { Message = "offline" });
            });
        }
    }

    public class BannerView
    {
        AdPosition position;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.position = position; }

        public void LoadAd(AdRequest request)
        {
            Network.Load(this, () => { Engine.Log("ad: AdMob banner " + position + " loaded"); OnAdLoaded?.Invoke(this, EventArgs.Empty); }, () => OnAdFailedToLoad);
        }

        public void Show() { Engine.Log("ad: AdMob banner " + position + " shown"); }

        public void Hide() { Engine.Log("ad: AdMob banner " + position + " hidden"); }

        public void Destroy() { Engine.Log("ad: AdMob banner " + position + " destroyed"); }
    }

    public class InterstitialAd
    {
        bool loaded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) { Network.Load(this, () => loaded = true, () => OnAdFailedToLoad); }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Engine.Log("ad: AdMob interstitial shown");
            Engine.Post(() => { Engine.Log("ad: AdMob interstitial closed"); OnAdClosed?.Invoke(this, EventArgs.Empty); });
        }

        public void Destroy() { loaded = false; }
    }

    public class RewardBasedVideoAd
    {
        internal static RewardBasedVideoAd instance;
        bool loaded;
        public event EventHandler<EventArgs> OnAdCompleted;
        public event EventHandler<EventArgs> OnAdClosed;

        public static RewardBasedVideoAd Instance { get { return instance ?? (instance = new RewardBasedVideoAd()); } }

        /// <summary>
        /// Passes no failure handler, so a load made while offline raises no event here and
        /// IsLoaded stays false, whereas the SDK's rewarded video class has an OnAdFailedToLoad
        /// event.
        /// </summary>
        public void LoadAd(AdRequest request, string adUnitId) { Network.Load(this, () => loaded = true, () => null); }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Engine.Log("ad: AdMob rewarded video shown");
            Engine.Post(() =>
            {
                OnAdCompleted?.Invoke(this, EventArgs.Empty);
                Engine.Log("ad: AdMob rewarded video closed");
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
