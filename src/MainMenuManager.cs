/*
 * Runs the main menu scene. On start it rebuilds level unlocks, star counts and world locks from
 * saved data, restores the audio settings and ad state, and turns three saved deadlines back into
 * countdowns in seconds. Each frame, Update runs those countdowns down, switches the free-gem and
 * video buttons, shows the gem total in short form, and keeps the bird carousel's buttons in line
 * with what has been bought and selected. UI buttons go through the string-keyed Buttons method,
 * which opens and closes panels, spends gems and cycles the three birds. Deadlines are saved as
 * absolute times on pause or quit, so the countdowns keep running while the game is closed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using DG.Tweening;
using UnityEngine.Advertisements;

public class MainMenuManager : MonoBehaviour {

    /// <summary>
    /// Level chosen in the menu. It is static, so it outlives scene loads, and Slide reads it on
    /// return to decide which world's level page to reopen.
    /// </summary>
    public static int LevelNum;
    private DateTime leaveDatetime;
    public Text timeText, TotalGems, E1Stars, E2Stars, E3Stars, E4Stars, E5Stars;
    /// <summary>
    /// Seconds left on the free-gem countdown and on the two video-ad countdowns. Start fills them
    /// from saved deadlines, Update runs them down to zero, and pause or quit saves them again as
    /// deadlines.
    /// </summary>
    public double temp, tempVideoTime, tempVideoTime2;
    public Transform bird1OrigPos, bird2OrigPos, bird3OrigPos;
    public GameObject bird1, bird2, bird3;
    public GameObject MainMenuPanel, TapPanel, ShopPanel, DetailsPanel, BirdSelectionPanel, LevelsPanel, SettingsPanel, ExitPanel, GuidePanel;
    private GameObject bird1Prefab, bird2Prefab, bird3Prefab;
    public Transform bird1Pos, bird2Pos, bird3Pos;
    public GameObject BuyBirdBtn2, BuyBirdBtn3, SelectBirdBtn, MainLoading, NotEnoughGemsPanel, BoughtPanel;
    /// <summary>
    /// Says which of the three birds the carousel is showing. The Pre/Next handlers keep exactly
    /// one of them true once a bird has been instantiated.
    /// </summary>
    bool B1, B2, B3;
    /// <summary>
    /// Says whether each bird has been instantiated since the selection panel last opened. When it
    /// is set, the carousel reuses the hidden instance instead of making a new one.
    /// </summary>
    bool B1Inst, B2Inst, B3Inst;
    public GameObject NextCollectDiamond, NextCollectDiamondBox, CollectFreeDiamondsBox, CollectFreeDiamondsBtn, BirdBoughtPanel, AddFreeGemsPanel;
    public GameObject[] Levels, Environments;
    /// <summary>
    /// Set by other scenes before they load this one. Start reads each flag and clears it, so it
    /// takes effect only once: NextLevel skips the tap screen and reopens the level page, Home only
    /// skips the tap screen.
    /// </summary>
    public static bool NextLevel, Home;

    /// <summary>
    /// Assigned in Start, not Awake, so other objects can reach it only after this Start has run.
    /// </summary>
    public static MainMenuManager instance;

    /// <summary>
    /// True only while the main menu shows none of the overlay panels that Update checks. Other
    /// code can read it to decide whether swiping is allowed.
    /// </summary>
    public bool canSwipe = false;
    public AudioSource BackgroundMusicAS, MenuSoundsAS;
    public AudioClip ButtonClickAC, AudioClipTemp, GemsOpenAC, GemsCollectAC;

    /// <summary>
    /// Blocks a second collect tap during the 3.5-second animation. CollectNextDiamondFunc clears
    /// it again.
    /// </summary>
    bool diamondscollected;
    /// <summary>
    /// Star sums for the five worlds of eight levels each. Each level adds 0 to 3, so each sum
    /// ranges from 0 to 24.
    /// </summary>
    int worldStars1, worldStars2, worldStars3, worldStars4,worldStars5;

    public GameObject MusicOn, MusicOff, Sound;
    public Slider MusicSli, SoundSli;

    public GameObject videoAdBtn2, videoAdBtn3, videoAdBtn4, noAds, NotAvailablePanel;

    /// <summary>
    /// Static flags raised just before a video ad is shown. Start resets them, and nothing else in
    /// this class reads them.
    /// </summary>
    public static bool hasVideoAdPlayed, hasVideo2AdPlayed;

    /// <summary>
    /// Sets the menu up from saved data. The three countdown fields must be ready before the first
    /// Update, which already compares them against zero.
    /// </summary>
    void Start() {
        instance = this;
        Time.timeScale = 1;
        B1 = B2 = B3 = B1Inst = B2Inst = B3Inst = false;
        diamondscollected = false;
        hasVideoAdPlayed = false;
        hasVideo2AdPlayed = false;

        // Each key holds an absolute deadline. Subtracting now gives the seconds still left. If a
        // deadline was saved two hours ahead and the game reopens 30 minutes later, temp is 5400.
        // A deadline in the past gives a negative value, which Update clamps to zero.
        if (PlayerPrefs.HasKey("Time")) {
            DateTime leaveTime = Convert.ToDateTime(PlayerPrefs.GetString("Time"));
            TimeSpan span = leaveTime.Subtract(DateTime.Now);
            temp = span.TotalSeconds;
        }
        if (PlayerPrefs.HasKey("Video")) {
            DateTime leaveTime = Convert.ToDateTime(PlayerPrefs.GetString("Video"));
            TimeSpan span = leaveTime.Subtract(DateTime.Now);
            tempVideoTime = span.TotalSeconds;
        }
        if (PlayerPrefs.HasKey("Video2")) {
            DateTime leaveTime = Convert.ToDateTime(PlayerPrefs.GetString("Video2"));
            TimeSpan span = leaveTime.Subtract(DateTime.Now);
            tempVideoTime2 = span.TotalSeconds;
        }

        // Unlocks levels 0 up to the saved Levels value, inclusive. A fresh install reads 0 and
        // unlocks only the first level. The saved value must stay below the length of Levels.
        for (int i = 0; i <= PlayerPrefs.GetInt("Levels"); i++) {
            Levels[i].GetComponent<Button>().interactable = true;
        }

        // Child 1 of each environment is hidden to unlock that world, one world for every eight
        // cleared levels. For example, Levels = 17 falls in the 16–23 branch and unlocks worlds 0
        // to 2. The first world is unlocked in every case.
        if (PlayerPrefs.GetInt("Levels") >= 32) {
            Environments[0].transform.GetChild(1).gameObject.SetActive(false);
            Environments[1].transform.GetChild(1).gameObject.SetActive(false);
            Environments[2].transform.GetChild(1).gameObject.SetActive(false);
            Environments[3].transform.GetChild(1).gameObject.SetActive(false);
            Environments[4].transform.GetChild(1).gameObject.SetActive(false);
        } else if (PlayerPrefs.GetInt("Levels") >= 24 && PlayerPrefs.GetInt("Levels") < 32) {
            Environments[0].transform.GetChild(1).gameObject.SetActive(false);
            Environments[1].transform.GetChild(1).gameObject.SetActive(false);
            Environments[2].transform.GetChild(1).gameObject.SetActive(false);
            Environments[3].transform.GetChild(1).gameObject.SetActive(false);
        } else if (PlayerPrefs.GetInt("Levels") >= 16 && PlayerPrefs.GetInt("Levels") < 24) {
            Environments[0].transform.GetChild(1).gameObject.SetActive(false);
            Environments[1].transform.GetChild(1).gameObject.SetActive(false);
            Environments[2].transform.GetChild(1).gameObject.SetActive(false);
        } else if (PlayerPrefs.GetInt("Levels") >= 8 && PlayerPrefs.GetInt("Levels") < 16) {
            Environments[0].transform.GetChild(1).gameObject.SetActive(false);
            Environments[1].transform.GetChild(1).gameObject.SetActive(false);
        }
        else {
            Environments[0].transform.GetChild(1).gameObject.SetActive(false);
        }
        Environments[0].transform.GetChild(1).gameObject.SetActive(false);

        // Levels must hold at least 40 entries. For each level, the saved star count (1 to 3)
        // turns on that many of the first three star children of its button. A count of zero or
        // anything above 3 turns none on.
        for (int i = 0; i < 40; i++) {
            if (DataPersistance.instance.LoadData(i) == 1) {
                Levels[i].transform.GetChild(0).gameObject.SetActive(true);
            } else if (DataPersistance.instance.LoadData(i) == 2) {
                Levels[i].transform.GetChild(0).gameObject.SetActive(true);
                Levels[i].transform.GetChild(1).gameObject.SetActive(true);
            } else if (DataPersistance.instance.LoadData(i) == 3) {
                Levels[i].transform.GetChild(0).gameObject.SetActive(true);
                Levels[i].transform.GetChild(1).gameObject.SetActive(true);
                Levels[i].transform.GetChild(2).gameObject.SetActive(true);
            }

            // Adds the level's stars to its world: indexes 0–7 go to world 1, 8–15 to world 2, and
            // so on up to 39.
            if (i >= 0 && i < 8) {
                worldStars1 = worldStars1 + DataPersistance.instance.LoadData(i);
            } else if (i >= 8 && i < 16) {
                worldStars2 = worldStars2 + DataPersistance.instance.LoadData(i);
            } else if (i >= 16 && i < 24) {
                worldStars3 = worldStars3 + DataPersistance.instance.LoadData(i);
            } else if (i >= 24 && i < 32) {
                worldStars4 = worldStars4 + DataPersistance.instance.LoadData(i);
            } else if (i >= 32 && i < 40) {
                worldStars5 = worldStars5 + DataPersistance.instance.LoadData(i);
            }
        }

        // Shows each world's stars out of its maximum of 24 (eight levels times three stars), for
        // example "13/24".
        E1Stars.text = worldStars1.ToString("f0") + "/24";
        E2Stars.text = worldStars2.ToString("f0") + "/24";
        E3Stars.text = worldStars3.ToString("f0") + "/24";
        E4Stars.text = worldStars4.ToString("f0") + "/24";
        E5Stars.text = worldStars5.ToString("f0") + "/24";

        // Returning from a finished level skips the tap screen and opens the matching level page
        // after 0.1 seconds.
        if (NextLevel) {
            NextLevel = false;
            TapPanel.SetActive(false);
            MainMenuPanel.SetActive(true);
            Invoke("Slide", 0.1f);
        }
        if (Home) {
            Home = false;
            TapPanel.SetActive(false);
            MainMenuPanel.SetActive(true);

        }

        // Restores the saved music volume to the slider, the audio source and the on/off icons.
        // Without a saved key, the scene's own values stay.
        if (PlayerPrefs.HasKey("Music")) {
            MusicSli.value = PlayerPrefs.GetFloat("Music");
            if (PlayerPrefs.GetFloat("Music") == 0) {
                MusicOff.SetActive(true);
                MusicOn.SetActive(false);
            } else {
                MusicOff.SetActive(false);
                MusicOn.SetActive(true);
            }
            BackgroundMusicAS.volume = PlayerPrefs.GetFloat("Music");
        }
        // Restores the saved effects volume on the slider and on the bypass audio player. The
        // Sound icons are not touched here.
        if (PlayerPrefs.HasKey("Sound")) {
            SoundSli.value = PlayerPrefs.GetFloat("Sound");
            AndroidAudioBypass.BypassAudioSource.instance.m_volume = PlayerPrefs.GetFloat("Sound");
        }

        // Enables the ad setup component on the object named "AdInit", then loads the saved ad
        // state. That state must be loaded before adsTotal is read just below.
        GameObject.Find("AdInit").GetComponent<AdInitialization>().enabled = true;
        DataPersistanceAds.instance.LoadData();
        // When adsTotal is zero, a banner is shown, but only with a connection. When it is
        // nonzero, the noAds object is hidden.
        if (DataPersistanceAds.instance.adsTotal == 0) {
            if (CheckInternetConnection.instance.checkCon) {
                AdManager.instance.showAdMobBannerAtBottomRight();
            }
            
        } else {
            noAds.SetActive(false);
        }
        // Video ads are preloaded so the video buttons can play them later.
        if (CheckInternetConnection.instance.checkCon) {
            AdManager.instance.LoadVideoAds();
        }

    }

    /// <summary>
    /// Reopens the level page for the world that holds LevelNum and moves the CreateProfile pager
    /// to it. For world n (counting from 0), pageCount is n + 1 and lerpPage is n × (wide +
    /// spaceBetweenProfileImages). For example, LevelNum 18 opens child 2 with pageCount 3 and
    /// lerpPage twice the page width.
    /// </summary>
    void Slide() {
        // The first world needs no pager change, so this branch only opens and animates its page.
        if (LevelNum >= 1 && LevelNum <= 7) {
            LevelsPanel.SetActive(true);
            LevelsPanel.transform.GetChild(0).gameObject.SetActive(true);
            LevelsPanel.transform.GetChild(0).GetComponent<DOTweenAnimation>().DORestartById("1");
        } else if (LevelNum >= 8 && LevelNum <= 15) {
            LevelsPanel.SetActive(true);
            LevelsPanel.transform.GetChild(1).gameObject.SetActive(true);
            LevelsPanel.transform.GetChild(1).GetComponent<DOTweenAnimation>().DORestartById("1");
            CreateProfile.instance.lerpTimer = 0;
            CreateProfile.instance.side = "right";
            CreateProfile.instance.pageCount = 2;
            CreateProfile.instance.lerpPage = (CreateProfile.instance.wide + CreateProfile.instance.spaceBetweenProfileImages) * 1;
        } else if (LevelNum >= 16 && LevelNum <= 23) {
            LevelsPanel.SetActive(true);
            LevelsPanel.transform.GetChild(2).gameObject.SetActive(true);
            LevelsPanel.transform.GetChild(2).GetComponent<DOTweenAnimation>().DORestartById("1");
            CreateProfile.instance.lerpTimer = 0;
            CreateProfile.instance.side = "right";
            CreateProfile.instance.pageCount = 3;
            CreateProfile.instance.lerpPage = (CreateProfile.instance.wide + CreateProfile.instance.spaceBetweenProfileImages) * 2;
        } else if (LevelNum >= 24 && LevelNum <= 31) {
            LevelsPanel.SetActive(true);
            LevelsPanel.transform.GetChild(3).gameObject.SetActive(true);
            LevelsPanel.transform.GetChild(3).GetComponent<DOTweenAnimation>().DORestartById("1");
            CreateProfile.instance.lerpTimer = 0;
            CreateProfile.instance.side = "right";
            CreateProfile.instance.pageCount = 4;
            CreateProfile.instance.lerpPage = (CreateProfile.instance.wide + CreateProfile.instance.spaceBetweenProfileImages) * 3;
        } else {
            LevelsPanel.SetActive(true);
            LevelsPanel.transform.GetChild(4).gameObject.SetActive(true);
            LevelsPanel.transform.GetChild(4).GetComponent<DOTweenAnimation>().DORestartById("1");
            CreateProfile.instance.lerpTimer = 0;
            CreateProfile.instance.side = "right";
            CreateProfile.instance.pageCount = 5;
            CreateProfile.instance.lerpPage = (CreateProfile.instance.wide + CreateProfile.instance.spaceBetweenProfileImages) * 4;
        }
    }

    /// <summary>
    /// Runs once a frame. It counts down the timers, refreshes the gem label, keeps the bird
    /// carousel buttons right for the bird on show, and lets swiping and the Escape key work only
    /// when no overlay is open.
    /// </summary>
    void Update() {
        // Counting with unscaledDeltaTime keeps the countdown running even when Time.timeScale is
        // changed. Once it reaches 0.1 seconds or less, it snaps to 0 and the collect button
        // replaces the countdown box.
        if (temp > 0.1) {
            temp = temp - Time.unscaledDeltaTime;
            NextCollectDiamond.SetActive(true);
            NextCollectDiamondBox.SetActive(true);
            CollectFreeDiamondsBox.SetActive(false);
            CollectFreeDiamondsBtn.SetActive(false);
        } else {
            CollectFreeDiamondsBox.SetActive(true);
            CollectFreeDiamondsBtn.SetActive(true);
            NextCollectDiamond.SetActive(false);
            NextCollectDiamondBox.SetActive(false);
            temp = 0;
        }

        // Each video button can only be pressed once its own countdown has run out.
        if (tempVideoTime > 0.1) {
            // The comparisons below against exactly zero work because the else branches clamp each
            // countdown to 0.
            tempVideoTime = tempVideoTime - Time.unscaledDeltaTime;
        } else {
            tempVideoTime = 0;
        }
        // Two buttons share the first video countdown, so they are enabled or disabled together.
        videoAdBtn3.GetComponent<Button>().interactable = videoAdBtn4.GetComponent<Button>().interactable = tempVideoTime == 0;

        if (tempVideoTime2 > 0.1) {
            tempVideoTime2 = tempVideoTime2 - Time.unscaledDeltaTime;
        } else {
            tempVideoTime2 = 0;
        }
        videoAdBtn2.GetComponent<Button>().interactable = tempVideoTime2 == 0;

        // Formats the remaining seconds, rounded to whole seconds first, as hh:mm:ss with leading
        // zeros. For example, temp = 7200 shows "02:00:00", 3725 shows "01:02:05" and 599.7 shows
        // "00:10:00".
        double shownTime = System.Math.Round(temp);
        // Hours are not capped, so a countdown above 99 hours shows three or more digits. Seconds
        // use 9.5 as the cut-off because the value has already been rounded.
        timeText.text = ((shownTime / 3600) < 10  ? "0" : string.Empty) + Mathf.FloorToInt((float)(shownTime / 3600)).ToString("f0") + ":" + ((shownTime % 3600) / 60 < 10  ? "0" : string.Empty) + Mathf.FloorToInt((float)(shownTime % 3600) / 60).ToString("f0") + ":" + ((shownTime % 60) < 9.5  ? "0" : string.Empty) + ((shownTime % 60)).ToString("f0");

        // Reloads the gem total every frame so changes saved elsewhere appear at once. Totals of
        // 1000 and up are shortened with K, M or B. Exact multiples drop the decimals, for example
        // 5000 shows "5K". Other totals show the quotient formatted with two decimals.
        DataPersistanceGems.instance.LoadData();
        if (DataPersistanceGems.instance.GemsTotal >= 1000 && DataPersistanceGems.instance.GemsTotal < 1000000) {
            if (DataPersistanceGems.instance.GemsTotal % 1000 == 0) {
                TotalGems.text = (DataPersistanceGems.instance.GemsTotal / 1000).ToString() + "K";
            } else {
                TotalGems.text = (DataPersistanceGems.instance.GemsTotal / 1000).ToString("f2") + "K";
            }
        } else if (DataPersistanceGems.instance.GemsTotal >= 1000000 && DataPersistanceGems.instance.GemsTotal < 1000000000) {
            if (DataPersistanceGems.instance.GemsTotal % 1000000 == 0) {
                TotalGems.text = (DataPersistanceGems.instance.GemsTotal / 1000000).ToString() + "M";
            } else {
                TotalGems.text = (DataPersistanceGems.instance.GemsTotal / 1000000).ToString("f2") + "M";
            }
        } else if (DataPersistanceGems.instance.GemsTotal >= 1000000000) {
            if (DataPersistanceGems.instance.GemsTotal % 1000000000 == 0) {
                TotalGems.text = (DataPersistanceGems.instance.GemsTotal / 1000000000).ToString() + "B";
            } else {
                TotalGems.text = (DataPersistanceGems.instance.GemsTotal / 1000000000).ToString("f2") + "B";
            }
        } else {
            TotalGems.text = DataPersistanceGems.instance.GemsTotal.ToString();
        }
        

        // While the first bird is on show, the panel's last child is hidden and the select button
        // shows only if another bird is the saved choice. The first bird needs no purchase.
        if (bird1Prefab != null) {
            if (bird1Prefab.activeInHierarchy) {
                BirdSelectionPanel.transform.GetChild(BirdSelectionPanel.transform.childCount - 1).gameObject.SetActive(false);
                SelectBirdBtn.SetActive(true);
                if (PlayerPrefs.GetInt("SelectBtn") == 0) {
                    SelectBirdBtn.SetActive(false);
                } else {
                    SelectBirdBtn.SetActive(true);
                }
            }
        }
        // A bought second bird swaps child 4 for child 5 and hides its buy button. The select
        // button then shows unless the bird is already chosen (SelectBtn 1). An unbought bird on
        // show never gets a select button.
        if (bird2Prefab != null) {
            if (PlayerPrefs.GetInt("RedBird") == 1 && bird2Prefab.activeInHierarchy) {
                BirdSelectionPanel.transform.GetChild(BirdSelectionPanel.transform.childCount - 1).gameObject.SetActive(false);
                BuyBirdBtn2.SetActive(false);
                bird2Prefab.transform.GetChild(5).gameObject.SetActive(true);
                bird2Prefab.transform.GetChild(4).gameObject.SetActive(false);
                if (PlayerPrefs.GetInt("SelectBtn") == 1) {
                    SelectBirdBtn.SetActive(false);
                } else {
                    SelectBirdBtn.SetActive(true);
                }
            } else if (bird2Prefab.activeInHierarchy) {
                SelectBirdBtn.SetActive(false);
            }
        }
        // Same rule for the third bird, with BlueBird as the bought flag and 2 as its SelectBtn
        // value.
        if (bird3Prefab != null) {
            if (PlayerPrefs.GetInt("BlueBird") == 1 && bird3Prefab.activeInHierarchy) {
                BirdSelectionPanel.transform.GetChild(BirdSelectionPanel.transform.childCount - 1).gameObject.SetActive(false);
                BuyBirdBtn3.SetActive(false);
                bird3Prefab.transform.GetChild(5).gameObject.SetActive(true);
                bird3Prefab.transform.GetChild(4).gameObject.SetActive(false);
                if (PlayerPrefs.GetInt("SelectBtn") == 2) {
                    SelectBirdBtn.SetActive(false);
                } else {
                    SelectBirdBtn.SetActive(true);
                }
            } else if (bird3Prefab.activeInHierarchy) {
                SelectBirdBtn.SetActive(false);
            }
        }

        // The second condition is the exact opposite of the first, so one of the two branches runs
        // every frame.
        if (LevelsPanel.activeInHierarchy == true || BirdSelectionPanel.activeInHierarchy == true || ShopPanel.activeInHierarchy == true || AddFreeGemsPanel.activeInHierarchy==true || SettingsPanel.activeInHierarchy == true || ExitPanel.activeInHierarchy == true || GuidePanel.activeInHierarchy == true || TapPanel.activeInHierarchy==true) {
            canSwipe = false;
        } else if (LevelsPanel.activeInHierarchy == false && BirdSelectionPanel.activeInHierarchy == false && ShopPanel.activeInHierarchy == false && AddFreeGemsPanel.activeInHierarchy==false && SettingsPanel.activeInHierarchy == false && ExitPanel.activeInHierarchy == false && GuidePanel.activeInHierarchy == false && TapPanel.activeInHierarchy == false) {
            canSwipe = true;
            if (Input.GetKeyUp(KeyCode.Escape)) {
                ExitPanel.SetActive(true);
                ExitPanel.transform.GetChild(0).GetComponent<DOTweenAnimation>().DORestartById("1");
            }
        }

    }

    /// <summary>
    /// Lets Invoke, which takes only a method name, start the coroutine after a delay.
    /// </summary>
    void PlayGemsCollectCoRoutine() {
        StartCoroutine(PlayGemsCollectSound());
    }

    /// <summary>
    /// Plays effect 2 twenty-five times, 0.1 seconds apart, for about 2.5 seconds of gem sounds.
    /// </summary>
    IEnumerator PlayGemsCollectSound() {
        for (int i = 0; i < 25; i++) {
            yield return new WaitForSeconds(0.1f);
            AndroidAudioBypass.BypassAudioSource.instance.Play(2);
        }
    }

    /// <summary>
    /// Handles every menu button whose inspector passes a string. Each name is checked in its own
    /// if, so only the matching block runs. "ContinueBirdSelection" also runs the "Shop" block by
    /// calling this method again.
    /// </summary>
    public void Buttons(string name) {
        // The collect sequence is timed: effect 1 at once, the gem ticks from 0.6 seconds, and the
        // reward in CollectNextDiamondFunc at 3.5 seconds. The loop plays the animation on every
        // child of the box except the last one.
        if(name=="CollectDiamonds" && !diamondscollected) {
            diamondscollected = true;
            AndroidAudioBypass.BypassAudioSource.instance.Play(1);
            Invoke("PlayGemsCollectCoRoutine", 0.6f);
            CollectFreeDiamondsBox.GetComponent<DOTweenAnimation>().DOPause();
            for (int i = 0; i < CollectFreeDiamondsBox.transform.childCount - 1; i++) {
                CollectFreeDiamondsBox.transform.GetChild(i).gameObject.SetActive(true);
                CollectFreeDiamondsBox.transform.GetChild(i).GetComponent<DOTweenAnimation>().DORestartAllById("1");
            }
            Invoke("CollectNextDiamondFunc", 3.5f);
        }
        if(name=="Tap") {
            MainMenuPanel.SetActive(true);
            TapPanel.SetActive(false);
        }
        // The Shop button always opens the shop with its last child hidden. Only the
        // ContinueBirdSelection path turns that child back on.
        if (name == "Shop") {
            PlayAudioClip();
            ShopPanel.SetActive(true);
            ShopPanel.transform.GetChild(1).GetChild(ShopPanel.transform.GetChild(1).childCount - 1).gameObject.SetActive(false);
            ShopPanel.transform.GetChild(1).GetComponent<DOTweenAnimation>().DORewind();
            ShopPanel.transform.GetChild(1).GetComponent<DOTweenAnimation>().DOPlayById("1");
        }
        // When the shop was reached from bird selection, the bottom banner was hidden. So it comes
        // back on close, if adsTotal is zero and the device is online.
        if (name == "CloseShop") {
            PlayAudioClip();
            DataPersistanceAds.instance.LoadData();
            ShopPanel.transform.GetChild(1).GetComponent<DOTweenAnimation>().DOPlayById("2");
            if(ShopPanel.transform.GetChild(1).GetChild(ShopPanel.transform.GetChild(1).childCount - 1).gameObject.activeInHierarchy && DataPersistanceAds.instance.adsTotal==0 && CheckInternetConnection.instance.checkCon) {
                AdManager.instance.showAdMobBannerAtBottomRight();
            }
        }
        // Each item purchase follows the same pattern: reload the gems, check the price, add one
        // to the item's PlayerPrefs count, save the reduced total, and show the item's own child
        // of BoughtPanel for five seconds. For example, 1000 gems and a shield (850) leave 150. If
        // the player can't afford it, the purchase is refused and the not-enough-gems panel opens.
        if (name == "BuyShield") {
            DataPersistanceGems.instance.LoadData();
            if (DataPersistanceGems.instance.GemsTotal >= 850) {
                PlayBoughtClip();
                PlayerPrefs.SetInt("Shield", PlayerPrefs.GetInt("Shield") + 1);
                BoughtPanel.SetActive(true);
                BoughtPanel.transform.GetChild(0).gameObject.SetActive(true);
                DataPersistanceGems.instance.SaveData(DataPersistanceGems.instance.GemsTotal - 850);
                Invoke("DeActivateBoughtPanel", 5f);
            } else {
                PlayAudioClip();
                NotEnoughGemsPanel.SetActive(true);
            }
        }
        // Magnet costs 600 gems and uses BoughtPanel child 1.
        if (name == "BuyMagnet") {
            DataPersistanceGems.instance.LoadData();
            if (DataPersistanceGems.instance.GemsTotal >= 600) {
                PlayBoughtClip();
                PlayerPrefs.SetInt("Magnet", PlayerPrefs.GetInt("Magnet") + 1);
                BoughtPanel.SetActive(true);
                BoughtPanel.transform.GetChild(1).gameObject.SetActive(true);
                DataPersistanceGems.instance.SaveData(DataPersistanceGems.instance.GemsTotal - 600);
                Invoke("DeActivateBoughtPanel", 5f);
            } else {
                PlayAudioClip();
                NotEnoughGemsPanel.SetActive(true);
            }
        }
        // Extra time costs 650 gems and uses BoughtPanel child 2.
        if (name == "BuyExtraTime") {
            DataPersistanceGems.instance.LoadData();
            if (DataPersistanceGems.instance.GemsTotal >= 650) {
                PlayBoughtClip();
                PlayerPrefs.SetInt("ExtraTime", PlayerPrefs.GetInt("ExtraTime") + 1);
                BoughtPanel.SetActive(true);
                BoughtPanel.transform.GetChild(2).gameObject.SetActive(true);
                DataPersistanceGems.instance.SaveData(DataPersistanceGems.instance.GemsTotal - 650);
                Invoke("DeActivateBoughtPanel", 5f);
            } else {
                PlayAudioClip();
                NotEnoughGemsPanel.SetActive(true);
            }
        }
        // Ice block costs 700 gems and uses BoughtPanel child 3.
        if (name == "BuyBlockIce") {
            DataPersistanceGems.instance.LoadData();
            if (DataPersistanceGems.instance.GemsTotal >= 700) {
                PlayBoughtClip();
                PlayerPrefs.SetInt("BlockIce", PlayerPrefs.GetInt("BlockIce") + 1);
                BoughtPanel.SetActive(true);
                BoughtPanel.transform.GetChild(3).gameObject.SetActive(true);
                DataPersistanceGems.instance.SaveData(DataPersistanceGems.instance.GemsTotal - 700);
                Invoke("DeActivateBoughtPanel", 5f);
            } else {
                PlayAudioClip();
                NotEnoughGemsPanel.SetActive(true);
            }
        }
        // Red block costs 800 gems and uses BoughtPanel child 4.
        if (name == "BuyBlockRed") {
            DataPersistanceGems.instance.LoadData();
            if (DataPersistanceGems.instance.GemsTotal >= 800) {
                PlayBoughtClip();
                PlayerPrefs.SetInt("BlockRed", PlayerPrefs.GetInt("BlockRed") + 1);
                BoughtPanel.SetActive(true);
                BoughtPanel.transform.GetChild(4).gameObject.SetActive(true);
                DataPersistanceGems.instance.SaveData(DataPersistanceGems.instance.GemsTotal - 800);
                Invoke("DeActivateBoughtPanel", 5f);
            } else {
                PlayAudioClip();
                NotEnoughGemsPanel.SetActive(true);
            }
        }
        // Regular block costs 750 gems and uses BoughtPanel child 5.
        if (name == "BuyBlockRegular") {
            DataPersistanceGems.instance.LoadData();
            if (DataPersistanceGems.instance.GemsTotal >= 750) {
                PlayBoughtClip();
                PlayerPrefs.SetInt("BlockRegular", PlayerPrefs.GetInt("BlockRegular") + 1);
                BoughtPanel.SetActive(true);
                BoughtPanel.transform.GetChild(5).gameObject.SetActive(true);
                DataPersistanceGems.instance.SaveData(DataPersistanceGems.instance.GemsTotal - 750);
                Invoke("DeActivateBoughtPanel", 5f);
            } else {
                PlayAudioClip();
                NotEnoughGemsPanel.SetActive(true);
            }
        }
        if (name == "OK") {
            PlayAudioClip();
            NotEnoughGemsPanel.SetActive(false);
        }
        if (name == "MainMenuBack") {
            PlayAudioClip();
            MainMenuPanel.SetActive(false);
            TapPanel.SetActive(true);
        }
        // Hides every detail child before the panel, so the next ProductDetails call shows only
        // the one it turns on.
        if (name == "CloseDetails") {
            PlayAudioClip();
            for (int i = 0; i < DetailsPanel.transform.childCount; i++) {
                DetailsPanel.transform.GetChild(i).gameObject.SetActive(false);
            }
            DetailsPanel.SetActive(false);
        }

        // Only the page that is open gets its closing tween "2".
        if (name == "CloseLevelSelection") {
            PlayAudioClip();
            for (int i = 0; i < LevelsPanel.transform.childCount; i++) {
                if (LevelsPanel.transform.GetChild(i).gameObject.activeInHierarchy) {
                    LevelsPanel.transform.GetChild(i).GetComponent<DOTweenAnimation>().DORestartById("2");
                }
            }
        }

        // The last child of the panel's first child is hidden here. LevelSelectionMethod turns it
        // on again right after calling this block. The first bird appears 0.5 seconds later, once
        // the opening tween has started.
        if (name == "BirdSelection") {
            PlayAudioClip();
            BirdSelectionPanel.SetActive(true);
            BirdSelectionPanel.transform.GetChild(0).GetChild(BirdSelectionPanel.transform.GetChild(0).childCount - 1).gameObject.SetActive(false);
            BirdSelectionPanel.transform.GetChild(0).GetComponent<DOTweenAnimation>().DORewind();
            BirdSelectionPanel.transform.GetChild(0).GetComponent<DOTweenAnimation>().DOPlayById("1");
            BuyBirdBtn2.SetActive(false);
            BuyBirdBtn3.SetActive(false);
            Invoke("InstentiateBird1", 0.5f);
        }

        // Bird purchases save the reduced gem total and set RedBird or BlueBird to 1. Update reads
        // that flag on the next frame, hides the buy button and shows the bought state. The second
        // bird costs 8000 gems. BirdBoughtPanel child 1 marks it.
        if (name == "BuyBird2") {
            DataPersistanceGems.instance.LoadData();
            if (DataPersistanceGems.instance.GemsTotal >= 8000) {
                PlayBoughtClip();
                DataPersistanceGems.instance.SaveData(DataPersistanceGems.instance.GemsTotal - 8000);
                PlayerPrefs.SetInt("RedBird", 1);
                BirdBoughtPanel.SetActive(true);
                BirdBoughtPanel.transform.GetChild(1).gameObject.SetActive(true);
                BirdBoughtPanel.transform.GetChild(2).gameObject.SetActive(false);
                Invoke("DeActiveBirdBoughtPanel", 5f);
            } else {
                PlayAudioClip();
                NotEnoughGemsPanel.SetActive(true);
            }
        }

        // The third bird costs 12000 gems and uses BirdBoughtPanel child 2.
        if (name == "BuyBird3") {
            DataPersistanceGems.instance.LoadData();
            if (DataPersistanceGems.instance.GemsTotal >= 12000) {
                PlayBoughtClip();
                DataPersistanceGems.instance.SaveData(DataPersistanceGems.instance.GemsTotal - 12000);
                PlayerPrefs.SetInt("BlueBird", 1);
                BirdBoughtPanel.SetActive(true);
                BirdBoughtPanel.transform.GetChild(1).gameObject.SetActive(false);
                BirdBoughtPanel.transform.GetChild(2).gameObject.SetActive(true);
                Invoke("DeActiveBirdBoughtPanel", 5f);
            } else {
                PlayAudioClip();
                NotEnoughGemsPanel.SetActive(true);
            }
        }

        // Saves which bird is chosen as 0, 1 or 2, taken from whichever bird instance is visible.
        if (name == "SelectBtn") {
            PlayAudioClip();
            // A bird not visited since the panel opened has no instance yet, so each is null-checked.
            if (bird1Prefab != null && bird1Prefab.activeInHierarchy) {
                PlayerPrefs.SetInt("SelectBtn", 0);
            } else if (bird2Prefab != null && bird2Prefab.activeInHierarchy) {
                PlayerPrefs.SetInt("SelectBtn", 1);
            } else if (bird3Prefab != null && bird3Prefab.activeInHierarchy) {
                PlayerPrefs.SetInt("SelectBtn", 2);
            }
        }

        // Goes backwards through the carousel, from bird 1 to 3, 3 to 2 and 2 to 1. The bird
        // leaving is only hidden, not destroyed, so a later visit turns it back on. The panel's
        // last child shows only for a bird not yet bought. The buy button of the new bird is
        // shown.
        if (name == "PreBird") {
            PlayAudioClip();
            if (B1 == true) {
                B1 = false;
                if (B3Inst) {
                    bird3Prefab.SetActive(true);
                    B3 = true;
                    BirdSelectionPanel.transform.GetChild(BirdSelectionPanel.transform.childCount - 1).gameObject.SetActive(false);
                    if (PlayerPrefs.GetInt("BlueBird") == 0) {
                        BirdSelectionPanel.transform.GetChild(BirdSelectionPanel.transform.childCount - 1).gameObject.SetActive(true);
                    }
                } else {
                    InstentiateBird3();
                }

                if (bird1Prefab != null) {
                    bird1Prefab.SetActive(false);
                }
                BuyBirdBtn3.SetActive(true);
                BuyBirdBtn2.SetActive(false);
            } else if (B2 == true) {
                B2 = false;
                if (B1Inst) {
                    bird1Prefab.SetActive(true);
                    B1 = true;
                    BirdSelectionPanel.transform.GetChild(BirdSelectionPanel.transform.childCount - 1).gameObject.SetActive(false);
                    BirdSelectionPanel.transform.GetChild(BirdSelectionPanel.transform.childCount - 1).gameObject.SetActive(false);
                } else {
                    InstentiateBird1();
                }

                if (bird2Prefab != null) {
                    bird2Prefab.SetActive(false);
                }
                BuyBirdBtn3.SetActive(false);
                BuyBirdBtn2.SetActive(false);
            } else if (B3 == true) {
                B3 = false;
                if (B2Inst) {
                    bird2Prefab.SetActive(true);
                    B2 = true;
                    BirdSelectionPanel.transform.GetChild(BirdSelectionPanel.transform.childCount - 1).gameObject.SetActive(false);
                    if (PlayerPrefs.GetInt("RedBird") == 0) {
                        BirdSelectionPanel.transform.GetChild(BirdSelectionPanel.transform.childCount - 1).gameObject.SetActive(true);
                    }
                } else {
                    InstentiateBird2();
                }

                if (bird3Prefab != null) {
                    bird3Prefab.SetActive(false);
                }
                BuyBirdBtn3.SetActive(false);
                BuyBirdBtn2.SetActive(true);
            }
        }

        // Goes forwards through the carousel, from bird 1 to 2, 2 to 3 and 3 to 1, with the same
        // reuse, overlay and buy-button rules as PreBird.
        if (name == "NextBird") {
            PlayAudioClip();
            if (B1 == true) {
                B1 = false;
                if (B2Inst) {
                    bird2Prefab.SetActive(true);
                    B2 = true;
                    BirdSelectionPanel.transform.GetChild(BirdSelectionPanel.transform.childCount - 1).gameObject.SetActive(false);
                    if (PlayerPrefs.GetInt("RedBird") == 0) {
                        BirdSelectionPanel.transform.GetChild(BirdSelectionPanel.transform.childCount - 1).gameObject.SetActive(true);
                    }
                } else {
                    InstentiateBird2();
                }

                if (bird1Prefab != null) {
                    bird1Prefab.SetActive(false);
                }
                BuyBirdBtn3.SetActive(false);
                BuyBirdBtn2.SetActive(true);
            } else if (B2 == true) {
                B2 = false;
                if (B3Inst) {
                    bird3Prefab.SetActive(true);
                    B3 = true;
                    BirdSelectionPanel.transform.GetChild(BirdSelectionPanel.transform.childCount - 1).gameObject.SetActive(false);
                    if (PlayerPrefs.GetInt("BlueBird") == 0) {
                        BirdSelectionPanel.transform.GetChild(BirdSelectionPanel.transform.childCount - 1).gameObject.SetActive(true);
                    }
                } else {
                    InstentiateBird3();
                }

                if (bird2Prefab != null) {
                    bird2Prefab.SetActive(false);
                }
                BuyBirdBtn3.SetActive(true);
                BuyBirdBtn2.SetActive(false);
            } else if (B3 == true) {
                B3 = false;
                if (B1Inst) {
                    bird1Prefab.SetActive(true);
                    B1 = true;
                    BirdSelectionPanel.transform.GetChild(BirdSelectionPanel.transform.childCount - 1).gameObject.SetActive(false);
                    BirdSelectionPanel.transform.GetChild(BirdSelectionPanel.transform.childCount - 1).gameObject.SetActive(false);
                } else {
                    InstentiateBird1();
                }
                if (bird3Prefab != null) {
                    bird3Prefab.SetActive(false);
                }
                BuyBirdBtn3.SetActive(false);
                BuyBirdBtn2.SetActive(false);
            }
        }

        // Closes bird selection and destroys all three instances. Clearing the flags makes the
        // next open start again from bird 1.
        if (name == "BirdClose") {
            PlayAudioClip();
            BirdSelectionPanel.transform.GetChild(0).GetComponent<DOTweenAnimation>().DOPlayById("2");

            BirdSelectionPanel.transform.GetChild(BirdSelectionPanel.transform.childCount - 1).gameObject.SetActive(false);
            // Clearing the shown and Inst flags forces fresh instances on the next open.
            // DestroyImmediate removes the birds in the same frame, so Update sees null at once.
            B1 = B2 = B3 = B1Inst = B2Inst = B3Inst = false;
            DestroyImmediate(bird1Prefab);
            DestroyImmediate(bird2Prefab);
            DestroyImmediate(bird3Prefab);
        }

        // Moves from bird selection to the shop. It opens the shop, marks it with the shop's last
        // child, which CloseShop checks, tears down the birds as BirdClose does, and hides the
        // bottom banner if it exists.
        if (name == "ContinueBirdSelection") {
            Buttons("Shop");
            ShopPanel.transform.GetChild(1).GetChild(ShopPanel.transform.GetChild(1).childCount - 1).gameObject.SetActive(true);

            BirdSelectionPanel.transform.GetChild(0).GetComponent<DOTweenAnimation>().DOPlayById("2");

            BirdSelectionPanel.transform.GetChild(BirdSelectionPanel.transform.childCount - 1).gameObject.SetActive(false);
            B1 = B2 = B3 = B1Inst = B2Inst = B3Inst = false;
            DestroyImmediate(bird1Prefab);
            DestroyImmediate(bird2Prefab);
            DestroyImmediate(bird3Prefab);
            if (AdManager.instance.bannerViewBottomRight != null) {
                AdManager.instance.hideAdMobBannerBottomRight();
            }
        }

        // Starts the next scene in build order after three seconds behind the loading screen. When
        // adsTotal is zero and the device is online, an interstitial is also requested.
        if (name == "ContinueShop") {
            PlayAudioClip();
            MainLoading.SetActive(true);
            Invoke("Load",3f);
            if (AdManager.instance.bannerViewBottomRight != null) {
                AdManager.instance.hideAdMobBannerBottomRight();
            }
            DataPersistanceAds.instance.LoadData();
            if (DataPersistanceAds.instance.adsTotal == 0 && CheckInternetConnection.instance.checkCon) {
                AdManager.instance.showAdMobBannerRectangle();
                AdManager.instance.hideAdMobBannerRectangle();
                AdManager.instance.showInterstitial();
            }
        }

        if(name=="AddFreeGems") {
            PlayAudioClip();

            AddFreeGemsPanel.SetActive(true);
            AddFreeGemsPanel.transform.GetChild(0).GetComponent<DOTweenAnimation>().DORestartById("1");
        }

        if(name=="FreeGemsAd") {
        }

        if (name == "Settings") {
            PlayAudioClip();
            SettingsPanel.SetActive(true);

            SettingsPanel.transform.GetChild(0).GetComponent<DOTweenAnimation>().DORestartById("1");
        }
        if (name == "SettingsClose") {
            PlayAudioClip();
            SettingsPanel.transform.GetChild(0).GetComponent<DOTweenAnimation>().DORestartById("2");
        }
        if (name == "Guide") {
            PlayAudioClip();
            GuidePanel.SetActive(true);
        }
        if (name == "CloseGuide") {
            PlayAudioClip();
            GuidePanel.SetActive(false);
        }
        if (name == "Exit") {
            PlayAudioClip();

            ExitPanel.SetActive(true);
            ExitPanel.transform.GetChild(0).GetComponent<DOTweenAnimation>().DORestartById("1");
        }
        if (name == "No") {
            PlayAudioClip();
            ExitPanel.transform.GetChild(0).GetComponent<DOTweenAnimation>().DORestartById("2");
        }
        if (name == "Yes") {
            PlayAudioClip();
            Application.Quit();
        }
        if (name == "Cancel") {
            PlayAudioClip();
            AddFreeGemsPanel.transform.GetChild(0).GetComponent<DOTweenAnimation>().DORestartById("2");
        }
        // A video plays only when one is loaded and the device is online. Otherwise the
        // not-available panel opens. The flag is raised before the ad is shown.
        if (name == "videoAd") {
            if (AdManager.instance.checkLoadedVideoAd() && CheckInternetConnection.instance.checkCon) {
                hasVideoAdPlayed = true;
                AdManager.instance.showLoadedVideoAd();
            } else {
                NotAvailablePanel.SetActive(true);
            }
        }
        // Same as "videoAd", but it raises the second flag.
        if (name == "videoAd2") {
            if (AdManager.instance.checkLoadedVideoAd() && CheckInternetConnection.instance.checkCon) {
                hasVideo2AdPlayed = true;
                AdManager.instance.showLoadedVideoAd();
            } else {
                NotAvailablePanel.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Hides all item markers before the panel itself, so the next purchase shows only its own
    /// child.
    /// </summary>
    void DeActivateBoughtPanel() {
        for (int i = 0; i < BoughtPanel.transform.childCount; i++) {
            BoughtPanel.transform.GetChild(i).gameObject.SetActive(false);
        }
        BoughtPanel.SetActive(false);
    }
    void DeActiveBirdBoughtPanel() {
        BirdBoughtPanel.SetActive(false);
    }
    /// <summary>
    /// Called with a level number. It stores the number for the game scene, opens bird selection
    /// with the start marker shown, and closes the level page that is open.
    /// </summary>
    public void LevelSelectionMethod(int num) {
        LevelNum = num;
        Buttons("BirdSelection");
        BirdSelectionPanel.transform.GetChild(0).GetChild(BirdSelectionPanel.transform.GetChild(0).childCount - 1).gameObject.SetActive(true);
        for (int i = 0; i < LevelsPanel.transform.childCount; i++) {
            if (LevelsPanel.transform.GetChild(i).gameObject.activeInHierarchy) {
                LevelsPanel.transform.GetChild(i).GetComponent<DOTweenAnimation>().DORestartById("2");
            }
        }
    }
    /// <summary>
    /// Pays 80 gems and restarts the countdown at 7200 seconds (two hours). The deadline is saved
    /// at once, so closing the game right after collecting still keeps it.
    /// </summary>
    void CollectNextDiamondFunc() {
        DataPersistanceGems.instance.LoadData();
        temp = 7200;
        DataPersistanceGems.instance.SaveData(DataPersistanceGems.instance.GemsTotal +80);
        PlayerPrefs.SetString("Time", System.DateTime.Now.AddSeconds(temp).ToString());
        diamondscollected = false;
    }
    /// <summary>
    /// Loads the scene that comes right after this one in the build order.
    /// </summary>
    void Load() {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    /// <summary>
    /// num must be a valid child index of DetailsPanel. CloseDetails hides the child again.
    /// </summary>
    public void ProductDetails(int num) {
        PlayAudioClip();
        DetailsPanel.SetActive(true);
        DetailsPanel.transform.GetChild(num).gameObject.SetActive(true);
    }

    /// <summary>
    /// A drag of up to 7 in either direction still counts as a tap. A larger drag is taken as a
    /// swipe between worlds, and the page stays closed.
    /// </summary>
    public void EnvironmentSelection(int num) {

        if (CreateProfile.instance.dragAmount >= -7 && CreateProfile.instance.dragAmount <= 7) {
            PlayAudioClip();
            LevelsPanel.SetActive(true);
            LevelsPanel.transform.GetChild(num).gameObject.SetActive(true);
            LevelsPanel.transform.GetChild(num).GetComponent<DOTweenAnimation>().DORestartById("1");
        }
    }

    /// <summary>
    /// Saves each countdown as now plus the seconds left, so Start can work out the remaining time
    /// after a restart.
    /// </summary>
    void OnApplicationQuit() {
        PlayerPrefs.SetString("Time", System.DateTime.Now.AddSeconds(temp).ToString());
        PlayerPrefs.SetString("Video", System.DateTime.Now.AddSeconds(tempVideoTime).ToString());
        PlayerPrefs.SetString("Video2", System.DateTime.Now.AddSeconds(tempVideoTime2).ToString());
    }

    /// <summary>
    /// Saves the same deadlines when the app goes to the background. Coming back does not reload
    /// them, and the in-memory countdowns simply go on.
    /// </summary>
    private void OnApplicationPause(bool hasPaused) {
        if (hasPaused == true) {
            PlayerPrefs.SetString("Time", System.DateTime.Now.AddSeconds(temp).ToString());
            PlayerPrefs.SetString("Video", System.DateTime.Now.AddSeconds(tempVideoTime).ToString());
            PlayerPrefs.SetString("Video2", System.DateTime.Now.AddSeconds(tempVideoTime2).ToString());
        }
    }

    /// <summary>
    /// Makes the first bird under its holder and shows child 5, the owned state. The holder's entry
    /// tween runs, the panel's last child is hidden because this bird needs no purchase, and the
    /// bird is marked as on show and instantiated.
    /// </summary>
    void InstentiateBird1() {
        bird1Prefab = Instantiate(bird1, bird1.transform.position, bird1.transform.rotation);
        bird1Prefab.transform.SetParent(bird1Pos, false);
        bird1Prefab.transform.GetChild(5).gameObject.SetActive(true);
        bird1Prefab.transform.GetChild(4).gameObject.SetActive(false);
        bird1Pos.GetComponent<DOTweenAnimation>().DORestartById("1");
        BirdSelectionPanel.transform.GetChild(BirdSelectionPanel.transform.childCount - 1).gameObject.SetActive(false);
        BirdSelectionPanel.transform.GetChild(BirdSelectionPanel.transform.childCount - 1).gameObject.SetActive(false);
        B1 = true;
        B1Inst = true;
    }
    /// <summary>
    /// Makes the second bird in its unbought state, child 4, and shows the panel's last child with
    /// its tween. On the next frame Update switches both if RedBird is already set.
    /// </summary>
    void InstentiateBird2() {
        bird2Prefab = Instantiate(bird2, bird2.transform.position, bird2.transform.rotation);
        bird2Prefab.transform.SetParent(bird2Pos, false);
        bird2Prefab.transform.GetChild(4).gameObject.SetActive(true);
        bird2Prefab.transform.GetChild(5).gameObject.SetActive(false);
        bird2Pos.GetComponent<DOTweenAnimation>().DORestartById("1");
        BirdSelectionPanel.transform.GetChild(BirdSelectionPanel.transform.childCount - 1).gameObject.SetActive(true);
        BirdSelectionPanel.transform.GetChild(BirdSelectionPanel.transform.childCount - 1).GetChild(1).GetComponent<DOTweenAnimation>().DORestartById("1");
        B2 = true;
        B2Inst = true;
    }
    /// <summary>
    /// Same as the second bird, with the third bird's holder and BlueBird as the flag Update
    /// checks.
    /// </summary>
    void InstentiateBird3() {
        bird3Prefab = Instantiate(bird3, bird3.transform.position, bird3.transform.rotation);
        bird3Prefab.transform.SetParent(bird3Pos, false);
        bird3Prefab.transform.GetChild(4).gameObject.SetActive(true);
        bird3Prefab.transform.GetChild(5).gameObject.SetActive(false);
        bird3Pos.GetComponent<DOTweenAnimation>().DORestartById("1");
        BirdSelectionPanel.transform.GetChild(BirdSelectionPanel.transform.childCount - 1).gameObject.SetActive(true);
        BirdSelectionPanel.transform.GetChild(BirdSelectionPanel.transform.childCount - 1).GetChild(1).GetComponent<DOTweenAnimation>().DORestartById("1");
        B3 = true;
        B3Inst = true;
    }

    /// <summary>
    /// Moves the holder back to its starting point and turns the animator on its first child back
    /// on. The second and third holders are handled the same way.
    /// </summary>
    public void SetBird1OrigPos() {
        bird1Pos.transform.position = bird1OrigPos.position;
        bird1Pos.transform.GetChild(0).GetComponent<Animator>().enabled = true;
    }
    public void SetBird2OrigPos() {
        bird2Pos.transform.position = bird2OrigPos.position;
        bird2Pos.transform.GetChild(0).GetComponent<Animator>().enabled = true;
    }
    public void SetBird3OrigPos() {
        bird3Pos.transform.position = bird3OrigPos.position;
        bird3Pos.transform.GetChild(0).GetComponent<Animator>().enabled = true;
    }

    /// <summary>
    /// Sets the music volume and icons at once and saves the value, which Start restores. A value
    /// of exactly 0 counts as muted.
    /// </summary>
    public void MusicSlider(float val) {
        BackgroundMusicAS.volume = val;
        if (val == 0) {
            MusicOff.SetActive(true);
            MusicOn.SetActive(false);
        } else {
            MusicOff.SetActive(false);
            MusicOn.SetActive(true);
        }
        PlayerPrefs.SetFloat("Music", val);
    }
    /// <summary>
    /// Sets the effects volume on the bypass player and flips the two Sound icon children. The
    /// value is saved for Start to restore.
    /// </summary>
    public void SoundSlider(float val) {
        AndroidAudioBypass.BypassAudioSource.instance.m_volume = val;
        if (val == 0) {
            Sound.transform.GetChild(0).gameObject.SetActive(true);
            Sound.transform.GetChild(1).gameObject.SetActive(false);
        } else {
            Sound.transform.GetChild(0).gameObject.SetActive(false);
            Sound.transform.GetChild(1).gameObject.SetActive(true);
        }
        PlayerPrefs.SetFloat("Sound", val);
    }

    /// <summary>
    /// Index 0 is the click sound and index 1 the purchase sound. CollectDiamonds also uses index
    /// 1, and PlayGemsCollectSound uses index 2.
    /// </summary>
    void PlayAudioClip() {
        AndroidAudioBypass.BypassAudioSource.instance.Play(0);
    }
    void PlayBoughtClip() {
        AndroidAudioBypass.BypassAudioSource.instance.Play(1);
    }

}
