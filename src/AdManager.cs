/*
 * Wraps AdMob banners, interstitial and rewarded video, Unity Ads videos, AppLovin banners,
 * interstitials and rewarded ads, and AdColony through AdInitialization behind one scene
 * component. Ad unit IDs come from AdInitialization.instance, so that object must have run its
 * Awake first. Start hooks the AdMob rewarded video, schedules the first interstitial load and
 * preloads the AppLovin ads; closing or hiding an ad then reloads it. Completed rewarded ads from
 * AdMob and AppLovin feed the same reward code as AdInitialization. The check and show pairs pick
 * the first ready network in a fixed order, and Buttons maps command strings to the show and hide
 * methods.
 */
using UnityEngine;

using GoogleMobileAds.Api;
using UnityEngine.Advertisements;
public class AdManager : MonoBehaviour
{
    /// <summary>
    /// Set on every Awake without a duplicate check, so the most recently awakened AdManager is the
    /// one other code reaches.
    /// </summary>
    public static AdManager instance;

    public BannerView bannerView;
    public BannerView bannerViewBottomRight;
    public BannerView bannerViewRectangle;

   
    private InterstitialAd interstitialAD;
    private RewardBasedVideoAd videoAD;

    public bool BannerADLoaded;
    public bool BannerAdLoadedOld;
    public bool BannerADRectangleLoaded;
    public bool giveReward;
    public int CustomWidth;
    public int CustomHeight;
    public int customHeight2;
    
    private void Awake()
    {
        instance = this;
        // Screen size in inches divided by a fixed factor, truncated by the cast. Example: 1080 by
        // 1920 pixels at 440 dpi gives 1080/440 = 2.45 in, and 2.45/0.008 = 306 for CustomWidth;
        // 1920/440 = 4.36 in gives 241 for CustomHeight and 48 for customHeight2.
        CustomWidth = (int)(Screen.width / Screen.dpi / 0.008f);
        CustomHeight = (int)(Screen.height / Screen.dpi / 0.0181f);
        customHeight2 = (int)(Screen.height / Screen.dpi / 0.0908f);
        


    }

