/*
 * Checks how the ad layer picks, reloads and pays for AdColony, AdMob, AppLovin and Unity Ads.
 * Each test builds a fresh Game and calls Menu, then drives it with scripted Run commands and
 * matches the log text that Run returns. Along the way the tests read and overwrite shared static
 * state: the AdInitialization slots, the MainMenuManager video flags and
 * GamePlayManager.giveReward.
 */
using UnityEngine;
using Xunit;

public class AdTests
{
    static AdInitialization Init { get { return AdInitialization.instance; } }

    [Fact]
    public void AdColonyKeepsOneAdPerZone()
    {
        using Game game = new Game();
        game.Menu();
        Assert.Equal("zone-rewarded", Init._ad.ZoneId);
        Assert.Equal("zone-video", Init._ad2.ZoneId);
        // A request for an unrelated zone must leave both held zone ads as the very same objects.
        AdColony.InterstitialAd first = Init._ad, second = Init._ad2;
        AdColony.Ads.RequestInterstitialAd("other-zone", new AdColony.AdOptions());
        game.Run("wait 0.1");
        Assert.Same(first, Init._ad);
        Assert.Same(second, Init._ad2);

        // After an hour of simulated time, both zones are expected to hold newly delivered ads.
        Assert.Contains("AdColony zone-rewarded delivered", game.Run("wait 3600"));
        Assert.NotSame(first, Init._ad);
        Assert.NotSame(second, Init._ad2);

        first = Init._ad;
        // Clicking videoAdBtn3 is expected to bring a new zone-rewarded ad into _ad.
        Assert.Contains("AdColony zone-rewarded delivered", game.Run("click Tap", "click AddFreeGems", "wait 0.5", "click videoAdBtn3", "wait 0.1"));
        Assert.NotSame(first, Init._ad);

        // With the network off, fresh requests leave both slots empty instead of keeping the old
        // ads.
        game.Run("net off");
        Init.RequestAd();
        Init.RequestSkippableAd();
        game.Run("wait 0.1");
        Assert.Null(Init._ad);
        Assert.Null(Init._ad2);
    }

    [Fact]
    public void RewardsFollowTheFlagSetBeforeTheVideo()
    {
        using Game game = new Game();
        game.Menu();
        // The first video reward pays 140 gems from zero, and showing the second ad without
        // hasVideo2AdPlayed pays nothing, so the flag, not the network, decides the reward.
        game.Run("click Tap", "click AddFreeGems", "wait 0.5", "click videoAdBtn3", "wait 0.1");
        Assert.Equal(140, game.Gems);
        AdColony.Ads.ShowAd(Init._ad2);
        game.Run("wait 0.1");
        Assert.Equal(140, game.Gems);

        // With the flag set, an AdMob reward pays 200 (140 to 340) and starts a 3900-second
        // cooldown, which is 65 minutes.
        MainMenuManager.hasVideo2AdPlayed = true;
        GoogleMobileAds.Api.RewardBasedVideoAd.Instance.Show();
        game.Run("wait 0.1");
        Assert.Equal(340, game.Gems);
        Assert.Equal(3900, MainMenuManager.instance.tempVideoTime2, 0);

        // Two AppLovin reward events pay 140 only once (340 to 480), so the first payout spends
        // the flag; tempVideoTime restarts at 3600 seconds.
        MainMenuManager.hasVideoAdPlayed = true;
        MainMenuManager.instance.tempVideoTime = 0;
        GameObject listener = GameObject.Find("AdManager");
        listener.SendMessage("onAppLovinEventReceived", "REWARDAPPROVEDINFO");
        listener.SendMessage("onAppLovinEventReceived", "REWARDAPPROVEDINFO");
        Assert.Equal(480, game.Gems);
        Assert.Equal(3600, MainMenuManager.instance.tempVideoTime, 0);

        // In a level, a reward event continues play only when GamePlayManager.giveReward is set;
        // the continue reloads scene 2 and adds no gems.
        game.Level(1);
        game.Run("wait 1.1", "click CloseGuide");
        GameObject.Find("AdManager").SendMessage("onAppLovinEventReceived", "REWARDAPPROVEDINFO");
        Assert.DoesNotContain("scene 2 loaded", game.Run("wait 0.1"));
        GamePlayManager.giveReward = true;
        GameObject.Find("AdManager").SendMessage("onAppLovinEventReceived", "REWARDAPPROVEDINFO");
        Assert.Contains("scene 2 loaded", game.Run("wait 0.1"));
        Assert.True(PlayerMovement.instance.hasContinued);
        Assert.Equal(480, game.Gems);
    }

