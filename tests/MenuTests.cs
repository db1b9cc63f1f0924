/*
 * Checks the menu scene: loading, the tap and exit flow, two-hourly free gems and shortened gem
 * totals. It also covers the shop, bird purchases, unlocking from saved progress, settings and
 * video-reward cooldowns. Restart reopens the game on the same PlayerPrefs, so several tests
 * change something, restart and check that it persisted. PlayerPrefs written while the Host is
 * stopped take effect at the next Start.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Locked levels and spent video buttons are detected through Button.interactable.
    /// </summary>
    static bool Interactable(string name) { return Game.Find(name).GetComponent<Button>().interactable; }

    [Fact]
    public void StartShowsLoadingThenTheMenuTapScreen()
    {
        using Game game = new Game();
        game.Run("wait 0.1");
        Assert.True(Game.Shown("LoadingPanel"));
        // Loading lasts about three seconds: scene 0 is still active at 2.9 s and scene 1 by 3.1
        // s, opening on the tap screen.
        game.Run("wait 2.8");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        game.Run("wait 0.2");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Game.Shown("TapPanel"));
        Assert.False(Game.Shown("MainMenuPanel"));
    }

    [Fact]
    public void TapBackEscapeAndExit()
    {
        using Game game = new Game();
        game.Menu();
        // Escape on the tap screen does nothing. On the main menu it opens the exit prompt, and
        // Yes stops the host.
        game.Run("key escape");
        Assert.False(Game.Shown("ExitPanel"));
        game.Run("click Tap");
        Assert.True(Game.Shown("MainMenuPanel"));
        game.Run("click MainMenuBack");
        Assert.True(Game.Shown("TapPanel"));
        game.Run("click Tap", "key escape");
        Assert.True(Game.Shown("ExitPanel"));
        game.Run("click No", "wait 0.5");
        Assert.False(Game.Shown("ExitPanel"));
        game.Run("key escape", "click Yes");
        Assert.False(Host.running);
    }

    [Fact]
    public void FreeGemsEveryTwoHoursSurviveARestart()
    {
        using Game game = new Game();
        game.Menu();
        game.Run("click Tap");
        Assert.True(Game.Shown("CollectDiamonds"));
        Assert.True(Game.Shown("FreeGemBox"));
        // A double tap collects once: gems stay 0 at 3.3 s and reach 80 by 3.6 s. A two-hour
        // countdown then starts, and the next claim time is saved under Time.
        string sounds = game.Run("click CollectDiamonds", "click CollectDiamonds", "wait 3.3");
        Assert.Contains("sound 1", sounds);
        Assert.Contains("sound 2", sounds);
        Assert.Equal(0, game.Gems);
        game.Run("wait 0.3");
        Assert.Equal(80, game.Gems);
        game.Run("wait 1");
        Assert.StartsWith("01:59:5", Game.Text("Countdown"));
        Assert.False(Game.Shown("CollectDiamonds"));
        Assert.True(DateTime.Parse(PlayerPrefs.GetString("Time")) > DateTime.Now.AddMinutes(119));

        // After a restart the countdown continues and the collect button stays hidden.
        game.Restart();
        game.Menu();
        game.Run("click Tap");
        Assert.StartsWith("01:59:", Game.Text("Countdown"));
        Assert.False(Game.Shown("CollectDiamonds"));
        Assert.Equal(80, game.Gems);
    }

    [Fact]
    public void GemTotalsAreShortenedInTheMenuAndTheFailedPanel()
    {
        using Game game = new Game();
        game.Menu();
        // Expected short forms: 999 stays 999, 2000 becomes 2K, 1500 becomes 1.50K and 3000000
        // becomes 3M.
        foreach (var (gems, text) in new[] { (999f, "999"), (2000f, "2K"), (1500f, "1.50K"), (3000000f, "3M") })
        {
            game.Gems = gems;
            game.Run("wait 0.1");
            Assert.Equal(text, Game.Text("Gems"));
        }
        game.Gems = 1500;
        // The failed panel uses the same short form.
        game.Level(1);
        game.Run("wait 1.1", "click CloseGuide");
        PlayerMovement.instance.power = 0;
        game.Run("wait 4");
        Assert.True(Game.Shown("FailedPanel"));
        Assert.Equal("1.50K", Game.Text("GemsTotal"));
        Assert.Equal("1.50K", Game.Text("VideoGems"));
    }

    [Fact]
    public void ShopSellsEachItemForItsPrice()
    {
        using Game game = new Game();
        game.Menu();
        game.Run("click Tap", "click Shop", "wait 0.5");
        string[] items = { "Shield", "Magnet", "ExtraTime", "BlockIce", "BlockRed", "BlockRegular" };
        int[] prices = { 850, 600, 650, 700, 800, 750 };
        // Each buy takes its price from 1000, adds one to the stock and shows its bought panel,
        // which closes within 5.1 s.
        for (int i = 0; i < 6; i++)
        {
            game.Gems = 1000;
            game.Run("click Buy" + items[i]);
            Assert.Equal(1000 - prices[i], game.Gems);
            Assert.Equal(1, PlayerPrefs.GetInt(items[i]));
            Assert.True(Game.Shown("Bought" + items[i]));
            game.Run("wait 5.1");
            Assert.False(Game.Shown("BoughtPanel"));
        }
        // 100 gems cannot buy a Shield at 850: nothing is spent and the not-enough-gems panel
        // opens.
        game.Gems = 100;
        game.Run("click BuyShield");
        Assert.Equal(100, game.Gems);
        Assert.Equal(1, PlayerPrefs.GetInt("Shield"));
        Assert.True(Game.Shown("NotEnoughGemsPanel"));
        game.Run("click OK");
        Assert.False(Game.Shown("NotEnoughGemsPanel"));

        game.Run("click ProductDetails3");
        Assert.True(Game.Shown("Detail3"));
        game.Run("click CloseDetails");
        Assert.False(Game.Shown("DetailsPanel"));
        // Closing a shop opened from the menu shows no banner. The bottom banner returns only when
        // the shop was reached through ContinueBirdSelection.
        string closed = game.Run("click CloseShop", "wait 0.5");
        Assert.False(Game.Shown("ShopPanel"));
        Assert.DoesNotContain("banner BottomRight shown", closed);

        game.Run("click BirdSelection", "wait 1");
        // ContinueShop is hidden and ContinueBirdSelection is pressed through Buttons directly, so
        // the shop opens by that route.
        Game.Find("ContinueShop").SetActive(false);
        game.Run("wait 0.1");
        MainMenuManager.instance.Buttons("ContinueBirdSelection");
        closed = game.Run("wait 0.5", "click CloseShop", "wait 0.5");
        Assert.Contains("banner BottomRight shown", closed);
    }

    [Fact]
    public void BirdsCycleAndAreBoughtAndSelected()
    {
        using Game game = new Game();
        game.Menu();
        // The bird on stand 1 is created between 0.4 and 0.6 s after the panel opens.
        game.Run("click Tap", "click BirdSelection", "wait 0.4");
        Assert.Equal(0, Game.Find("BirdStand1").transform.childCount);
        game.Run("wait 0.2");
        Assert.Equal("Bird1(Clone)", Game.Find("BirdStand1").transform.GetChild(0).name);
        Assert.False(Game.Shown("BuyOverlay"));

        game.Run("click NextBird", "wait 0.1");
        Assert.True(Game.Shown("BuyOverlay"));
        Assert.True(Game.Shown("BuyBird2"));
        Assert.False(Game.Shown("SelectBtn"));
        game.Gems = 100;
        // Bird2 needs more than 100 gems; from 20000 it costs 8000, and Bird3 then costs the
        // remaining 12000.
        game.Run("click BuyBird2");
        Assert.True(Game.Shown("NotEnoughGemsPanel"));
        Assert.Equal(0, PlayerPrefs.GetInt("RedBird"));
        game.Run("click OK");
        game.Gems = 20000;
        game.Run("click BuyBird2", "wait 0.1");
        Assert.Equal(12000, game.Gems);
        Assert.Equal(1, PlayerPrefs.GetInt("RedBird"));
        Assert.False(Game.Shown("BuyOverlay"));
        // SelectBtn stores the bird index: 1 for Bird2, 2 for Bird3 and 0 for Bird1.
        game.Run("click SelectBtn");
        Assert.Equal(1, PlayerPrefs.GetInt("SelectBtn"));

        game.Run("click NextBird", "wait 0.1");
        Assert.True(Game.Shown("BuyBird3"));
        game.Run("click BuyBird3", "wait 0.1");
        Assert.Equal(0, game.Gems);
        Assert.Equal(1, PlayerPrefs.GetInt("BlueBird"));
        game.Run("click SelectBtn");
        Assert.Equal(2, PlayerPrefs.GetInt("SelectBtn"));
        // NextBird wraps from Bird3 to Bird1, and PreBird wraps from Bird1 to Bird3.
        game.Run("click NextBird", "wait 0.1");
        Assert.True(Game.Shown("Bird1(Clone)"));
        game.Run("click SelectBtn");
        Assert.Equal(0, PlayerPrefs.GetInt("SelectBtn"));
        game.Run("click PreBird", "wait 0.1");
        Assert.True(Game.Shown("Bird3(Clone)"));
        Assert.False(Game.Shown("Bird1(Clone)"));

        // Closing removes the shown bird. Reopening starts again from Bird1 on stand 1, so two
        // PreBird steps from there land on Bird2.
        game.Run("click BirdClose", "wait 0.5");
        Assert.False(Game.Shown("BirdSelectionPanel"));
        Assert.Equal(0, Game.Find("BirdStand3").transform.childCount);
        game.Run("click BirdSelection", "wait 1");
        Assert.Equal(1, Game.Find("BirdStand1").transform.childCount);

        game.Run("click NextBird", "wait 1", "click BirdClose", "wait 1", "click BirdSelection", "wait 1");
        game.Run("click PreBird", "wait 1", "click PreBird", "wait 1");
        Assert.True(Game.Shown("Bird2(Clone)"));
        Assert.False(Game.Shown("Bird1(Clone)") || Game.Shown("Bird3(Clone)"));

        // Purchases persist across a restart, so Bird3 can still be selected.
        game.Restart();
        game.Run("wait 3.1", "click Tap", "click BirdSelection", "wait 1", "click PreBird", "wait 1", "click SelectBtn");
        Assert.Equal(2, PlayerPrefs.GetInt("SelectBtn"));
    }

    [Fact]
    public void WorldsAndLevelsFollowTheSavedProgress()
    {
        using Game game = new Game();
        // Progress 9 unlocks up to Level10. Stars add up per world out of 24 (3 + 2 = 5 in World1,
        // 1 in World2), and child 1 of a world tile is active while that world is locked.
        PlayerPrefs.SetInt("Levels", 9);
        game.Run("wait 3.1");
        DataPersistance.instance.SaveData(0, 3);
        DataPersistance.instance.SaveData(1, 2);
        DataPersistance.instance.SaveData(8, 1);
        game.Restart();
        game.Menu();
        Assert.True(Interactable("Level10"));
        Assert.False(Interactable("Level11"));
        Assert.False(Game.Find("World2").transform.GetChild(1).gameObject.activeSelf);
        Assert.True(Game.Find("World3").transform.GetChild(1).gameObject.activeSelf);
        Assert.Equal("5/24", Game.Text("World1Stars"));
        Assert.Equal("1/24", Game.Text("World2Stars"));
        Assert.True(Game.Find("Level2").transform.GetChild(1).gameObject.activeSelf);
        Assert.False(Game.Find("Level2").transform.GetChild(2).gameObject.activeSelf);

        // Swiping 200 pixels left moves to page 2, placing Worlds at x = -550.
        game.Run("click Tap", "touch 800 900", "drag 600 900", "lift", "wait 1");
        Assert.Equal(2, CreateProfile.instance.pageCount);
        Assert.Equal(-550, Game.Find("Worlds").transform.localPosition.x, 0);
        // A tap during a drag does not open a world. After the finger returns near its start and
        // lifts, the page stays 2 and World2 opens.
        game.Run("touch 800 900", "drag 700 900", "click World2");
        Assert.False(Game.Shown("LevelsPanel"));
        game.Run("drag 795 900", "lift", "click World2");
        Assert.Equal(2, CreateProfile.instance.pageCount);
        Assert.True(Game.Shown("LevelPage2"));
        Assert.Contains("can't be pressed", game.Run("click Level11"));

        // Picking a level passes through bird selection and the shop before loading: MainLoading
        // shows at 2.9 s and scene 2 is active by 3.1 s.
        game.Run("wait 5", "click Level10", "wait 1");
        Assert.Equal(10, MainMenuManager.LevelNum);
        Assert.True(Game.Shown("ContinueBirdSelection"));
        game.Run("click ContinueBirdSelection", "wait 0.5");
        Assert.True(Game.Shown("ContinueShop"));
        game.Run("click ContinueShop", "wait 2.9");
        Assert.True(Game.Shown("MainLoading"));
        game.Run("wait 0.2");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Game.Shown("Level10"));

        // Home returns to the main menu, not the tap screen.
        game.Run("wait 2", "click Pause", "click Home", "wait 3.1");
        Assert.True(Game.Shown("MainMenuPanel"));
        Assert.False(Game.Shown("TapPanel"));
        MainMenuManager.instance.EnvironmentSelection(1);
        game.Run("wait 5", "click Level10", "wait 1", "click ContinueBirdSelection", "wait 0.5", "click ContinueShop", "wait 3.1", "wait 2");
        // Next reloads the menu on World2's page with the worlds scrolled to page 2.
        string next = game.Run("click Pause", "click Next", "wait 3.3");
        Assert.Contains("scene 1 loaded", next);
        Assert.True(Game.Shown("LevelPage2"));
        game.Run("wait 1");
        Assert.Equal(2, CreateProfile.instance.pageCount);
        Assert.Equal(-550, Game.Find("Worlds").transform.localPosition.x, 0);
    }

    [Fact]
    public void SettingsSlidersAndGuide()
    {
        using Game game = new Game();
        game.Menu();
        game.Run("click Tap", "click Settings");
        Assert.True(Game.Shown("SettingsPanel"));
        // A music slider at 0 mutes the menu music and switches the music icon to off.
        game.Run("slide MusicSlider 0");
        Assert.Equal(0, MainMenuManager.instance.BackgroundMusicAS.volume);
        Assert.True(Game.Shown("MusicOff"));
        Assert.False(Game.Shown("MusicOn"));
        game.Run("slide SoundSlider 0");
        Assert.True(Game.Shown("SoundOff"));
        // Before the sound slider leaves zero, sound 0 is logged at volume 0; closing the panel
        // saves both sliders.
        Assert.Contains("sound 0 at 0", game.Run("slide MusicSlider 0.4", "slide SoundSlider 0.3", "click SettingsClose", "wait 0.5"));
        Assert.False(Game.Shown("SettingsPanel"));
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("Music"));
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("Sound"));

        // Saved volumes return to the music source and the sound slider on the next start.
        game.Restart();
        game.Menu();
        Assert.Equal(0.4f, MainMenuManager.instance.BackgroundMusicAS.volume);
        Assert.Equal(0.3f, MainMenuManager.instance.SoundSli.value);
        Assert.True(Game.Find("SoundOn").activeSelf);
        game.Run("click Tap", "click Guide");
        Assert.True(Game.Shown("GuidePanel"));
        game.Run("click CloseGuide");
        Assert.False(Game.Shown("GuidePanel"));
    }

    [Fact]
    public void VideoRewardsPayOncePerCooldown()
    {
        using Game game = new Game();
        game.Menu();
        game.Run("click Tap", "click AddFreeGems", "wait 0.5");
        // videoAdBtn3 pays 140 and locks itself and videoAdBtn4 for over 59 minutes via Video.
        // videoAdBtn2 stays open, pays 200 and sets Video2 over 64 minutes ahead.
        game.Run("click videoAdBtn3", "wait 0.2");
        Assert.Equal(140, game.Gems);
        Assert.False(Interactable("videoAdBtn3"));
        Assert.False(Interactable("videoAdBtn4"));
        Assert.True(Interactable("videoAdBtn2"));
        Assert.True(DateTime.Parse(PlayerPrefs.GetString("Video")) > DateTime.Now.AddMinutes(59));
        game.Run("wait 0.5", "click videoAdBtn2", "wait 0.2");
        Assert.Equal(340, game.Gems);
        Assert.False(Interactable("videoAdBtn2"));
        Assert.True(DateTime.Parse(PlayerPrefs.GetString("Video2")) > DateTime.Now.AddMinutes(64));

        // Both cooldowns survive a restart.
        game.Restart();
        game.Menu();
        game.Run("click Tap", "click AddFreeGems", "wait 0.5");
        Assert.Contains("can't be pressed", game.Run("click videoAdBtn3"));
        Assert.Contains("can't be pressed", game.Run("click videoAdBtn2"));
        Assert.Equal(340, game.Gems);

        // Writing the current time to Video while the host is stopped ends that cooldown. Offline,
        // the button then opens NotAvailablePanel and pays nothing.
        Host.Quit();
        PlayerPrefs.SetString("Video", DateTime.Now.ToString());
        Host.Start(game.data);
        game.Menu();
        game.Run("net off", "click Tap", "click AddFreeGems", "wait 0.5", "click videoAdBtn3");
        Assert.True(Game.Shown("NotAvailablePanel"));
        Assert.Equal(340, game.Gems);
        game.Run("click NotAvailableOK", "click Cancel", "wait 0.5");
        Assert.False(Game.Shown("AddFreeGemsPanel"));
    }

    [Fact]
    public void MenuAdsOnlyForPlayersWhoSeeAds()
    {
        using Game game = new Game();
        // With ads on by default, the menu shows the bottom banner and the noAds button, and
        // ContinueShop shows an interstitial.
        string start = game.Run("wait 3.2");
        Assert.Contains("banner BottomRight shown", start);
        Assert.True(Game.Find("noAds").activeSelf);
        // A level number is set directly, since no level was picked through the menu.
        MainMenuManager.LevelNum = 1;
        game.Run("click Tap", "wait 5", "click BirdSelection", "wait 1");
        MainMenuManager.instance.Buttons("ContinueBirdSelection");
        Assert.Contains("interstitial shown", game.Run("wait 0.5", "click ContinueShop"));

        // Menu(ads: false) takes effect from the next start, which shows no banner and hides
        // noAds.
        game.Restart();
        game.Menu(ads: false);
        game.Restart();
        start = game.Run("wait 3.2");
        Assert.DoesNotContain("banner", start);
        Assert.False(Game.Find("noAds").activeSelf);
    }
}