    // Start is called before the first frame update
    void Start()
    {
        giveReward = false;
      
        // RewardBasedVideoAd.Instance is one shared object, so these handlers fire for each
        // rewarded video shown through it. No load starts here; the first comes from LoadVideoAds,
        // ShowVideoAD or a close.
        videoAD = RewardBasedVideoAd.Instance;
        videoAD.OnAdCompleted += VideoAD_OnAdCompleted;
        videoAD.OnAdClosed += VideoAD_OnAdClosed;
      
        // Invoked by name, so renaming loadAdMobInterstital silently stops it. Until it runs,
        // interstitialAD does not exist and showInterstitial starts the load instead.
        Invoke("loadAdMobInterstital", 5);

        // AppLovin events are routed by this GameObject's name to onAppLovinEventReceived.
        AppLovin.SetUnityAdListener(gameObject.name);
        AppLovin.LoadRewardedInterstitial();
        AppLovin.PreloadInterstitial();
        

    }
    void InterstitialAD_OnAdClosed(object sender, System.EventArgs e)
    {
        
            // Reloads at once so the next showInterstitial finds a fresh ad, and resets the
            // gameplay interstitial counter when a gameplay scene is active.
            loadAdMobInterstital();
            
        if (GamePlayManager.instance != null)
        {
            GamePlayManager.instance.interstitialAdCounter = 0;
        }
        
     
    }
    void VideoAD_OnAdClosed(object sender, System.EventArgs e)
    {

      
        // Requests the next rewarded video as soon as the shown one closes.
        LoadVideoAD();

    }
    void VideoAD_OnAdCompleted(object sender, System.EventArgs e)
    {


        // Same reward rules as AdInitialization's OnRewardGranted handler and
        // onAppLovinEventReceived: each flag is cleared before its reward is applied, so one
        // completion pays once. Keep the three copies in step.
        if (GamePlayManager.instance != null)
        {
            if (GamePlayManager.giveReward == true)
            {
                GamePlayManager.giveReward = false;

                GamePlayManager.instance.continueWithReward();

            }
        }

        if (MainMenuManager.instance != null)
        {
            if (MainMenuManager.hasVideoAdPlayed == true)
            {
                MainMenuManager.hasVideoAdPlayed = false;
                MainMenuManager.instance.tempVideoTime = 3600;
                DataPersistanceGems.instance.LoadData();
                DataPersistanceGems.instance.SaveData(DataPersistanceGems.instance.GemsTotal + 140);
                PlayerPrefs.SetString("Video", System.DateTime.Now.AddSeconds(3600).ToString());
                MainMenuManager.instance.videoAdBtn3.GetComponent<UnityEngine.UI.Button>().interactable = false;

                MainMenuManager.instance.videoAdBtn4.GetComponent<UnityEngine.UI.Button>().interactable = false;
            }

            if (MainMenuManager.hasVideo2AdPlayed == true)
            {
                MainMenuManager.hasVideo2AdPlayed = false;
                MainMenuManager.instance.tempVideoTime2 = 3900;
                DataPersistanceGems.instance.LoadData();
                DataPersistanceGems.instance.SaveData(DataPersistanceGems.instance.GemsTotal + 200);
                PlayerPrefs.SetString("Video2", System.DateTime.Now.AddSeconds(3900).ToString());
                MainMenuManager.instance.videoAdBtn2.GetComponent<UnityEngine.UI.Button>().interactable = false;
            }
        }

    }
    // Update is called once per frame
    void Update()
    {
      
      
       

        if (!BannerADLoaded)
        {
        }



    }
    public void LoadVideoAD()
    {

        AdRequest request = new AdRequest.Builder()
            .Build();

        // AdInitialization.instance must exist here, since the rewarded unit ID is read from it on
        // each load.
        videoAD.LoadAd(request, AdInitialization.instance.ADMobRewardedVideoID);


    }
    public void ShowVideoAD()
    {

        // When nothing is loaded this call only starts a load and shows nothing; the player must
        // trigger it again after loading finishes.
        if (videoAD.IsLoaded())
        {


            videoAD.Show();

        }
        else
        {


            LoadVideoAD();

        }


    }
    
   

    private void BannerView_OnAdLoaded(object sender, System.EventArgs e)
    {

        
    }
   
