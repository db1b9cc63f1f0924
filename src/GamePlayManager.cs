/*
 * Runs one level's in-game flow and UI. Start spawns the chosen bird under the PlayerMovement
 * object, restores the saved volumes and preloads ads. Update runs the continue-offer countdown
 * and mirrors the PlayerPrefs power-up counts onto their buttons. The Buttons and AchivementsBtn
 * handlers pause, resume, retry, leave, pay for a continue and spend power-ups, whose flags are
 * cleared again by Invoke timers. LevelComplete, LevelFailed and LevelFailedTimeOver each disable
 * pausing and then, after a delay, open their panel only if no other panel is open. They award
 * gems and stars and choose between a rewarded video and an interstitial using the static
 * adChecker, which survives scene reloads.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;




/// <summary>
/// Assigns the static instance in Start, so other scripts can only use GamePlayManager.instance
/// once this Start has run.
/// </summary>
public class GamePlayManager : MonoBehaviour {

    public GameObject pausePanel;
    public GameObject completePanel;
    public GameObject failedPanel;
    public GameObject timeOverPanel;
    public GameObject GuidePanel;
    public GameObject RateUsPanel;

    /// <summary>
    /// Set by each Start, so after a scene reload it points at the new scene's manager.
    /// </summary>
    public static GamePlayManager instance;

    public GameObject[] tempArr;

    public Text ContinuePanelTimer;
    public Text ContinuePanelTimer2;
    /// <summary>
    /// Seconds left on the continue offer, shared by both offer panels. It is set to 11 only here
    /// and in Start, so the countdown runs once per scene load.
    /// </summary>
    private float timer = 11;
    public Text failedAdsGemsText;
    public Text fialedGemsText;
    /// <summary>
    /// True while the video-ad continue offer (failedPanel child 2) is counting down.
    /// continuePanel2 does the same for the gem offer (child 3).
    /// </summary>
    public bool continuePanel;
    public bool continuePanel2;

    public GameObject Levels;
    public GameObject MainLoading;

    public Text ShieldsText;
    public Text MagnetsText;
    public Text ExtraTimesText;
    public Text BlockIcesText;
    public Text BlockRedsText;
    public Text BlockRegularsText;
    public GameObject ShieldBtn;
    public GameObject MagnetBtn;
    public GameObject ExtraTimeBtn;
    public GameObject BlockIceBtn;
    public GameObject BlockRedBtn;
    public GameObject BlockRegularBtn;
    /// <summary>
    /// Only ever set false in this class. While it is true, Update neither re-shows the shield
    /// count nor disables the shield button when the count reaches zero.
    /// </summary>
    public bool Shieldbool;
    public bool ShieldExtraProtection;
    /// <summary>
    /// Blocks a second shield while one is running. AchivementsBtn sets it and ProtectionShieldOff
    /// clears it 8 seconds later.
    /// </summary>
    public bool ShieldAlreadyActivated;
    /// <summary>
    /// Each of these flags is raised by AchivementsBtn when its power-up is spent and lowered by a
    /// matching timed Invoke. While a flag is up, that power-up cannot be spent again.
    /// </summary>
    public bool MagnetActivated;
    public bool ExtraTimeActivated;
    public bool BlockIceActivated;
    public bool BlockRedActivated;
    public bool BlockRegularActivated;

    public GameObject Bird1;
    public GameObject Bird2;
    public GameObject Bird3;
    public GameObject TempBird;
    public GameObject TempBird2;

    /// <summary>
    /// Cleared when the level completes, fails or times out. Only Start sets it back, so once the
    /// level ends the pause button stays dead until the scene reloads.
    /// </summary>
    bool CanPause;

    public GameObject B1Icon;
    public GameObject B2Icon;
    public GameObject B3Icon;

    public AudioClip ButtonClickAC;
    public AudioClip FirstStarAC;
    public AudioClip SecondStarAC;
    public AudioClip ThirdStarAC;

    public UnityEngine.AudioSource MusicAS;

    /// <summary>
    /// Remaining level time copied from tempTimer at completion. The star rating compares it with
    /// PlayerMovement.timeOnLevelStart.
    /// </summary>
    public float timeOnLevelComplete;

    /// <summary>
    /// Gem reward per level, read at index LevelNum - 1, so it needs an entry for every level that
    /// can be completed.
    /// </summary>
    public float[] LevelCompGems;

    public Slider MusicSli;
    public Slider SoundSli;

    public Color32 TimeColor;
    public Color32 ShieldColor;

    /// <summary>
    /// Counts pauses made while ads are enabled and online. It is never reset within a scene, so
    /// pauses 1 to 3 show nothing and every pause from the 4th on shows an interstitial.
    /// </summary>
    public int interstitialAdCounter;

    /// <summary>
    /// Raised just before the continue video is shown. Start lowers it again on every scene load.
    /// </summary>
    public static bool giveReward;

    /// <summary>
    /// Static, so it keeps counting across scene reloads. Every end-of-level panel adds 1 once
    /// LevelNum is above 4, and when it reaches 3 and the second video ad is loaded, that video
    /// plays and the count returns to 0.
    /// </summary>
    public static int adChecker;


    public float VelocityFixValue;


    public GameObject Rectangle;


    /// <summary>
    /// Resets all per-scene state, including the static giveReward. It reads
    /// PlayerMovement.instance right away, so that singleton must already be set.
    /// </summary>
    void Start ()
    {
        instance = this;
        continuePanel = false;
        continuePanel2 = false;
        timer = 11;
        timeOnLevelComplete = 0;
        Shieldbool = false;
        ShieldExtraProtection = false;
        ShieldAlreadyActivated = false;
        MagnetActivated = false;
        ExtraTimeActivated = false;
        BlockIceActivated = false;
        BlockRedActivated = false;
        BlockRegularActivated = false;
        interstitialAdCounter = 0;
        giveReward = false;

        CanPause = true;

        // "SelectBtn" chooses the bird. 0 is the default bird; 1 and 2 need their unlock key set
        // to 1, and any other choice falls back to the default bird.
        if (PlayerPrefs.GetInt("SelectBtn") == 0)
        {
            // The prefab is instantiated at its own world pose and then parented with
            // worldPositionStays false, so that pose becomes an offset from the player.
            TempBird = Instantiate(Bird1, Bird1.transform.position, Bird1.transform.rotation);

            TempBird.transform.SetParent(PlayerMovement.instance.transform, false);
            B1Icon.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("SelectBtn") == 1)
        {
            if (PlayerPrefs.GetInt("RedBird") == 1)
            {
                TempBird = Instantiate(Bird2, Bird2.transform.position, Bird2.transform.rotation);

                TempBird.transform.SetParent(PlayerMovement.instance.transform, false);
                B2Icon.SetActive(true);
            }
        }
        else if(PlayerPrefs.GetInt("SelectBtn") == 2)
        {
            if (PlayerPrefs.GetInt("BlueBird") == 1)
            {
                TempBird = Instantiate(Bird3, Bird3.transform.position, Bird3.transform.rotation);

                TempBird.transform.SetParent(PlayerMovement.instance.transform, false);
                B3Icon.SetActive(true);
            }
        }
        // Catches a locked choice of bird 1 or 2, since those branches leave TempBird null.
        if (TempBird == null)
        {
            TempBird = Instantiate(Bird1, Bird1.transform.position, Bird1.transform.rotation);
            TempBird.transform.SetParent(PlayerMovement.instance.transform, false);
            B1Icon.SetActive(true);
        }

        // Uses the spawned bird's last child as the shield bar, so every bird prefab must keep
        // that bar as its final child.
        PlayerMovement.instance.ShieldBar = TempBird.transform.GetChild(TempBird.transform.childCount - 1).gameObject;

        // Without a stored key, the slider and music volume keep their scene defaults.
        if (PlayerPrefs.HasKey("Music"))
        {
            if (PlayerPrefs.GetFloat("Music") == 0)
            {
                MusicSli.value = PlayerPrefs.GetFloat("Music");
            }
            else
            {
                MusicSli.value = PlayerPrefs.GetFloat("Music");
            }
            // Boosts the volume by 16.7% of the stored value. For example 0.6 gives 0.6 + 0.1002 =
            // 0.7002, while 1.0 gives 1.167, above AudioSource's 0 to 1 range.
            float boost = (PlayerPrefs.GetFloat("Music") * 10) * 0.0167f;
            MusicAS.volume = PlayerPrefs.GetFloat("Music") + boost;
        }
        if (PlayerPrefs.HasKey("Sound"))
        {
            // One stored sound value drives the slider, the bypass effects player and the player's
            // tick-tock source.
            SoundSli.value = PlayerPrefs.GetFloat("Sound");
            AndroidAudioBypass.BypassAudioSource.instance.m_volume = PlayerPrefs.GetFloat("Sound");
            PlayerMovement.instance.TickTockAS.volume = PlayerPrefs.GetFloat("Sound");
        }

        // The screen-size sum is computed in integers before the float division. For example
        // 1920x1080 gives (3000 - 2000) / 100 = 10, 1280x720 gives 0, and 800x480 gives -7.2.
        VelocityFixValue = (Screen.width + Screen.height - 2000) / 100f;

        if (MainMenuManager.LevelNum == 1)
        {
            // Invoke runs on scaled time, so the guide opens one game second into level 1.
            Invoke("ActiveGuide", 1);
        }

        // Ads data must be loaded before adsTotal is read. An adsTotal of 0 together with a live
        // connection gates every ad call in this class.
        DataPersistanceAds.instance.LoadData();

        if (DataPersistanceAds.instance.adsTotal == 0 && CheckInternetConnection.instance.checkCon)
        {
            AdManager.instance.loadAdMobInterstital();
        }
        // Video ads are preloaded whenever there is a connection, even when adsTotal is not 0, so
        // that the continue offer can use one.
        if (CheckInternetConnection.instance.checkCon)
        {
            AdManager.instance.LoadVideoAds();
        }
        

    }

    /// <summary>
    /// Freezes play the same way Pause does: timeScale goes to 0 and PlayerMovement's unPauseCheck
    /// and timePlay are cleared. CloseGuide undoes all three.
    /// </summary>
    void ActiveGuide()
    {
        GuidePanel.SetActive(true);
        PlayerMovement.instance.unPauseCheck = false;
        Time.timeScale = 0;
        PlayerMovement.instance.timePlay = false;
    }

        
    /// <summary>
    /// Runs every frame. It handles the continue countdown and the power-up buttons, and rewrites
    /// the gem label only while the failed panel is active.
    /// </summary>
    void Update ()
    {
        if (continuePanel||continuePanel2) 
        {
            if (continuePanel)
            {
                // "f0" rounds, so 10.6 shows "11" and the label only reaches "0" once less than
                // half a second is left.
                ContinuePanelTimer.text = timer.ToString("f0");
            }
            if (continuePanel2)
            {
                ContinuePanelTimer2.text = timer.ToString("f0");
            }
            // Time.deltaTime is scaled, so the countdown stops if timeScale is 0.
            if (timer > 0)
            {
                timer-=Time.deltaTime;
            }
            else
            {
                // On timeout, both flags are dropped so this block stops running. The open offer
                // plays its tween with id "2", the same one its Close or CloseAd button plays.
                timer = 0;
                if (continuePanel)
                {
                    failedPanel.transform.GetChild(2).GetComponent<DOTweenAnimation>().DOPlayAllById("2");
                }
                if (continuePanel2)
                {
                    failedPanel.transform.GetChild(3).GetComponent<DOTweenAnimation>().DOPlayAllById("2");
                }
                
                continuePanel = false;
                continuePanel2 = false;
            }
        }

        // The stored counts are read from PlayerPrefs every frame, so spending in AchivementsBtn
        // or buying elsewhere shows up on the next frame.
        if (PlayerPrefs.GetInt("Shield") > 0)
        {
            if (!Shieldbool)
            {
                ShieldsText.gameObject.SetActive(true);
            }
            ShieldsText.text = PlayerPrefs.GetInt("Shield").ToString();
            ShieldBtn.GetComponent<Button>().interactable = true;
        }
        else
        {
            // The count text is hidden at zero whatever the state of Shieldbool, but the button is
            // left interactable while Shieldbool is true.
            ShieldsText.gameObject.SetActive(false);
            if (!Shieldbool)
            {
                ShieldBtn.GetComponent<Button>().interactable = false;
            }
        }

        // The other five power-ups follow one rule: with a count above zero, the count is shown
        // and the button is enabled; at zero, both are turned off.
        if (PlayerPrefs.GetInt("Magnet") > 0)
        {
            MagnetsText.gameObject.SetActive(true);
            MagnetsText.text = PlayerPrefs.GetInt("Magnet").ToString();
            MagnetBtn.GetComponent<Button>().interactable = true;
        }
        else
        {
            MagnetsText.gameObject.SetActive(false);
            MagnetBtn.GetComponent<Button>().interactable = false;
        }

        if (PlayerPrefs.GetInt("ExtraTime") > 0)
        {
            ExtraTimesText.gameObject.SetActive(true);
            ExtraTimesText.text = PlayerPrefs.GetInt("ExtraTime").ToString();
            ExtraTimeBtn.GetComponent<Button>().interactable = true;
        }
        else
        {
            ExtraTimesText.gameObject.SetActive(false);
            ExtraTimeBtn.GetComponent<Button>().interactable = false;
        }

        if (PlayerPrefs.GetInt("BlockIce") > 0)
        {
            BlockIcesText.gameObject.SetActive(true);
            BlockIcesText.text = PlayerPrefs.GetInt("BlockIce").ToString();
            BlockIceBtn.GetComponent<Button>().interactable = true;
        }
        else
        {
            BlockIcesText.gameObject.SetActive(false);
            BlockIceBtn.GetComponent<Button>().interactable = false;
        }

        if (PlayerPrefs.GetInt("BlockRed") > 0)
        {
            BlockRedsText.gameObject.SetActive(true);
            BlockRedsText.text = PlayerPrefs.GetInt("BlockRed").ToString();
            BlockRedBtn.GetComponent<Button>().interactable = true;
        }
        else
        {
            BlockRedsText.gameObject.SetActive(false);
            BlockRedBtn.GetComponent<Button>().interactable = false;
        }

        if (PlayerPrefs.GetInt("BlockRegular") > 0)
        {
            BlockRegularsText.gameObject.SetActive(true);
            BlockRegularsText.text = PlayerPrefs.GetInt("BlockRegular").ToString();
            BlockRegularBtn.GetComponent<Button>().interactable = true;
        }
        else
        {
            BlockRegularsText.gameObject.SetActive(false);
            BlockRegularBtn.GetComponent<Button>().interactable = false;
        }

        // Reloads the gem total each frame so that a ContinueWithDiamonds spend appears at once.
        // Totals are shortened with K, M or B, and exact multiples print without decimals: 2000
        // shows "2K", 1500 shows "1.50K", 2500000 shows "2.50M" and 999 shows "999".
        if (failedPanel.activeInHierarchy)
        {
            DataPersistanceGems.instance.LoadData();
            if (DataPersistanceGems.instance.GemsTotal >= 1000f && DataPersistanceGems.instance.GemsTotal < 1000000f)
            {
                if (DataPersistanceGems.instance.GemsTotal % 1000f == 0)
                {
                    float shortTotal;
                    shortTotal = DataPersistanceGems.instance.GemsTotal / 1000f;
                    failedAdsGemsText.text = shortTotal.ToString() + "K";
                    fialedGemsText.text = shortTotal.ToString() + "K";
                }
                else
                {
                    float shortTotal;
                    shortTotal = DataPersistanceGems.instance.GemsTotal / 1000f;
                    failedAdsGemsText.text = shortTotal.ToString("f2") + "K";
                    fialedGemsText.text = shortTotal.ToString("f2") + "K";
                }
            }
            else if (DataPersistanceGems.instance.GemsTotal >= 1000000f && DataPersistanceGems.instance.GemsTotal < 1000000000f)
            {
                if (DataPersistanceGems.instance.GemsTotal % 1000000f == 0)
                {
                    float shortTotal;
                    shortTotal = DataPersistanceGems.instance.GemsTotal / 1000000f;
                    failedAdsGemsText.text = shortTotal.ToString() + "M";
                    fialedGemsText.text = shortTotal.ToString() + "M";
                }
                else
                {
                    float shortTotal;
                    shortTotal = DataPersistanceGems.instance.GemsTotal / 1000000f;
                    failedAdsGemsText.text = shortTotal.ToString("f2") + "M";
                    fialedGemsText.text = shortTotal.ToString("f2") + "M";
                }
            }
            else if (DataPersistanceGems.instance.GemsTotal >= 1000000000f)
            {
                if (DataPersistanceGems.instance.GemsTotal % 1000000000f == 0)
                {
                    float shortTotal;
                    shortTotal = DataPersistanceGems.instance.GemsTotal / 1000000000f;
                    failedAdsGemsText.text = shortTotal.ToString() + "B";
                    fialedGemsText.text = shortTotal.ToString() + "B";
                }
                else
                {
                    float shortTotal;
                    shortTotal = DataPersistanceGems.instance.GemsTotal / 1000000000f;
                    failedAdsGemsText.text = shortTotal.ToString("f2") + "B";
                    fialedGemsText.text = shortTotal.ToString("f2") + "B";
                }
            }
            else
            {
                failedAdsGemsText.text = DataPersistanceGems.instance.GemsTotal.ToString();
                fialedGemsText.text = DataPersistanceGems.instance.GemsTotal.ToString();
            }
        }


    }

    /// <summary>
    /// Dispatches every in-game UI button by the string passed in. The checks are separate ifs, and
    /// each name matches only one of them.
    /// </summary>
    public void Buttons(string name)
    {
        // Pausing is refused while any of the six panels is open or after the level has ended
        // (CanPause false).
        if (name == "Pause"&& 
            pausePanel.activeSelf == false&&
            completePanel.activeSelf == false&&
            failedPanel.activeSelf == false&&
            timeOverPanel.activeSelf == false&&
            GuidePanel.activeSelf == false&&
            RateUsPanel.activeSelf == false&&
            CanPause)
        {
            playAudio();
            PlayerMovement.instance.unPauseCheck = false;
            Time.timeScale = 0;
            PlayerMovement.instance.timePlay = false;
            pausePanel.SetActive(true);

            // Ads data is reloaded so that the banner choice below uses the current adsTotal.
            DataPersistanceAds.instance.LoadData();

            if (DataPersistanceAds.instance.adsTotal == 0 && CheckInternetConnection.instance.checkCon)
            {
                AdManager.instance.showAdMobBannerRectangle();
            }

            // The pause panel has two layouts. Child 0 is used when a rectangle banner is loaded
            // and ads are allowed; child 1 is used otherwise. Each element's tween is rewound,
            // rebuilt and restarted with id "1", so reopening the panel replays its entrance from
            // the start.
            if (AdManager.instance.BannerADRectangleLoaded&& DataPersistanceAds.instance.adsTotal == 0 && CheckInternetConnection.instance.checkCon)
            {
                pausePanel.transform.GetChild(0).gameObject.SetActive(true);
                for (int i = 0; i < pausePanel.transform.GetChild(0).GetChild(0).childCount; i++)
                {
                    pausePanel.transform.GetChild(0).GetChild(0).GetComponent<DOTweenAnimation>().DORewind();
                    pausePanel.transform.GetChild(0).GetChild(0).GetComponent<DOTweenAnimation>().CreateTween();
                    pausePanel.transform.GetChild(0).GetChild(0).GetChild(i).GetComponent<DOTweenAnimation>().DORewind();
                    pausePanel.transform.GetChild(0).GetChild(0).GetChild(i).GetComponent<DOTweenAnimation>().CreateTween();
                    pausePanel.transform.GetChild(0).GetChild(0).GetChild(i).GetComponent<DOTweenAnimation>().DORestartById("1");
                }
            }
            else
            {


                // The layout without a banner also hides any banner that was shown earlier.
                pausePanel.transform.GetChild(1).gameObject.SetActive(true);
                pausePanel.transform.GetChild(1).GetComponent<DOTweenAnimation>().DORewind();
                for (int i = 0; i < pausePanel.transform.GetChild(1).childCount; i++)
                {
                    pausePanel.transform.GetChild(1).GetChild(i).GetComponent<DOTweenAnimation>().DORewind();
                    pausePanel.transform.GetChild(1).GetChild(i).GetComponent<DOTweenAnimation>().CreateTween();
                    pausePanel.transform.GetChild(1).GetChild(i).GetComponent<DOTweenAnimation>().DORestartById("1");
                    if (AdManager.instance.bannerViewRectangle!=null)
                    {
                        AdManager.instance.hideAdMobBannerRectangle();
                    }
                }
            }
            if (DataPersistanceAds.instance.adsTotal == 0 && CheckInternetConnection.instance.checkCon)
            {
                interstitialAdCounter++;
                if (interstitialAdCounter >= 4)
                {
                    // Shown on the 4th pause and on every pause after it, as interstitialAdCounter
                    // is never reset here.
                    AdManager.instance.showInterstitial();
                }
            }

        }

        // Only plays the closing tween and hides the banner. Time and the PlayerMovement flags are
        // restored by onResumeAnimComplete, not here.
        if (name == "Resume")
        {
            playAudio();
            if (pausePanel.transform.GetChild(0).gameObject.activeInHierarchy)
            {
                // The closing tween differs by layout: the banner layout plays id "1" on its inner
                // container, and the other layout restarts id "2" on itself.
                pausePanel.transform.GetChild(0).GetChild(0).GetComponent<DOTweenAnimation>().DOPlayAllById("1");
            }
            else
            {
                pausePanel.transform.GetChild(1).GetComponent<DOTweenAnimation>().DORestartById("2");
            }
            if (AdManager.instance.bannerViewRectangle!=null)
            {
                AdManager.instance.hideAdMobBannerRectangle();
            }
        }

        if (name == "Retry")
        {
            playAudio();
            PlayerMovement.instance.unPauseCheck = true;
            // Time.timeScale and fixedDeltaTime persist across scene loads, so they are reset
            // before the reload. Otherwise the reloaded level could start frozen.
            Time.timeScale = 1;
            PlayerMovement.instance.timePlay = true;
            PlayerMovement.instance.gamePlaySpeedCheck = false;
            Time.fixedDeltaTime = 0.02f;

              // LoadScene finishes at the end of the frame, so the banner hide after it still
              // runs.
              SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
            if (AdManager.instance.bannerViewRectangle!=null)
            {
                AdManager.instance.hideAdMobBannerRectangle();
            }

        }

        if (name == "Home")
        {
            playAudio();
            // Sets the static MainMenuManager.Home flag before the scene change. Load runs 3
            // seconds later while the loading screen covers the game.
            MainMenuManager.Home = true;
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;

            // Time resumes at scale 1 during the 3-second wait. A paused player therefore gets
            // both colliders and its play flags turned off first.
            if (pausePanel.activeInHierarchy)
            {
                PlayerMovement.instance.GetComponent<CircleCollider2D>().enabled = false;
                PlayerMovement.instance.GetComponent<PolygonCollider2D>().enabled = false;
                PlayerMovement.instance.unPauseCheck = false;
                PlayerMovement.instance.timePlay = false;
            }
            MainLoading.SetActive(true); 
                
            Invoke("Load", 3);
            if (AdManager.instance.bannerViewRectangle!=null)
            {
                AdManager.instance.hideAdMobBannerRectangle();
            }
            DataPersistanceAds.instance.LoadData();
            if (DataPersistanceAds.instance.adsTotal == 0 && CheckInternetConnection.instance.checkCon)
            {
                // Leaving for home shows an interstitial whenever ads are allowed and online, with
                // no counter.
                AdManager.instance.showInterstitial();
            }

        }

        if (name == "Next")
        {
            playAudio();
            // Same route as Home but flags MainMenuManager.NextLevel instead. Neither branch hides
            // the player's colliders here.
            MainMenuManager.NextLevel = true;
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
            MainLoading.SetActive(true);
            Invoke("Load", 3);

            if (AdManager.instance.bannerViewRectangle!=null)
            {
                AdManager.instance.hideAdMobBannerRectangle();
            }
        }
        //ContinueWithDiamonds
        if (name == "ContinueWithDiamonds")
        {
            DataPersistanceGems.instance.LoadData();
            // A continue costs 500 gems. For example 1200 gems are saved as 700 and the level
            // reloads; with fewer than 500 only the click sound plays.
            if (DataPersistanceGems.instance.GemsTotal >= 500)
            {
                DataPersistanceGems.instance.SaveData(DataPersistanceGems.instance.GemsTotal - 500f);
                continueWithReward();
            }
            playAudio();
        }
        //ContinueWithVideoAd
        if (name == "ContinueWithVideoAd")
        {
            // The flag is raised before the video is shown. This branch does not call
            // continueWithReward itself.
            giveReward = true;
            AdManager.instance.showLoadedVideoAd();
            playAudio();
        }

        // Close and CloseAd end the gem and video offers early. They drop the countdown flag and
        // play the same id "2" tween as a timeout.
        if (name == "Close")
        {
            playAudio();
            continuePanel2 = false;
            failedPanel.transform.GetChild(3).GetComponent<DOTweenAnimation>().DOPlayAllById("2");
        }

        if (name == "CloseAd")
        {
            playAudio();
            continuePanel = false;
            failedPanel.transform.GetChild(2).GetComponent<DOTweenAnimation>().DOPlayAllById("2");
        }

        if (name == "CloseGuide")
        {
            playAudio();
            // Undoes ActiveGuide. GuideFixer applies the same time settings once more 0.01 seconds
            // later.
            PlayerMovement.instance.unPauseCheck = true;
            Time.timeScale = 1;
            PlayerMovement.instance.timePlay = true;
            Time.fixedDeltaTime = 0.02f;
            GuidePanel.SetActive(false);
            Invoke("GuideFixer", 0.01f);
        }

        //Rate
        if (name == "OkSure")
        {
            // Opens the app's store page. Rate = 1 stops RateTime from counting, so the rating
            // panel never shows again.
            RateUsPanel.SetActive(false);
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.norvinia.innocentbirds");
            PlayerPrefs.SetInt("Rate", 1);
            PlayerPrefs.SetInt("RateTime", 0);
            // With RateUsPanel now hidden and the completion panel still closed, this call passes
            // the guard. RateTime is 0, so it takes the normal completion path and awards stars
            // and gems.
            LevelCompletePanelActivation();
        }

        if (name == "NotYet")
        {
            RateUsPanel.transform.GetChild(0).GetComponent<DOTweenAnimation>().DORestartById("2");
            // Leaves Rate at 0, so RateTime counts up again and the rating panel returns after 6
            // more completions.
            PlayerPrefs.SetInt("RateTime", 0);
        }
        if (name == "Never")
        {
            RateUsPanel.transform.GetChild(0).GetComponent<DOTweenAnimation>().DORestartById("2");
            // Rate = 1 stops the increment in LevelCompletePanelActivation, so RateTime stays at 0
            // and the panel is never offered again.
            PlayerPrefs.SetInt("Rate", 1);
            PlayerPrefs.SetInt("RateTime", 0);
        }
    }

    /// <summary>
    /// Invoked from CloseGuide to apply normal time a second time once the guide panel is off.
    /// </summary>
    void GuideFixer()
    {
        Time.timeScale = 1;
        Time.fixedDeltaTime = 0.02f;
    }

    /// <summary>
    /// Saves a snapshot in PlayerMovement's static fields, which survive the reload, and then
    /// restarts the level. The snapshot holds a new array copying the active level's item counts
    /// and the time left in tempTimer. rewardedSceneReloaded marks the reload as a continue.
    /// </summary>
    public void continueWithReward()
    {
        PlayerMovement.rewardedSceneReloaded = true;
        
        PlayerMovement.currentItems = new int[PlayerMovement.instance.activeLevel.GetComponent<ItemCountLevels>().currentItemsCount.Length];
        for (int i = 0; i < PlayerMovement.instance.activeLevel.GetComponent<ItemCountLevels>().currentItemsCount.Length; i++)
        {
            PlayerMovement.currentItems[i] = PlayerMovement.instance.activeLevel.GetComponent<ItemCountLevels>().currentItemsCount[i];
        }
        PlayerMovement.lastTime = PlayerMovement.instance.tempTimer;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Loads the scene one build index below this one. Home and Next both reach it through a
    /// 3-second Invoke after setting their MainMenuManager flag.
    /// </summary>
    void Load()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex-1);
    }
    //                    ACHIVEMENTS BUTTONS BEHAVIORS

    public void AchivementsBtn(string name)
    {

        //Shield
        if (name == "ActiveShield" && PlayerPrefs.GetInt("Shield") > 0 && PlayerMovement.instance.ShieldAlreadyActivated == false && ShieldAlreadyActivated == false&& PlayerMovement.instance.playOnce == true)
        {
            // A shield needs a stored count, no shield running (checked on both PlayerMovement and
            // this manager) and PlayerMovement.playOnce true. It spends one charge and swaps the
            // player's polygon collider for the circle collider.
            playAudio();
            ShieldAlreadyActivated = true;
            PlayerPrefs.SetInt("Shield", PlayerPrefs.GetInt("Shield") - 1);
            AndroidAudioBypass.BypassAudioSource.instance.Play(3);
            // Children 8 and 9 under the player's child 1 are the shield visuals. 100 / 100 is
            // integer division giving 1, so the fill starts full.
            PlayerMovement.instance.transform.GetChild(1).GetChild(8).gameObject.SetActive(true);
            PlayerMovement.instance.transform.GetChild(1).GetChild(9).gameObject.SetActive(true);
            PlayerMovement.instance.transform.GetChild(1).GetChild(9).gameObject.GetComponent<Image>().fillAmount = 100 / 100;
            PlayerMovement.instance.GetComponent<PolygonCollider2D>().enabled = false;
            PlayerMovement.instance.GetComponent<CircleCollider2D>().enabled = true;
            PlayerMovement.instance.protection = true;
            ShieldExtraProtection = true;
            // Invoke uses scaled time, so the 8-second shield and every power-up timer below pause
            // along with timeScale 0.
            Invoke("ProtectionShieldOff", 8);
            PlayerMovement.instance.timer = 0;
            // Swaps the face children, turning 4, 6 and 7 off and 5 on. PlayerMovement's
            // NormalFace runs after the same 8 seconds as the shield.
            PlayerMovement.instance.transform.GetChild(1).GetChild(4).gameObject.SetActive(false);
            PlayerMovement.instance.transform.GetChild(1).GetChild(6).gameObject.SetActive(false);
            PlayerMovement.instance.transform.GetChild(1).GetChild(7).gameObject.SetActive(false);
            PlayerMovement.instance.transform.GetChild(1).GetChild(5).gameObject.SetActive(true);
            PlayerMovement.instance.Invoke("NormalFace", 8);
            GameObject powerUpParticle;
            // The particle is parented to the player so that it follows the bird, and it is
            // destroyed after 2 seconds.
            powerUpParticle = Instantiate(PlayerMovement.instance.powerUpPart);
            powerUpParticle.transform.SetParent(PlayerMovement.instance.transform, false);
            powerUpParticle.transform.position = PlayerMovement.instance.transform.position;
            Destroy(powerUpParticle, 2);
        }
        //Magnet
        if (name == "ActiveMagnet" && PlayerPrefs.GetInt("Magnet") > 0 && MagnetActivated == false && PlayerMovement.instance.playOnce == true)
        {
            playAudio();
            PlayerPrefs.SetInt("Magnet", PlayerPrefs.GetInt("Magnet") - 1);
            MagnetActivated = true;
            // Durations differ per power-up: magnet 9 s, ice block 12 s, red block 10 s and
            // regular block 8 s.
            Invoke("DeActivateMagnet", 9);
        }
        //ExtraTime
        if (name == "ActiveExtraTime" && PlayerPrefs.GetInt("ExtraTime") > 0 && PlayerMovement.instance.playOnce == true)
        {
            playAudio();
            PlayerPrefs.SetInt("ExtraTime", PlayerPrefs.GetInt("ExtraTime") - 1);
            PlayerMovement.instance.tempTimer += 10;
        }
        //BlockIce
        if (name == "ActiveBlockIce" && PlayerPrefs.GetInt("BlockIce") > 0 && BlockIceActivated == false && PlayerMovement.instance.playOnce == true)
        {
            playAudio();
            PlayerPrefs.SetInt("BlockIce", PlayerPrefs.GetInt("BlockIce") - 1);
            BlockIceActivated = true;
            Invoke("DeActivateBlockIce", 12);
        }
        //BlockRed
        if (name == "ActiveBlockRed" && PlayerPrefs.GetInt("BlockRed") > 0 && BlockRedActivated == false && PlayerMovement.instance.playOnce == true)
        {
            playAudio();
            PlayerPrefs.SetInt("BlockRed", PlayerPrefs.GetInt("BlockRed") - 1);
            BlockRedActivated = true;
            Invoke("DeActivateBlockRed", 10);
        }
        //BlockRegular
        if (name == "ActiveBlockRegular" && PlayerPrefs.GetInt("BlockRegular") > 0 && BlockRegularActivated == false && PlayerMovement.instance.playOnce == true)
        {
            playAudio();
            PlayerPrefs.SetInt("BlockRegular", PlayerPrefs.GetInt("BlockRegular") - 1);
            BlockRegularActivated = true;
            Invoke("DeActivateBlockRegular", 8);
        }
    }

    /// <summary>
    /// Ends the shield. The colliders are swapped back only while playOnce is still true; otherwise
    /// they are left as they are.
    /// </summary>
    public void ProtectionShieldOff()
    {

        ShieldAlreadyActivated = false;
        ShieldExtraProtection = false;
        PlayerMovement.instance.protection = false;
        PlayerMovement.instance.transform.GetChild(1).GetChild(8).gameObject.SetActive(false);
        PlayerMovement.instance.transform.GetChild(1).GetChild(9).gameObject.SetActive(false);
        if (PlayerMovement.instance.playOnce == true)
        {
            PlayerMovement.instance.GetComponent<CircleCollider2D>().enabled = false;
            PlayerMovement.instance.GetComponent<PolygonCollider2D>().enabled = true;
        }

    }

    public void DeActivateMagnet()
    {
        MagnetActivated = false;
    }

    void DeActivateBlockIce()
    {
        BlockIceActivated = false;
    }

    void DeActivateBlockRegular()
    {
        BlockRegularActivated = false;
    }

    void DeActivateBlockRed()
    {
        BlockRedActivated = false;
    }

    /// <summary>
    /// Stops pausing, the level timer and the tick-tock sound, and records the remaining time for
    /// the star rating. The panel opens 4 seconds later.
    /// </summary>
    public void LevelComplete()
    {
        CanPause = false;
        PlayerMovement.instance.levelCompConditions();
        timeOnLevelComplete = PlayerMovement.instance.tempTimer;
        Invoke("LevelCompletePanelActivation", 4);
        PlayerMovement.instance.timePlay = false;
        PlayerMovement.instance.TickTockAS.enabled = false;
    }

    /// <summary>
    /// Reruns the completion panel logic after 0.1 seconds. It still passes only if no panel is
    /// open at that point.
    /// </summary>
    public void AnimFixer()
    {
        Invoke("LevelCompletePanelActivation", 0.1f);
    }

    void LevelCompletePanelActivation()
    {
        // Whichever end event fires first opens its panel, and this guard makes every later end
        // event a no-op.
        if (!completePanel.activeSelf && !timeOverPanel.activeSelf && !failedPanel.activeSelf && !pausePanel.activeSelf && !GuidePanel.activeSelf && !RateUsPanel.activeSelf)
        {

            // Counts completions until the player rates or picks Never. On the 6th, the rating
            // panel opens instead of the completion panel, so stars and gems wait until OkSure
            // calls this method again.
            if (PlayerPrefs.GetInt("Rate") == 0)
                { PlayerPrefs.SetInt("RateTime", PlayerPrefs.GetInt("RateTime") + 1); }
            if (PlayerPrefs.GetInt("RateTime") >= 6)
            {
                RateUsPanel.SetActive(true);
                RateUsPanel.transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                if (MainMenuManager.LevelNum > 4)
                {
                    adChecker++;
                }
                completePanel.SetActive(true);
                // Unlock progress rises only: it is saved only when LevelNum is below 40 and
                // higher than the stored value, so replays never lower it.
                if (MainMenuManager.LevelNum < 40 && PlayerPrefs.GetInt("Levels") < MainMenuManager.LevelNum)
                {
                    PlayerPrefs.SetInt("Levels", MainMenuManager.LevelNum);
                }

                DataPersistanceGems.instance.LoadData();
                // Gems are added on every completion, replays included.
                DataPersistanceGems.instance.SaveData(DataPersistanceGems.instance.GemsTotal + LevelCompGems[MainMenuManager.LevelNum - 1]);

                DataPersistanceAds.instance.LoadData();
                if (DataPersistanceAds.instance.adsTotal == 0 && CheckInternetConnection.instance.checkCon)
                {
                    AdManager.instance.showAdMobBannerRectangle();
                }

                if (AdManager.instance.BannerADRectangleLoaded&& DataPersistanceAds.instance.adsTotal == 0 && CheckInternetConnection.instance.checkCon)
                {
                    completePanel.transform.GetChild(0).gameObject.SetActive(true);

                    // Stars depend on the share of the start time left. With timeOnLevelStart 60:
                    // 10 or more seconds left gives 3 stars, 6 to under 10 gives 2, and under 6
                    // gives 1. The result is saved at index LevelNum - 1.
                    if (timeOnLevelComplete >= PlayerMovement.instance.timeOnLevelStart / 6)
                    {
                        completePanel.transform.GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(true);
                        completePanel.transform.GetChild(0).GetChild(0).GetChild(2).gameObject.SetActive(true);
                        completePanel.transform.GetChild(0).GetChild(0).GetChild(3).gameObject.SetActive(true);

                        DataPersistance.instance.SaveData(MainMenuManager.LevelNum - 1, 3);

                    }
                    else if (timeOnLevelComplete < PlayerMovement.instance.timeOnLevelStart / 6 && timeOnLevelComplete >= PlayerMovement.instance.timeOnLevelStart / 10)
                    {
                        completePanel.transform.GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(true);
                        completePanel.transform.GetChild(0).GetChild(0).GetChild(2).gameObject.SetActive(true);

                        DataPersistance.instance.SaveData(MainMenuManager.LevelNum - 1, 2);
                    }
                    else
                    {
                        completePanel.transform.GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(true);

                        DataPersistance.instance.SaveData(MainMenuManager.LevelNum - 1, 1);
                    }
                }
                else
                {
                    // Same rating in the layout without a banner, whose star icons sit at
                    // GetChild(0) children 0 to 2 rather than 1 to 3.
                    completePanel.transform.GetChild(1).gameObject.SetActive(true);
                    if (timeOnLevelComplete >= PlayerMovement.instance.timeOnLevelStart / 6)
                    {
                        completePanel.transform.GetChild(1).GetChild(0).GetChild(0).gameObject.SetActive(true);
                        completePanel.transform.GetChild(1).GetChild(0).GetChild(1).gameObject.SetActive(true);
                        completePanel.transform.GetChild(1).GetChild(0).GetChild(2).gameObject.SetActive(true);
                        DataPersistance.instance.SaveData(MainMenuManager.LevelNum - 1, 3);
                    }
                    else if (timeOnLevelComplete < PlayerMovement.instance.timeOnLevelStart / 6 && timeOnLevelComplete >= PlayerMovement.instance.timeOnLevelStart / 10)
                    {
                        completePanel.transform.GetChild(1).GetChild(0).GetChild(0).gameObject.SetActive(true);
                        completePanel.transform.GetChild(1).GetChild(0).GetChild(1).gameObject.SetActive(true);
                        DataPersistance.instance.SaveData(MainMenuManager.LevelNum - 1, 2);
                    }
                    else
                    {
                        completePanel.transform.GetChild(1).GetChild(0).GetChild(0).gameObject.SetActive(true);
                        DataPersistance.instance.SaveData(MainMenuManager.LevelNum - 1, 1);
                    }


                    if (AdManager.instance.bannerViewRectangle != null)
                    {
                        AdManager.instance.hideAdMobBannerRectangle();
                    }
                }

                // From level 5 on, the second rewarded video wins when it is loaded and adChecker
                // has reached 3. Otherwise, with ads allowed and online, an interstitial plays and
                // video ads are reloaded.
                if (MainMenuManager.LevelNum > 4)
                {
                    DataPersistanceAds.instance.LoadData();
                    if (AdManager.instance.checkLoadedVideoAd2() && adChecker >= 3 && DataPersistanceAds.instance.adsTotal == 0 && CheckInternetConnection.instance.checkCon)
                    {
                        adChecker = 0;
                        AdManager.instance.showLoadedVideoAd2();
                    }
                    else if (DataPersistanceAds.instance.adsTotal == 0 && CheckInternetConnection.instance.checkCon)
                    {
                        AdManager.instance.showInterstitial();
                        AdManager.instance.LoadVideoAds();
                    }
                }
            }
        }
    }

    /// <summary>
    /// The time-over panel opens 2.5 seconds later. Pausing and the level timer stop at once.
    /// </summary>
    public void LevelFailedTimeOver()
    {
        CanPause = false;
        Invoke("TimeOverPanelActiviation", 2.5f);
        PlayerMovement.instance.timePlay = false;
    }

    /// <summary>
    /// The time-over end gets no continue offer, only the banner or plain layout and the same ad
    /// rotation as completion.
    /// </summary>
    void TimeOverPanelActiviation()
    {
        if (!completePanel.activeSelf && !timeOverPanel.activeSelf && !failedPanel.activeSelf && !pausePanel.activeSelf && !GuidePanel.activeSelf && !RateUsPanel.activeSelf)
        {
            if (MainMenuManager.LevelNum > 4)
            {
                adChecker++;
            }

            timeOverPanel.SetActive(true);

            DataPersistanceAds.instance.LoadData();
            if (DataPersistanceAds.instance.adsTotal == 0 && CheckInternetConnection.instance.checkCon)
            {
                AdManager.instance.showAdMobBannerRectangle();
            }

            if (AdManager.instance.BannerADRectangleLoaded&& DataPersistanceAds.instance.adsTotal == 0 && CheckInternetConnection.instance.checkCon)
            {

                timeOverPanel.transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                timeOverPanel.transform.GetChild(1).gameObject.SetActive(true);

                if (AdManager.instance.bannerViewRectangle != null)
                {
                    AdManager.instance.hideAdMobBannerRectangle();
                }
            }
            
            if (MainMenuManager.LevelNum > 4)
            {
                if (AdManager.instance.checkLoadedVideoAd2() && adChecker >= 3 && DataPersistanceAds.instance.adsTotal == 0 && CheckInternetConnection.instance.checkCon)
                {
                    adChecker = 0;
                    AdManager.instance.showLoadedVideoAd2();
                }
                else if (DataPersistanceAds.instance.adsTotal == 0 && CheckInternetConnection.instance.checkCon)
                {
                    AdManager.instance.showInterstitial();
                    AdManager.instance.LoadVideoAds();
                }
            }
        }
    }

    /// <summary>
    /// The failure panel opens 3.5 seconds later. Pausing, the level timer and the tick-tock sound
    /// stop at once.
    /// </summary>
    public void LevelFailed()
    {
        CanPause = false;
        Invoke("failedPanelActivation", 3.5f);
        PlayerMovement.instance.timePlay = false;
        PlayerMovement.instance.TickTockAS.enabled = false;
    }

    void failedPanelActivation()
    {
        if (!completePanel.activeSelf && !timeOverPanel.activeSelf && !failedPanel.activeSelf && !pausePanel.activeSelf && !GuidePanel.activeSelf && !RateUsPanel.activeSelf)
        {
                failedPanel.SetActive(true);
            // The first failure offers a continue, by video if one is loaded and online (child 2)
            // or by gems otherwise (child 3). Either offer starts the Update countdown. A player
            // who has already continued goes straight to the final failed screen.
            if (!PlayerMovement.instance.hasContinued)
            {
                if (AdManager.instance.checkLoadedVideoAd()&& CheckInternetConnection.instance.checkCon)
                {
                    failedPanel.transform.GetChild(2).gameObject.SetActive(true);
                    continuePanel = true;

                    failedPanel.transform.GetChild(2).GetComponent<DOTweenAnimation>().DORewind();
                    failedPanel.transform.GetChild(2).GetComponent<DOTweenAnimation>().CreateTween();
                    failedPanel.transform.GetChild(2).GetComponent<DOTweenAnimation>().DOPlayAllById("1");           
                }
                else 
                {
                    failedPanel.transform.GetChild(3).gameObject.SetActive(true);
                    continuePanel2 = true;
                    failedPanel.transform.GetChild(3).GetComponent<DOTweenAnimation>().DORewind();
                    failedPanel.transform.GetChild(3).GetComponent<DOTweenAnimation>().CreateTween();
                    failedPanel.transform.GetChild(3).GetComponent<DOTweenAnimation>().DOPlayAllById("1");
                }

            }
            else
            {
                onContinueFinish();
            }
        }
    }

    /// <summary>
    /// Picks the final failed layout: the banner version when ads are allowed and online, the plain
    /// one otherwise.
    /// </summary>
    public void onContinueFinish()
    {
        DataPersistanceAds.instance.LoadData();
        if (DataPersistanceAds.instance.adsTotal == 0 && CheckInternetConnection.instance.checkCon)
        {
            onContinuePanelFinishAds();
            
        }
        else
        {
            onConitnueFinishWithoutAds();
        }
    }

    /// <summary>
    /// Counts toward adChecker, shows failedPanel child 0, and animates the panel plus its children
    /// 2 and 3 from the start before showing the banner.
    /// </summary>
    public void onContinuePanelFinishAds()
    {
        if (MainMenuManager.LevelNum > 4) { adChecker++; }
        failedPanel.SetActive(true);
        failedPanel.transform.GetChild(0).gameObject.SetActive(true);


        failedPanel.transform.GetChild(0).GetComponent<DOTweenAnimation>().DORewind();
        failedPanel.transform.GetChild(0).GetComponent<DOTweenAnimation>().CreateTween();
        failedPanel.transform.GetChild(0).GetComponent<DOTweenAnimation>().DOPlay();
        for (int i = 0; i < 2; i++)
        {
            failedPanel.transform.GetChild(0).GetChild(i + 2).GetComponent<DOTweenAnimation>().DORewind();
            failedPanel.transform.GetChild(0).GetChild(i + 2).GetComponent<DOTweenAnimation>().CreateTween();
            failedPanel.transform.GetChild(0).GetChild(i + 2).GetComponent<DOTweenAnimation>().DOPlayAllById("1");

        }
        DataPersistanceAds.instance.LoadData();
        if (DataPersistanceAds.instance.adsTotal == 0 && CheckInternetConnection.instance.checkCon)
        {
            AdManager.instance.showAdMobBannerRectangle();
        }

        if (MainMenuManager.LevelNum > 4)
        {
            if (AdManager.instance.checkLoadedVideoAd2() && adChecker >= 3 && DataPersistanceAds.instance.adsTotal == 0 && CheckInternetConnection.instance.checkCon)
            {
                adChecker = 0;
                AdManager.instance.showLoadedVideoAd2();
            }
            else if (DataPersistanceAds.instance.adsTotal == 0 && CheckInternetConnection.instance.checkCon)
            {
                AdManager.instance.showInterstitial();
                AdManager.instance.LoadVideoAds();
            }
        }
    }

    /// <summary>
    /// The plain layout animates every child of failedPanel child 1 and hides any banner, then
    /// applies the same video or interstitial choice.
    /// </summary>
    public void onConitnueFinishWithoutAds()
    {
        if (MainMenuManager.LevelNum > 4) { adChecker++; }
        failedPanel.SetActive(true);
        failedPanel.transform.GetChild(1).gameObject.SetActive(true);
        for (int i = 0; i < failedPanel.transform.GetChild(1).childCount; i++)
        {
            failedPanel.transform.GetChild(1).GetChild(i).GetComponent<DOTweenAnimation>().DORewind();
            failedPanel.transform.GetChild(1).GetChild(i).GetComponent<DOTweenAnimation>().CreateTween();
            failedPanel.transform.GetChild(1).GetChild(i).GetComponent<DOTweenAnimation>().DOPlayAllById("1");
        }

        if (AdManager.instance.bannerViewRectangle != null)
        {
            AdManager.instance.hideAdMobBannerRectangle();
        }

        if (MainMenuManager.LevelNum > 4)
        {
            DataPersistanceAds.instance.LoadData();
            if (AdManager.instance.checkLoadedVideoAd2() && adChecker >= 3 && DataPersistanceAds.instance.adsTotal == 0 && CheckInternetConnection.instance.checkCon)
            {
                adChecker = 0;
                AdManager.instance.showLoadedVideoAd2();
            }
            else if (DataPersistanceAds.instance.adsTotal == 0 && CheckInternetConnection.instance.checkCon)
            {
                AdManager.instance.showInterstitial();
                AdManager.instance.LoadVideoAds();
            }
        }
    }


    /// <summary>
    /// Completes Resume by restoring time and the PlayerMovement play flags. Both layouts are
    /// hidden so that the next Pause turns on only the one it picks.
    /// </summary>
    public void onResumeAnimComplete()
    {
        Time.timeScale = 1;
        PlayerMovement.instance.unPauseCheck = true;
        PlayerMovement.instance.timePlay = true;
        PlayerMovement.instance.gamePlaySpeedCheck = false;
        Time.fixedDeltaTime = 0.02f;
        pausePanel.SetActive(false);
        pausePanel.transform.GetChild(0).gameObject.SetActive(false);
        pausePanel.transform.GetChild(1).gameObject.SetActive(false);
    }

    /// <summary>
    /// Uses the same boost as Start: 0.5 gives 0.5 + 0.0835 = 0.5835, and 0 gives silence. The raw
    /// slider value is what gets saved.
    /// </summary>
    public void MusicSlider(float val)
    {
        if (val != 0)
        {
            MusicAS.volume = val + (val * 10) * 0.0167f;
        }
        else
        {
            MusicAS.volume = val;
        }
        PlayerPrefs.SetFloat("Music", val);
    }

    /// <summary>
    /// One value drives the tick-tock source and the bypass effects player, and is saved for Start
    /// to restore.
    /// </summary>
    public void SoundSlider(float val)
    {
        PlayerMovement.instance.TickTockAS.volume = val;
        AndroidAudioBypass.BypassAudioSource.instance.m_volume = val;
        PlayerPrefs.SetFloat("Sound", val);
    }

    /// <summary>
    /// Each star sound is a fixed index on the bypass audio player: 9, 10 and 11 for stars one to
    /// three.
    /// </summary>
    public void Star1SFX()
    {
        AndroidAudioBypass.BypassAudioSource.instance.Play(9);
    } 
    public void Star2SFX()
    {
        AndroidAudioBypass.BypassAudioSource.instance.Play(10);
    }  
    public void Star3SFX()
    {
        AndroidAudioBypass.BypassAudioSource.instance.Play(11);
    }

    /// <summary>
    /// Button click sound used by most handlers, played through bypass index 12.
    /// </summary>
    void playAudio()
    {
        AndroidAudioBypass.BypassAudioSource.instance.Play(12);
    }

}