    [Fact]
    public void VideosComeFromTheFirstReadyNetwork()
    {
        using Game game = new Game();
        game.Menu();
        AdManager ads = AdManager.instance;
        Assert.True(ads.checkLoadedVideoAd() && ads.checkLoadedVideoAd2());
        // showLoadedVideoAd tries AdColony first, then AdMob once _ad is cleared, then AppLovin;
        // with all three spent it shows nothing.
        Assert.Contains("AdColony zone-rewarded shown", Show(game, ads.showLoadedVideoAd));
        Init._ad = null;
        Assert.Contains("AdMob rewarded video shown", Show(game, ads.showLoadedVideoAd));
        Assert.Contains("AppLovin rewarded video shown", Show(game, ads.showLoadedVideoAd));
        Assert.False(ads.checkLoadedVideoAd());
        Assert.Equal("", Show(game, ads.showLoadedVideoAd));
        // Within 0.2 s, the spent AdMob and AppLovin videos are expected to be loaded again.
        game.Run("wait 0.2");
        Assert.True(GoogleMobileAds.Api.RewardBasedVideoAd.Instance.IsLoaded());
        Assert.True(AppLovin.IsIncentInterstitialReady());

        // The second slot falls back from AdColony zone-video to an AppLovin interstitial.
        Assert.Contains("AdColony zone-video shown", Show(game, ads.showLoadedVideoAd2));
        Init._ad2 = null;
        Assert.Contains("AppLovin interstitial shown", Show(game, ads.showLoadedVideoAd2));
        Assert.False(ads.checkLoadedVideoAd2());
        game.Run("wait 0.2");
        Assert.True(AppLovin.HasPreloadedInterstitial());

        // After an outage and reconnection an AdMob interstitial shows once; a second call right
        // away shows nothing until 0.2 s pass for a reload.
        game.Run("net off", "wait 5");
        game.Run("net on", "wait 0.1");
        Assert.Contains("AdMob interstitial shown", Show(game, ads.showInterstitial));
        Assert.DoesNotContain("interstitial shown", Show(game, ads.showInterstitial));
        game.Run("wait 0.2");
        Assert.Contains("AdMob interstitial shown", Show(game, ads.showInterstitial));
    }

    /// <summary>
    /// The empty Run before the action separates earlier output, so the returned text is compared
    /// only against what show triggered.
    /// </summary>
    static string Show(Game game, System.Action show)
    {
        game.Run();
        show();
        return game.Run();
    }

    [Fact]
    public void AdButtonsDoTheirAction()
    {
        using Game game = new Game();
        game.Menu();
        AdManager ads = AdManager.instance;
        game.Run("wait 5");
        ads.showAdMobBannerAtTop();
        var expected = new[] {
            ("ShowBanner", "AdMob banner Top shown"), ("ShowBannerBottom", "AdMob banner BottomRight shown"),
            ("HideBanner", "AdMob banner Top hidden"), ("ShowInterstitial", "AdMob interstitial shown"),
            ("ShowVideo", "AdMob rewarded video shown"), ("ShowUnityVideo", "Unity Ads video shown"),
            ("ShowUnityRewardedVideo", "log: Video completed"), ("AppLovinBannerAtTop", "AppLovin banner shown at -10000,-40000"),
            ("AppLovinBannerAtBottom", "AppLovin banner shown at -10000,-50000"), ("HideAppLovinBanner", "AppLovin banner hidden"),
            ("ShowAppLovinRewardedVideo", "AppLovin rewarded video shown"), ("ShowAppLovinInterstitial", "AppLovin interstitial shown"),
            ("ShowAdColonyRewarded", "AdColony zone-rewarded shown"), ("ShowAdColonyVideo", "AdColony zone-video shown"),
        };
        foreach (var (name, output) in expected)
        {
            game.Run("wait 0.3");
            ads.Buttons(name);
            Assert.Contains(output, game.Run("wait 0.1"));
        }
        game.Run("wait 0.3");
        // After HideInterstitial, ShowInterstitialLoaded is expected to show nothing, and an
        // unknown button name produces no output at all.
        ads.Buttons("HideInterstitial");
        Assert.DoesNotContain("shown", Show(game, () => ads.Buttons("ShowInterstitialLoaded")));
        Assert.Equal("", Show(game, () => ads.Buttons("NoSuchButton")));
        // Showing the top AdMob banner again destroys the existing one first.
        Assert.Contains("AdMob banner Top destroyed", Show(game, ads.showAdMobBannerAtTop));
    }
}