    public void showAdMobBannerAtTop()
    {
         // Each call destroys the previous BannerView and builds a new one in the field, so
         // hideAdMobBanner hides the only one there is.
        if (bannerView != null)
        {
            bannerView.Destroy();
        }
         bannerView = new BannerView(AdInitialization.instance.AdMobBannerID, AdSize.Banner, AdPosition.Top);


        AdRequest request = new AdRequest.Builder().Build();


        bannerView.LoadAd(request);



        bannerView.OnAdLoaded += BannerView_OnAdLoaded;
       bannerView.Show();



    }
    public void showAdMobBannerRectangle()
    {

        AdRequest request = new AdRequest.Builder().Build();

        if (bannerViewRectangle != null)
        {
            bannerViewRectangle.Destroy();
        }
        // Destroying first keeps a single rectangle banner in the field. Show is called right
        // after LoadAd, without waiting for the result.
        bannerViewRectangle = new BannerView(AdInitialization.instance.AdMobBannerID, AdSize.customBanner, AdPosition.Center);
        bannerViewRectangle.LoadAd(request);
       
        bannerViewRectangle.Show();
       
        // BannerADRectangleLoaded holds the last outcome: true after a load, false after a
        // failure, and unchanged while a new load is pending.
        bannerViewRectangle.OnAdLoaded += BannerViewRectangle_OnAdLoaded;
        bannerViewRectangle.OnAdFailedToLoad += BannerViewRectangle_OnAdFailedToLoad;


    }
    void BannerViewRectangle_OnAdLoaded(object sender, System.EventArgs e)
    {
        BannerADRectangleLoaded = true;


    }
    void BannerViewRectangle_OnAdFailedToLoad(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs e)
    {
        BannerADRectangleLoaded = false;


    }
    public void showAdMobBannerAtBottomRight()
    {

        AdRequest request = new AdRequest.Builder().Build();

        if (bannerViewBottomRight != null)
        {
            bannerViewBottomRight.Destroy();
        }
        // Same replace-then-load pattern as the rectangle banner, placed bottom right with the
        // customBanner2 size; its load handlers do nothing.
        bannerViewBottomRight = new BannerView(AdInitialization.instance.AdMobBannerID, AdSize.customBanner2, AdPosition.BottomRight);

        bannerViewBottomRight.LoadAd(request);

        bannerViewBottomRight.OnAdLoaded += BannerViewBottomRight_OnAdLoaded;
        bannerViewBottomRight.OnAdFailedToLoad += BannerViewBottomRight_OnAdFailedToLoad;
        bannerViewBottomRight.Show();

    }
    void BannerViewBottomRight_OnAdLoaded(object sender, System.EventArgs e)
    {
        
       

    }
    void BannerViewBottomRight_OnAdFailedToLoad(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs e)
    {

    }
    /// <summary>
    /// Each call destroys the previous InterstitialAd and creates a new one. The handlers are
    /// attached to the new instance.
    /// </summary>
    public void loadAdMobInterstital()
    {

        AdRequest request = new AdRequest.Builder().Build();
        if (interstitialAD != null)
        {
            interstitialAD.Destroy();
        }
        interstitialAD = new InterstitialAd(AdInitialization.instance.ADMobInterstitialID);
        interstitialAD.LoadAd(request);
        interstitialAD.OnAdClosed += InterstitialAD_OnAdClosed;

        interstitialAD.OnAdFailedToLoad += InterstitialAD_OnAdFailedToLoad;


    }
    /// <summary>
    /// Retries at once through loadAdMobInterstital, which destroys the failed InterstitialAd and
    /// builds a new one with the same handlers.
    /// </summary>
    void InterstitialAD_OnAdFailedToLoad(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs e)
    {

        loadAdMobInterstital();

    }
    public void showInterstitial()
    {
        

      
            // The null check covers the first five seconds after Start, before the Invoke has
            // created interstitialAD; in that case, or when the ad is still loading, a load is
            // started and nothing shows.
            if (interstitialAD != null && interstitialAD.IsLoaded())
            {
                interstitialAD.Show();
            }
            else
            {

                loadAdMobInterstital();
            }
        


    }
   
    public void hideAdMobInterstital()
    {
        // Destroys the interstitial rather than hiding it; the field keeps the destroyed object
        // until loadAdMobInterstital replaces it.
        interstitialAD.Destroy();
    }
    public void hideAdMobBanner()
    {


        // Hides without destroying, so Buttons with ShowBanner can show the same banner again;
        // showAdMobBannerAtTop instead destroys it and builds a new one.
        bannerView.Hide();

    }
    public void hideAdMobBannerBottomRight()
    {


        bannerViewBottomRight.Hide();

    }
    public void hideAdMobBannerRectangle()
    {


        bannerViewRectangle.Hide();

    }


