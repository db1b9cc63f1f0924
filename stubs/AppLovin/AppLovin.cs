// Stand-in for the AppLovin SDK: events reach the listener object by
// SendMessage("onAppLovinEventReceived", text) on a later frame; loads fail while offline.
using System;
using UnityEngine;

public static class AppLovin
{
    static string listener;
    static bool rewardedReady, interstitialReady;

    internal static void Reset() { listener = null; rewardedReady = interstitialReady = false; }

    static bool Online { get { return Application.internetReachability != NetworkReachability.NotReachable; } }

    static void Send(string ev)
    {
        GameObject target = listener == null ? null : GameObject.Find(listener);
        if (target != null) target.SendMessage("onAppLovinEventReceived", ev);
    }

    /// <summary>
    /// InitializeSdk does nothing in this stub, unlike the AppLovin SDK, which starts the SDK.
    /// </summary>
    public static void InitializeSdk() { }

    public static void SetUnityAdListener(string gameObjectName) { listener = gameObjectName; }

    public static void LoadRewardedInterstitial()
    {
        Engine.Post(() => { rewardedReady = Online; Send(Online ? "LOADEDREWARDED" : "LOADREWARDEDFAILED"); });
    }

    public static void PreloadInterstitial()
    {
        Engine.Post(() => { interstitialReady = Online; Send(Online ? "LOADEDINTER" : "LOADINTERFAILED"); });
    }

    public static bool IsIncentInterstitialReady() { return rewardedReady; }

    public static bool HasPreloadedInterstitial() { return interstitialReady; }

    public static void ShowRewardedInterstitial()
    {
        if (!rewardedReady) return;
        rewardedReady = false;
        Engine.Log("ad: AppLovin rewarded video shown");
        Engine.Post(() => { Send("REWARDAPPROVEDINFO"); Send("HIDDENREWARDED"); });
    }

    public static void ShowInterstitial()
    {
        if (!interstitialReady) return;
        interstitialReady = false;
        Engine.Log("ad: AppLovin interstitial shown");
        Engine.Post(() => { Send("DISPLAYEDINTER"); Send("HIDDENINTER"); });
    }

    /// <summary>
    /// ShowAd only logs here, while the AppLovin SDK shows a banner at that position.
    /// </summary>
    public static void ShowAd(int x, int y) { Engine.Log("ad: AppLovin banner shown at " + x + "," + y); }

    public static void HideAd() { Engine.Log("ad: AppLovin banner hidden"); }
}
