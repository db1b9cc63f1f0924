/*
 * Keeps one AdColony setup alive across scene loads and holds the ad IDs the rest of the ad code
 * reads. Awake also initializes Google Mobile Ads and the AppLovin SDK, requests one interstitial
 * for each of ZoneID1 and ZoneID2 and hooks the AdColony events. Those handlers store each loaded
 * ad in _ad or _ad2 by zone and clear it on expiry, failure or close, requesting a replacement
 * after expiry or close. AdManager reads _ad and _ad2 to test readiness and calls PlayAd or
 * PlayAd2 to show them.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdInitialization : MonoBehaviour
{
    public static AdInitialization instance;
    public string ZoneID1;
    public string ZoneID2;
    public string AppID;
    public string HeyZapPublisherID;
    public string AdMobAppID;
    public string AdMobBannerID;
    public string ADMobInterstitialID;
    public string ADMobRewardedVideoID;
    public string UnityID;

    /// <summary>
    /// Loaded ad for ZoneID1, or null while none is ready; _ad2 does the same for ZoneID2.
    /// </summary>
    public AdColony.InterstitialAd _ad;
    public AdColony.InterstitialAd _ad2;

    private static System.Action<string, bool, string, int> m;



    // Start is called before the first frame update
    void Start()
    {
      
    }

    /// <summary>
    /// instance is set first because AdManager and the reward handlers reach this object through
    /// it. AdMobAppID must be filled in the Inspector, since it is read here. When the scene loads
    /// again, the copy it brings is destroyed and the kept instance stays.
    /// </summary>
    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        MobileAds.Initialize(AdMobAppID);
        DontDestroyOnLoad(this.gameObject);
        ConfigureAds();
        RequestAd();

        RequestSkippableAd();
        ConfigureAdsVideo();
        RegisterForAdsCallbacks();

        AppLovin.InitializeSdk();



    }
    public void ConfigureAds()
    {

        AdColony.AppOptions options = new AdColony.AppOptions
        {

            UserId = "foo",
            AdOrientation = AdColony.AdOrientationType.AdColonyOrientationAll,
        };

        // Registers both zones under AppID; ConfigureAdsVideo repeats the call with ZoneID2 alone,
        // after Awake has already made both requests.
        AdColony.Ads.Configure(AppID, options, new string[] { ZoneID1, ZoneID2 });
        
    }
    public void ConfigureAdsVideo()
    {

        AdColony.AppOptions options = new AdColony.AppOptions
        {

            UserId = "foo",
            AdOrientation = AdColony.AdOrientationType.AdColonyOrientationAll,
        };

        AdColony.Ads.Configure(AppID, options, new string[] {ZoneID2});

    }
    void RegisterForAdsCallbacks()
    {

        AdColony.Ads.OnRequestInterstitial += (AdColony.InterstitialAd ad) =>
        {

            if (ad.ZoneId == ZoneID1)
            {
                _ad = ad;
              
            }
            else if (ad.ZoneId == ZoneID2)
            {

                _ad2 = ad;
                
            }



        };
        // Clears the stale ad and requests a fresh one for the same zone, so the field does not
        // keep an expired ad.
        AdColony.Ads.OnExpiring += (AdColony.InterstitialAd ad) =>
        {

            if (ad.ZoneId == ZoneID1)
            {
                _ad = null;
                RequestAd();

            }
            else if (ad.ZoneId == ZoneID2)
            {
                _ad2 = null;
                RequestSkippableAd();

            }
        };
        // Only clears the field; the next request for that zone comes from PlayAd, PlayAd2, an
        // expiry or a close.
        AdColony.Ads.OnRequestInterstitialFailedWithZone += (string zoneId) =>
        {

            if (zoneId == ZoneID1)
            {
                _ad = null;
                

            }

            else if (zoneId == ZoneID2)
            {
                _ad2 = null;
                
            }

        };
        // After a close the field is cleared and the zone's next ad is requested at once, so a
        // later PlayAd or PlayAd2 can find it ready.
        AdColony.Ads.OnClosed += (AdColony.InterstitialAd ad) =>
        {
            
            if (ad.ZoneId == ZoneID1)
            {
                _ad = null;
                RequestAd();
            }
            else if (ad.ZoneId == ZoneID2)
            {
                _ad2 = null;
                RequestSkippableAd();
            }
        };


        // The success and amount arguments are not read. AdManager grants the same rewards from
        // AdMob and AppLovin callbacks, so changes here must be copied there.
        AdColony.Ads.OnRewardGranted += (string zoneId, bool success, string name, int amount) =>
        {


            if (GamePlayManager.instance != null)
            {
                // Clearing the static flag before continueWithReward means one ad grants one
                // continue, even if another reward event follows.
                if (GamePlayManager.giveReward == true)
                {
                    GamePlayManager.giveReward = false;

                    GamePlayManager.instance.continueWithReward();

                }
            }
            

            if(MainMenuManager.instance != null)
            {
                // Example: LoadData refreshes GemsTotal, say 500, and SaveData stores 640. The
                // cooldown end, now plus 3600 seconds, is saved as a DateTime string under Video,
                // and buttons 3 and 4 are disabled. If both flags are set, both branches run.
                if(MainMenuManager.hasVideoAdPlayed == true)
                {
                    MainMenuManager.hasVideoAdPlayed = false;
                    MainMenuManager.instance.tempVideoTime = 3600;
                    DataPersistanceGems.instance.LoadData();
                    DataPersistanceGems.instance.SaveData(DataPersistanceGems.instance.GemsTotal + 140);
                    PlayerPrefs.SetString("Video", System.DateTime.Now.AddSeconds(3600).ToString());
                    MainMenuManager.instance.videoAdBtn3.GetComponent<UnityEngine.UI.Button>().interactable = false;

                    MainMenuManager.instance.videoAdBtn4.GetComponent<UnityEngine.UI.Button>().interactable = false;
                }
                // Same pattern with 200 gems, a 3900 second cooldown saved under Video2 and only
                // button 2 disabled.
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
            
        };


    }
    public void RequestAd()
    {
        AdColony.AdOptions options = new AdColony.AdOptions
        {

            ShowPrePopup = true,
            ShowPostPopup = true,

        };


        AdColony.Ads.RequestInterstitialAd(ZoneID1, options);

    }
    public void RequestSkippableAd()
    {
        AdColony.AdOptions options = new AdColony.AdOptions
        {

            ShowPrePopup = true,
            ShowPostPopup = true,

        };


        AdColony.Ads.RequestInterstitialAd(ZoneID2, options);

    }
    /// <summary>
    /// With no ad stored this only requests one, so this call shows nothing; a later call shows the
    /// ad once OnRequestInterstitial fills _ad2.
    /// </summary>
    public void PlayAd2()
    {

       
            if (_ad2 != null)
            {
                AdColony.Ads.ShowAd(_ad2);
            }
            else
            {
                RequestSkippableAd();
            }
        
    }
    public void PlayAd()
    {
        
            if (_ad != null)
            {
                AdColony.Ads.ShowAd(_ad);
            }
            else
            {
                RequestAd();
            }
        
    }

    // Update is called once per frame
    void Update()
    {
       
    }
}