    public void ShowUnityVideoAd()
    {
        // Plays the Unity Ads placement video only if it is ready; otherwise nothing happens, no
        // load is started and no result is reported.
        if (Advertisement.IsReady("video"))
        {
          



            Advertisement.Show("video");
           


        }
    }
    public void ShowUnityRewardedVideoAd()
    {

       

        ShowOptions options = new ShowOptions();
        // HandleShowResult only logs the outcome, so this path grants no reward.
        options.resultCallback = HandleShowResult;

        if (Advertisement.IsReady("rewardedVideo"))
        {
           

            Advertisement.Show("rewardedVideo", options);



        }

    }
    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            Debug.Log("Video completed - Offer a reward to the player");
           
            

        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");

        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("Video failed to show");
        }
    }
    public void ShowAppLovinBannerAtTop()
    {
       
        AppLovin.ShowAd(-10000, -40000);

    }
    public void ShowAppLovinBannerAtBottom()
    {

        AppLovin.ShowAd(-10000, -50000);

    }
    public void ShowAppLovinRewardedVideo()
    {
        // When not ready this only starts a load and the ad shows on a later call;
        // ShowAppLovinInterstitial works the same way with a preload.
        if (AppLovin.IsIncentInterstitialReady())
        {

            AppLovin.ShowRewardedInterstitial();
        }
        else
        {
            AppLovin.LoadRewardedInterstitial();
        }
    }
    public void ShowAppLovinInterstitial()
    {


        if (AppLovin.HasPreloadedInterstitial())
        {
            AppLovin.ShowInterstitial();
        }
        else
        {
            AppLovin.PreloadInterstitial();
        }


    }
    private void onAppLovinEventReceived(string ev)
    {
        // Branches are tried in order and matched by substring, except LOADINTERFAILED, which must
        // match exactly; the first match wins. A reward approval runs the same reward code as
        // VideoAD_OnAdCompleted.
        if (ev.Contains("REWARDAPPROVEDINFO"))
        {
            if (GamePlayManager.instance != null)
            {
                if (GamePlayManager.giveReward == true)
                {
                    GamePlayManager.giveReward = false;

                    GamePlayManager.instance.continueWithReward();

                }
            }


            if (MainMenuManager.instance != null)
            {
                if (MainMenuManager.hasVideoAdPlayed == true)
                {
                    MainMenuManager.hasVideoAdPlayed = false;
                    MainMenuManager.instance.tempVideoTime = 3600;
                    DataPersistanceGems.instance.LoadData();
                    DataPersistanceGems.instance.SaveData(DataPersistanceGems.instance.GemsTotal + 140);
                    PlayerPrefs.SetString("Video", System.DateTime.Now.AddSeconds(3600).ToString());
                    MainMenuManager.instance.videoAdBtn3.GetComponent<UnityEngine.UI.Button>().interactable = false;

                    MainMenuManager.instance.videoAdBtn4.GetComponent<UnityEngine.UI.Button>().interactable = false;
                }

                if (MainMenuManager.hasVideo2AdPlayed == true)
                {
                    MainMenuManager.hasVideo2AdPlayed = false;
                    MainMenuManager.instance.tempVideoTime2 = 3900;
                    DataPersistanceGems.instance.LoadData();
                    DataPersistanceGems.instance.SaveData(DataPersistanceGems.instance.GemsTotal + 200);
                    PlayerPrefs.SetString("Video2", System.DateTime.Now.AddSeconds(3900).ToString());
                    MainMenuManager.instance.videoAdBtn2.GetComponent<UnityEngine.UI.Button>().interactable = false;
                }
            }
        }

        else if (ev.Contains("LOADEDREWARDED"))
        {

        }
        else if (ev.Contains("LOADREWARDEDFAILED"))
        {

        }
        else if (ev.Contains("HIDDENREWARDED"))
        {
            // After a rewarded ad, and below after an interstitial, is hidden, the next one is
            // loaded so the check methods can report it ready.
            AppLovin.LoadRewardedInterstitial();

        }
        else if (ev.Contains("DISPLAYEDINTER"))
        {

        }
        else if (ev.Contains("HIDDENINTER"))
        {
            AppLovin.PreloadInterstitial();


        }
        else if (ev.Contains("LOADEDINTER"))
        {


        }
        else if (ev.Equals("LOADINTERFAILED"))
        {

        }

    }
    public void ShowAdColonyRewarded()
    {
        AdInitialization.instance.PlayAd();
    }
    public void ShowAdColonyVideo()
    {
        AdInitialization.instance.PlayAd2();
    }
    public void ApplovinBannerHide()
    {
        AppLovin.HideAd();
    }
    public bool checkLoadedVideoAd()
    {
        // Priority is AdColony ZoneID1, then AdMob rewarded video, then AppLovin rewarded;
        // showLoadedVideoAd follows the same order, so the two must change together.
        if(AdInitialization.instance._ad != null)
        {
            return true;
        }
        if (videoAD.IsLoaded())
        {
            return true;
        }
       
        if (AppLovin.IsIncentInterstitialReady())
        {
            return true;
        }
        return false;
    }
    public void showLoadedVideoAd()
    {
        if(AdInitialization.instance._ad != null)
        {
            
                ShowAdColonyRewarded();
            
        }
        else if (videoAD.IsLoaded())
        {
           
                ShowVideoAD();
           
        }
        
        else
        {
            // Reached when neither AdColony nor AdMob has an ad; if AppLovin is not ready either,
            // this only starts an AppLovin load.
            ShowAppLovinRewardedVideo();
        }
    }
    public bool checkLoadedVideoAd2()
    {
        // Second slot: AdColony ZoneID2 first, then an AppLovin preloaded interstitial, matching
        // the order in showLoadedVideoAd2.
        if (AdInitialization.instance._ad2 != null )
        {
            return true;
        }
      
        if (AppLovin.HasPreloadedInterstitial())
        {
            
            return true;
        }
        return false;
    }
    public void showLoadedVideoAd2()
    {
        if (AdInitialization.instance._ad2 != null )
        {
            
                ShowAdColonyVideo();
           
        }
       
        else
        {
            ShowAppLovinInterstitial();
        }
    }
    public void LoadVideoAds()
    {

        // Starts a load only when none is loaded, so repeated calls do not issue new requests over
        // a ready ad.
        if (!videoAD.IsLoaded())
        {
            LoadVideoAD();
        }
       

    }
    public void Buttons(string name)
    {


        // Each name is compared exactly and case-sensitively. The checks are separate ifs, but
        // since the names differ, one call runs at most one branch. ShowBanner and
        // ShowBannerBottom reuse the existing BannerView objects rather than building new ones.
        if (name == "ShowBanner")
        {
            bannerView.Show();

        }
        if (name == "ShowBannerBottom")
        {
            bannerViewBottomRight.Show();

        }
        if (name == "ShowInterstitial")
        {
            showInterstitial();
        }
        // Unlike showInterstitial, this shows without checking IsLoaded, and starts no load.
        if (name == "ShowInterstitialLoaded")
        {
            if (interstitialAD != null)
            {
                interstitialAD.Show();
            }
        }
        if (name == "HideBanner")
        {
            hideAdMobBanner();
        }
        if (name == "HideInterstitial")
        {
            hideAdMobInterstital();
        }
        if (name == "ShowVideo")
        {

           


            ShowVideoAD();

        }
        if (name == "ShowUnityVideo")
        {

           

            ShowUnityVideoAd();

        }

        if (name == "ShowUnityRewardedVideo")
        {

            ShowUnityRewardedVideoAd();

        }
        if (name == "AppLovinBannerAtTop")
        {

            ShowAppLovinBannerAtTop();

        }
        if (name == "AppLovinBannerAtBottom")
        {


            ShowAppLovinBannerAtBottom();

        }
        if (name == "HideAppLovinBanner")
        {


            ApplovinBannerHide();

        }
        if (name == "ShowAppLovinRewardedVideo")
        {

            ShowAppLovinRewardedVideo();

        }
        if (name == "ShowAppLovinInterstitial")
        {

            ShowAppLovinInterstitial();

        }
        if(name == "ShowAdColonyRewarded")
        {
            ShowAdColonyRewarded();
        }
        if(name == "ShowAdColonyVideo")
        {
            ShowAdColonyVideo();
        }

    }
}
