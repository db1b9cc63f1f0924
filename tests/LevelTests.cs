/*
 * Plays single levels and checks control, arrows, hits, items, power-ups, the clock, completion,
 * failure offers, pausing, audio and ad pacing. Most tests start from Playing and then read
 * PlayerMovement.instance and GamePlayManager.instance directly. They also set fields such as
 * power or tempTimer to force an outcome. Wait lengths are chosen to land just before and just
 * after each delayed reaction, so each pair of checks pins its timing.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    static PlayerMovement Player { get { return PlayerMovement.instance; } }
    static GamePlayManager Manager { get { return GamePlayManager.instance; } }

    /// <summary>
    /// Progress must be stored before Menu so the level list reflects it; since progress 9 unlocks
    /// Level10, the default 39 covers every level loaded here. Level 1 opens a guide that stops
    /// time about a second in, so this waits 1.1 s and closes it.
    /// </summary>
    static Game Playing(int level, bool ads = true, int progress = 39)
    {
        Game game = new Game();
        PlayerPrefs.SetInt("Levels", progress);
        game.Menu(ads);
        game.Level(level);
        if (level == 1) game.Run("wait 1.1", "click CloseGuide");
        return game;
    }

    /// <summary>
    /// Child 1 of the player is the bird clone; its children are faces, with face 6 shown right
    /// after a hit and face 4 once that wears off.
    /// </summary>
    static bool Face(int child) { return Player.transform.GetChild(1).GetChild(child).gameObject.activeSelf; }

    [Fact]
    public void LevelStartSetsUpLevelBirdClockAndAudio()
    {
        using Game game = new Game();
        PlayerPrefs.SetInt("Levels", 39);
        PlayerPrefs.SetInt("RedBird", 1);
        PlayerPrefs.SetInt("SelectBtn", 1);
        PlayerPrefs.SetFloat("Music", 0.5f);
        PlayerPrefs.SetFloat("Sound", 0.3f);
        game.Menu();
        game.Level(1);
        Assert.Equal(Game.Find("Level1"), Player.activeLevel);
        Assert.Equal("Bird2(Clone)", Player.transform.GetChild(1).name);
        Assert.True(Game.Shown("Bird2Icon"));
        // A Music setting of 0.5 gives 0.5835 on the gameplay music source, so that volume is
        // scaled rather than copied. The 0.3 Sound setting is copied as-is to the tick-tock and
        // Android bypass sources.
        Assert.Equal(0.5835f, Manager.MusicAS.volume, 4);
        Assert.Equal(0.3f, Player.TickTockAS.volume);
        Assert.Equal(0.3f, AndroidAudioBypass.BypassAudioSource.instance.m_volume);
        // The open guide pauses time, so the clock text must not change over two seconds.
        game.Run("wait 1");
        Assert.True(Game.Shown("GuidePanel"));
        Assert.Equal(0, Time.timeScale);
        string clock = Game.Text("Clock");
        game.Run("wait 2");
        Assert.Equal(clock, Game.Text("Clock"));
        game.Run("click CloseGuide", "wait 2");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("00:57", Game.Text("Clock"));

        game.Run("click Pause", "click Home", "wait 3.1", "wait 5");
        PlayerPrefs.SetInt("SelectBtn", 2);
        PlayerPrefs.SetInt("BlueBird", 1);
        MainMenuManager.instance.EnvironmentSelection(3);
        // Worlds hold eight levels each (24 stars per world), so Level27 is child index 2 of
        // World4. This level starts with 90 seconds on a red clock.
        game.Run("wait 0.5", "click Level27", "wait 1", "click ContinueBirdSelection", "wait 0.5", "click ContinueShop", "wait 3.1");
        Assert.Equal(Game.Find("World4").transform.GetChild(2).gameObject, Player.activeLevel);
        Assert.True(Player.activeLevel.activeSelf);
        Assert.Equal(90, Player.timeOnLevelStart);
        Assert.Equal(255, Game.Find("Clock").GetComponent<Text>().color.r);
        Assert.Equal("Bird3(Clone)", Player.transform.GetChild(1).name);
        Assert.True(Game.Shown("Bird3Icon"));

        game.Run("click Pause", "click Home", "wait 3.1", "wait 5");
        // With the blue bird no longer owned, SelectBtn 2 falls back to the default Bird1.
        PlayerPrefs.SetInt("BlueBird", 0);
        MainMenuManager.instance.EnvironmentSelection(3);
        game.Run("wait 0.5", "click Level27", "wait 1", "click ContinueBirdSelection", "wait 0.5", "click ContinueShop", "wait 3.1");
        Assert.Equal("Bird1(Clone)", Player.transform.GetChild(1).name);
        Assert.True(Game.Shown("Bird1Icon"));
    }

    [Fact]
    public void TouchSteersAndLiftingSlowsTime()
    {
        using Game game = Playing(2);
        // Lifting the finger slows time to 0.12 and scales the physics step with it: 0.02 × 0.12 =
        // 0.0024.
        game.Run("lift");
        Assert.Equal(0.12f, Time.timeScale);
        Assert.Equal(0.0024f, Time.fixedDeltaTime, 5);
        game.Run("touch 100 100");
        Assert.Equal(1, Time.timeScale);
        Vector2 start = Player.transform.position;
        // A drag moves the bird by the finger's offset: here +50 and −20 from the touch at (100,
        // 100).
        game.Run("drag 150 80");
        Assert.Equal(start.x + 50, Player.transform.position.x, 1);
        Assert.Equal(start.y - 20, Player.transform.position.y, 1);
        // An extreme drag is clamped to x = Screen.width and y = 1.
        game.Run("drag 5000 -5000");
        Assert.Equal(Screen.width, Player.transform.position.x, 1);
        Assert.Equal(1, Player.transform.position.y, 1);
    }

    [Fact]
    public void ArrowsSpawnFallLeaveAndSpeedUpUnlessBlocked()
    {
        using Game game = Playing(2);
        string five = game.Spawned("FiveArrows");
        GameObject arrow = Game.Find(five);
        float y = arrow.transform.localPosition.y;
        // Arrows fall, and after about four seconds they are disabled and put back at their start
        // height for reuse.
        game.Run("wait 0.5");
        Assert.True(arrow.transform.localPosition.y < y);
        game.Run("wait 4");
        Assert.False(arrow.activeSelf);
        Assert.Equal(y, arrow.transform.localPosition.y);
        game.Spawned("RedArrow");
        game.Spawned("IceArrow");
        game.Spawned("PowerArrow");
        Assert.True(Player.arrows[0].GetComponent<LerpArrow>().arrowSpeed > 20000);

        PlayerPrefs.SetInt("BlockIce", 1);
        PlayerPrefs.SetInt("BlockRed", 1);
        PlayerPrefs.SetInt("BlockRegular", 1);
        // With all three blocks active, 75 steps of 0.1 s (7.5 s) check that no blocked arrow
        // switches from inactive to active; arrows already in flight may stay.
        game.Run("wait 0.1", "click ActiveBlockIce", "click ActiveBlockRed", "click ActiveBlockRegular");
        GameObject[] blocked = Player.arrows.Concat(Player.redArrows).Concat(Player.freezArrows).ToArray();
        for (int i = 0; i < 75; i++)
        {
            bool[] before = blocked.Select(a => a.activeSelf).ToArray();
            game.Run("wait 0.1");
            Assert.DoesNotContain(true, blocked.Select((a, k) => a.activeSelf && !before[k]));
        }
    }

    [Fact]
    public void HitsTakePowerUnlessShielded()
    {
        using Game game = Playing(2);
        // A FiveArrows hit takes 15 power (100 to 85), plays sound 5 and sets the bar to power /
        // 100 = 0.85. A later red arrow takes 10 more.
        string sounds = game.Run("hit " + game.Spawned("FiveArrows"), "wait 0.1");
        Assert.Equal(85, Player.power);
        Assert.Contains("sound 5", sounds);
        Assert.True(Game.Shown("BloodExplosion(Clone)"));
        Assert.Equal("85", Game.Text("Power"));
        Assert.Equal(0.85f, Game.Find("PowerBar").GetComponent<Image>().fillAmount, 3);
        Assert.True(Face(6));
        game.Run("wait 3.2");
        Assert.True(Face(4));
        game.Run("hit " + game.Spawned("RedArrow"), "wait 0.1");
        Assert.Equal(75, Player.power);
        game.Run("touch 500 500", "hit " + game.Spawned("IceArrow"));
        Assert.True(Game.Shown("SnowHard(Clone)"));
        Vector2 start = Player.transform.position;
        // While frozen, a 100-pixel drag moves the bird only 20. After 2.1 s the next 100 moves it
        // fully, ending at start + 120.
        game.Run("drag 600 500");
        Assert.Equal(start.x + 20, Player.transform.position.x, 1);
        game.Run("wait 2.1", "drag 700 500");
        Assert.Equal(start.x + 120, Player.transform.position.x, 1);
        // Power arrows add 20 (75 to 95) and cap at 100.
        game.Run("hit " + game.Spawned("PowerArrow"), "wait 0.1");
        Assert.Equal(95, Player.power);
        game.Run("hit " + game.Spawned("PowerArrow"), "wait 0.1");
        Assert.Equal(100, Player.power);

        // The shield pickup blocks the power loss and plays sound 6 instead of 5; it wears off
        // within five seconds.
        game.Run("hit " + game.Spawned("ShieldPickup"));
        Assert.True(Player.protection);
        sounds = game.Run("hit " + game.Spawned("FiveArrows"), "wait 0.1");
        Assert.Equal(100, Player.power);
        Assert.Contains("sound 6", sounds);
        game.Run("wait 5");
        Assert.False(Player.protection);
    }

    [Fact]
    public void ItemsSpawnOnceEachAndCompleteTheLevel()
    {
        using Game game = Playing(2);
        game.Run("wait 6");
        Assert.Equal(1, Engine.All.Count(g => g.name == "Coin(Clone)"));
        Assert.Equal(1, Engine.All.Count(g => g.name == "Apple(Clone)"));
        game.Run("hit Coin(Clone)", "wait 0.1");
        // Counters read "collected/total" on the active level's children: child 0 for coins and
        // child 2 for another item. Collecting everything clears playOnce and opens the complete
        // panel about four seconds later.
        Assert.Equal("1/2", Player.activeLevel.transform.GetChild(0).GetComponent<Text>().text);
        game.CollectAll();
        Assert.Equal("1/1", Player.activeLevel.transform.GetChild(2).GetComponent<Text>().text);
        Assert.False(Player.playOnce);
        game.Run("wait 4.1");
        Assert.True(Game.Shown("CompletePanel"));
    }

    [Fact]
    public void PowerUpsUseStockAndRunOut()
    {
        using Game game = Playing(2);
        foreach (string p in new[] { "Shield", "Magnet", "ExtraTime", "BlockIce", "BlockRed", "BlockRegular" }) PlayerPrefs.SetInt(p, 1);
        PlayerPrefs.SetInt("ExtraTime", 2);
        game.Run("wait 0.1");
        Assert.Equal("2", Game.Text("ExtraTimeCount"));
        float time = Player.tempTimer;
        // Each ExtraTime use adds 10 seconds (two uses, +20) and spends one unit; with none left
        // the button can't be pressed.
        game.Run("click ActiveExtraTime", "click ActiveExtraTime");
        Assert.Equal(time + 20, Player.tempTimer, 0);
        Assert.Contains("can't be pressed", game.Run("click ActiveExtraTime"));
        // Using the last Shield sets its stock to 0 and hides its counter.
        game.Run("click ActiveShield", "click ActiveMagnet", "click ActiveBlockIce", "click ActiveBlockRed", "click ActiveBlockRegular");
        Assert.True(Player.protection && Manager.ShieldExtraProtection && Manager.MagnetActivated);
        Assert.Equal(0, PlayerPrefs.GetInt("Shield"));
        Assert.False(Game.Shown("ShieldCount"));
        // Counted from activation, Shield and BlockRegular last about 8 s (still on at 7.7, off by
        // 8.0). Magnet ends by about 9.1 s, BlockRed by 10.1 s and BlockIce by 12.1 s.
        game.Run("wait 7.7");
        Assert.True(Player.protection && Manager.BlockRegularActivated);
        game.Run("wait 0.3");
        Assert.False(Player.protection || Manager.BlockRegularActivated);
        Assert.True(Manager.MagnetActivated && Manager.BlockRedActivated);
        PlayerPrefs.SetInt("Shield", 1);
        game.Run("wait 0.1", "click ActiveShield");
        Assert.True(Player.ShieldBar.activeSelf);
        Assert.True(Player.ShieldBar.GetComponent<Image>().fillAmount > 0.95f);
        game.Run("wait 1");
        Assert.False(Manager.MagnetActivated);
        game.Run("wait 1");
        Assert.False(Manager.BlockRedActivated);
        game.Run("wait 2");
        Assert.False(Manager.BlockIceActivated);

        PlayerPrefs.SetInt("Magnet", 1);
        // With power at zero the level has failed, so pressing ActiveMagnet leaves the stock
        // unspent.
        Player.power = 0;
        game.Run("wait 0.3");
        Manager.AchivementsBtn("ActiveMagnet");
        Assert.Equal(1, PlayerPrefs.GetInt("Magnet"));
    }

    [Fact]
    public void ClockRunsOutIntoTimeOver()
    {
        using Game game = Playing(2);
        // The level-2 clock shows 00:10 after 49.5 s, and the tick-tock source is enabled only
        // once 50 s have passed.
        game.Run("wait 49.5");
        Assert.Equal("00:10", Game.Text("Clock"));
        Assert.False(Player.TickTockAS.enabled);
        game.Run("wait 0.5");
        Assert.True(Player.TickTockAS.enabled);
        // Time over is not immediate: the panel is still hidden ten seconds later and appears
        // within the next 2.5 s.
        game.Run("wait 10");
        Assert.False(Game.Shown("TimeOverPanel"));
        Assert.Contains("shown TimeOverPanel", game.Run("wait 2.5"));
    }

    [Fact]
    public void CompletionRewardsStarsGemsProgressAndAsksForARating()
    {
        using Game game = Playing(5, ads: false, progress: 4);
        game.Gems = 100;
        game.CollectAll();
        float left = Player.tempTimer;
        // Finishing with the full clock gives three stars saved under index 4 (level 5), pays 70
        // gems (100 to 170) and raises progress to 5.
        game.Run("wait 4.1");
        Assert.True(Game.Shown("CompletePanel"));
        Assert.True(Game.Shown("Star3"));
        Assert.Equal(3, DataPersistance.instance.LoadData(4));
        Assert.Equal(170, game.Gems);
        Assert.Equal(5, PlayerPrefs.GetInt("Levels"));

        // Retries with 9.5 s and 5.5 s left give two stars and one star.
        foreach (var (timeLeft, stars) in new[] { (9.5f, 2), (5.5f, 1) })
        {
            game.Run("click Retry", "wait 0.2");
            game.CollectAll(() => Player.tempTimer = timeLeft);
            game.Run("wait 4.1");
            Assert.Equal(stars, DataPersistance.instance.LoadData(4));
        }

        // RateTime 5 swaps the complete panel for the rating panel. NotYet resets RateTime to 1
        // without rating, while OkSure opens a web address and records Rate = 1.
        PlayerPrefs.SetInt("RateTime", 5);
        game.Run("click Retry", "wait 0.2");
        game.CollectAll();
        game.Run("wait 4.1");
        Assert.True(Game.Shown("RateUsPanel"));
        Assert.False(Game.Shown("CompletePanel"));
        game.Run("click NotYet", "wait 0.5");
        Assert.True(Game.Shown("CompletePanel"));
        Assert.Equal(1, PlayerPrefs.GetInt("RateTime"));
        Assert.Equal(0, PlayerPrefs.GetInt("Rate"));

        PlayerPrefs.SetInt("RateTime", 5);
        game.Run("click Retry", "wait 0.2");
        game.CollectAll();
        game.Run("wait 4.1");
        Assert.Contains("open https://", game.Run("click OkSure"));
        Assert.Equal(1, PlayerPrefs.GetInt("Rate"));
        Assert.True(Game.Shown("CompletePanel"));
    }

    [Fact]
    public void FailureOffersOneContinue()
    {
        using Game game = Playing(2);
        // The failed flow is delayed: nothing shows at 3.5 s, the video offer appears by 3.7 s
        // with an 11-second countdown, then FailedAds once it runs out.
        game.Run("wait 2", "hit " + game.Spawned("FiveArrows"), "wait 0.1");
        game.Run("hit Coin(Clone)", "wait 0.1");
        Player.power = 0;
        game.Run("wait 3.5");
        Assert.False(Game.Shown("FailedPanel"));
        game.Run("wait 0.2");
        Assert.True(Game.Shown("VideoOffer"));
        Assert.Equal("11", Game.Text("VideoTimer"));
        game.Run("wait 11.5");
        Assert.False(Game.Shown("VideoOffer"));
        Assert.True(Game.Shown("FailedAds"));

        // Offline, the continue is offered for gems: 499 is refused, and 600 pays 500. The level
        // reloads with full power, the collected coin kept and 15 to 20 extra seconds.
        game.Run("click Retry", "wait 2", "net off");
        float left = Player.tempTimer;
        game.Run("hit " + game.Spawned("Coin(Clone)"), "wait 0.1");
        Player.power = 0;
        game.Run("wait 3.7");
        Assert.True(Game.Shown("GemsOffer"));
        game.Gems = 499;
        game.Run("click ContinueWithDiamonds");
        Assert.Equal(499, game.Gems);
        Assert.True(Game.Shown("GemsOffer"));
        game.Gems = 600;
        string reload = game.Run("click ContinueWithDiamonds", "wait 0.1");
        Assert.Contains("scene 2 loaded", reload);
        Assert.Equal(100, game.Gems);
        Assert.Equal(100, Player.power);
        Assert.Equal(1, ItemCountLevels.instance.currentItemsCount[0]);
        Assert.InRange(Player.tempTimer, left + 15, left + 20);
        // Only one continue per attempt: the next failure goes straight to FailedPlain.
        Player.power = 0;
        game.Run("wait 3.7");
        Assert.False(Game.Shown("GemsOffer"));
        Assert.True(Game.Shown("FailedPlain"));

        // Online again, closing the video offer leads to FailedAds, and continuing by video
        // reloads with hasContinued set.
        game.Run("net on", "click Retry", "wait 2");
        Player.power = 0;
        game.Run("wait 3.7", "click CloseAd", "wait 0.5");
        Assert.True(Game.Shown("FailedAds"));
        game.Run("click Retry", "wait 2");
        Player.power = 0;
        Assert.Contains("scene 2 loaded", game.Run("wait 3.7", "click ContinueWithVideoAd", "wait 0.2"));
        Assert.True(Player.hasContinued);
    }

    [Fact]
    public void PauseMenu()
    {
        using Game game = Playing(9);
        // Pause freezes time; after Resume it stays frozen for at least 0.2 s and is back to 1 by
        // 0.4 s.
        game.Run("click Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Game.Shown("PausePanel"));
        game.Run("click Resume", "wait 0.2");
        Assert.Equal(0, Time.timeScale);
        game.Run("wait 0.2");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Game.Shown("PausePanel"));
        // Going to the background opens the pause panel; Retry reloads scene 2 and restores normal
        // time.
        game.Run("background");
        Assert.True(Game.Shown("PausePanel"));
        Assert.Contains("scene 2 loaded", game.Run("click Retry"));
        Assert.Equal(1, Time.timeScale);
        // Next from level 9 returns to the menu on World2's page, skipping the tap screen; once a
        // level is complete, Pause does nothing.
        game.Run("wait 1.1", "click Pause", "click Next", "wait 3.3");
        Assert.True(Game.Shown("LevelPage2"));
        Assert.False(Game.Shown("TapPanel"));

        game.Run("wait 5", "click Level9", "wait 1", "click ContinueBirdSelection", "wait 0.5", "click ContinueShop", "wait 3.1", "wait 1");
        game.CollectAll();
        game.Run("click Pause");
        Assert.False(Game.Shown("PausePanel"));
    }

    [Fact]
    public void AudioSlidersInPlay()
    {
        using Game game = Playing(2);
        // The in-level music slider scales like the saved setting (0.5 gives 0.5835) while sound
        // is copied. Resume plays sound 12 at the sound volume, and both values are saved.
        game.Run("click Pause", "slide MusicSlider 0.5", "slide SoundSlider 0.2");
        Assert.Equal(0.5835f, Manager.MusicAS.volume, 4);
        Assert.Equal(0.2f, Player.TickTockAS.volume);
        Assert.Contains("sound 12 at 0.2", game.Run("slide MusicSlider 0", "click Resume"));
        Assert.Equal(0, Manager.MusicAS.volume);
        Assert.Equal(0, PlayerPrefs.GetFloat("Music"));
        Assert.Equal(0.2f, PlayerPrefs.GetFloat("Sound"));
    }

    [Fact]
    public void AdPacingForPlayersWhoSeeAds()
    {
        using Game game = Playing(6);
        // The first three pauses show no interstitial, and PauseAds appears from the second one
        // on. The fourth pause shows an interstitial and resets interstitialAdCounter.
        for (int i = 1; i <= 3; i++)
        {
            Assert.DoesNotContain("interstitial shown", game.Run("click Pause", "wait 0.1"));
            Assert.Equal(i > 1, Game.Shown("PauseAds"));
            game.Run("click Resume", "wait 0.5");
        }
        Assert.Contains("interstitial shown", game.Run("click Pause", "wait 0.2"));
        Assert.Equal(0, Manager.interstitialAdCounter);
        game.Run("click Resume", "wait 0.5");

        // adChecker 2 makes the next completion show the AdColony video with CompleteAds and reset
        // the counter to 0. At 0, the next completion shows an interstitial and moves it to 1.
        GamePlayManager.adChecker = 2;
        game.CollectAll();
        Assert.Contains("AdColony zone-video shown", game.Run("wait 4.1"));
        Assert.True(Game.Shown("CompleteAds"));
        Assert.Equal(0, GamePlayManager.adChecker);
        game.Run("click Retry", "wait 2");
        game.CollectAll();
        Assert.Contains("interstitial shown", game.Run("wait 4.1"));
        Assert.Equal(1, GamePlayManager.adChecker);
    }
}
