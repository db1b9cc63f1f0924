// Stand-in for the AdColony SDK: requests are answered on a later frame (filled while online,
// failed while offline); a shown ad grants its reward and closes on a later frame; an ad not shown
// within an hour of its delivery expires.
using System;
using UnityEngine;

namespace AdColony
{
    public enum AdOrientationType { AdColonyOrientationAll }

    public class AppOptions
    {
        public string UserId;
        public AdOrientationType AdOrientation;
    }

    public class AdOptions
    {
        public bool ShowPrePopup;
        public bool ShowPostPopup;
    }

    public class InterstitialAd
    {
        public string ZoneId;
        internal bool shown;
    }

    public static class Ads
    {
        public static event Action<InterstitialAd> OnRequestInterstitial;
        public static event Action<string> OnRequestInterstitialFailedWithZone;
        public static event Action<InterstitialAd> OnExpiring;
        public static event Action<InterstitialAd> OnClosed;
        public static event Action<string, bool, string, int> OnRewardGranted;

        internal static void Reset()
        {
            OnRequestInterstitial = null; OnRequestInterstitialFailedWithZone = null;
            OnExpiring = null; OnClosed = null; OnRewardGranted = null;
        }

        /// <summary>
        /// Configure ignores its arguments in this stub, unlike the AdColony SDK, which sets up the
        /// app ID, options and zones.
        /// </summary>
        public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds) { }

        public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
        {
            Engine.Post(() =>
            {
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    OnRequestInterstitialFailedWithZone?.Invoke(zoneId);
                    return;
                }
                InterstitialAd ad = new InterstitialAd { ZoneId = zoneId };
                Engine.Log("ad: AdColony " + zoneId + " delivered");
                OnRequestInterstitial?.Invoke(ad);
                Engine.Post(() => { if (!ad.shown) OnExpiring?.Invoke(ad); }, 3600f);
            });
        }

        public static void ShowAd(InterstitialAd ad)
        {
            ad.shown = true;
            Engine.Log("ad: AdColony " + ad.ZoneId + " shown");
            Engine.Post(() =>
            {
                OnRewardGranted?.Invoke(ad.ZoneId, true, "gems", 1);
                Engine.Log("ad: AdColony " + ad.ZoneId + " closed");
                OnClosed?.Invoke(ad);
            });
        }
    }
}
