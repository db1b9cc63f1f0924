// The host's part: builds each scene's objects in code as the scene files would hold them, with
// the fields set before Awake as the Inspector sets them, and each button wired to what the scene
// file would call.
using System;
using System.Collections.Generic;
using System.Linq;
using AndroidAudioBypass;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each public method builds one scene's object tree; all three start by clearing panels, the list
/// Host snapshots to report which panels were shown or hidden, so only objects made through Panel,
/// plus a few buttons added by hand, appear in that report.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Filled in build order by Panel and by the explicit Adds of the Continue buttons; cleared at
    /// the start of each scene builder, so it never holds a previous scene's objects.
    /// </summary>
    public static List<GameObject> panels = new List<GameObject>();

    /// <summary>
    /// Index w names the third collectible of world w+1 in Level; both the item objects and the
    /// goal names are built from it, so world 3 gives Cherry and the goal expects Cherry(Clone).
    /// </summary>
    public static readonly string[] ItemNames = { "Apple", "Pear", "Cherry", "Grape", "Melon" };

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        // Parenting keeps local values, so a localPosition set afterwards is relative to the
        // parent; a child built active is still inactive in the hierarchy while any ancestor is
        // inactive, as under the Prefabs holders.
        if (parent != null) g.transform.SetParent(parent.transform, false);
        g.SetActive(active);
        return g;
    }

    static GameObject Panel(string name, GameObject parent, bool active = false)
    {
        // Panels default to hidden; only TapPanel is built visible.
        GameObject g = Obj(name, parent, active);
        panels.Add(g);
        return g;
    }

    static GameObject Btn(string name, GameObject parent, Action onClick, bool active = true)
    {
        GameObject g = Obj(name, parent, active);
        // interactable is left at its default; the level buttons are switched off after this call.
        g.AddComponent<Button>().onClick.AddListener(onClick);
        return g;
    }

    static Text Txt(string name, GameObject parent)
    {
        return Obj(name, parent).AddComponent<Text>();
    }

    static DOTweenAnimation Tween(GameObject g, string id, Action onComplete = null)
    {
        DOTweenAnimation t = g.AddComponent<DOTweenAnimation>();
        // An object can carry several of these, told apart by id; an onComplete listener runs when
        // that tween completes.
        t.id = id;
        if (onComplete != null) t.onComplete.AddListener(onComplete);
        return t;
    }

    /// <summary>A card that opens with tween "1" and whose closing tween "2" hides the panel.</summary>
    static GameObject Card(string name, GameObject panel)
    {
        GameObject card = Obj(name, panel);
        Tween(card, "1");
        // The closing tween hides the whole panel rather than the card, so Host sees the panel
        // change only once tween 2 completes.
        Tween(card, "2", () => panel.SetActive(false));
        return card;
    }

    static Slider Slide(string name, GameObject parent, float value, Action<float> onChange)
    {
        Slider s = Obj(name, parent).AddComponent<Slider>();
        // The starting value is set before the listener is added, so building the slider never
        // calls onChange; only later changes are forwarded.
        s.value = value;
        s.onValueChanged.AddListener(v => onChange(v));
        return s;
    }

    /// <summary>Bird prefab: faces 4 to 7 (4 with a child 0), shield 8, the shield bar 9 and last.</summary>
    static GameObject Bird(string name, GameObject parent)
    {
        GameObject bird = Obj(name, parent);
        bird.AddComponent<Animator>();
        // The four parts fill child indexes 0 to 3 so the later children land at the indexes the
        // summary states; inserting or reordering a child here shifts all of them.
        foreach (string part in new[] { "Body", "Wing", "Tail", "Eye" }) Obj(part, bird);
        // FaceNormal is the only face built visible; the other faces, Shield and ShieldBar start
        // hidden.
        Obj("Drop", Obj("FaceNormal", bird));
        Obj("FaceHappy", bird, false);
        Obj("FaceHurt", bird, false);
        Obj("FaceSad", bird, false);
        Obj("Shield", bird, false);
        Obj("ShieldBar", bird, false).AddComponent<Image>();
        return bird;
    }

    static void Services(GameObject root)
    {
        // Menu and Level each build their own copy; since CheckInternetConnection takes its static
        // instance in Awake, the copy in the newly loaded scene becomes the instance.
        Obj("Internet", root).AddComponent<CheckInternetConnection>();
        Obj("Audio", root).AddComponent<BypassAudioSource>();
        GameObject data = Obj("Data", root);
        // The three persistence components share one object.
        data.AddComponent<DataPersistance>();
        data.AddComponent<DataPersistanceGems>();
        data.AddComponent<DataPersistanceAds>();
    }

    public static void Loading()
    {
        panels.Clear();
        LoadScene loader = Obj("Loader").AddComponent<LoadScene>();
        loader.LoadingPanel = Panel("LoadingPanel", null);
    }

    public static void Menu()
    {
        panels.Clear();
        GameObject services = Obj("Services");
        Services(services);
        GameObject adInit = Obj("AdInit");
        AdInitialization ads = adInit.AddComponent<AdInitialization>();
        ads.enabled = false;
        ads.ZoneID1 = "zone-rewarded";
        ads.ZoneID2 = "zone-video";
        ads.AppID = "app-adcolony";
        ads.AdMobAppID = "app-admob";
        ads.AdMobBannerID = "admob-banner";
        ads.ADMobInterstitialID = "admob-interstitial";
        ads.ADMobRewardedVideoID = "admob-rewarded";
        Obj("AdManager").AddComponent<AdManager>();

        GameObject managerObject = Obj("MainMenuManager");
        MainMenuManager m = managerObject.AddComponent<MainMenuManager>();
        m.BackgroundMusicAS = Obj("Music", managerObject).AddComponent<AudioSource>();
        m.MenuSoundsAS = Obj("MenuSounds", managerObject).AddComponent<AudioSource>();
        // The holder is built inactive, so the three birds and everything under them stay inactive
        // in the hierarchy while they remain under it.
        GameObject prefabs = Obj("Prefabs", null, false);
        m.bird1 = Bird("Bird1", prefabs);
        m.bird2 = Bird("Bird2", prefabs);
        m.bird3 = Bird("Bird3", prefabs);

        GameObject canvas = Obj("Canvas");
        canvas.AddComponent<Canvas>();
        // TapPanel is the one panel built visible, so the menu opens on the tap screen.
        m.TapPanel = Panel("TapPanel", canvas, true);
        Btn("Tap", m.TapPanel, () => m.Buttons("Tap"));

        m.MainMenuPanel = Panel("MainMenuPanel", canvas);
        foreach (string b in new[] { "Shop", "BirdSelection", "Settings", "AddFreeGems", "Guide", "MainMenuBack", "Exit" })
        {
            // The foreach variable is new for each iteration, so every button passes its own name
            // to Buttons.
            Btn(b, m.MainMenuPanel, () => m.Buttons(b));
        }
        m.noAds = Obj("noAds", m.MainMenuPanel);
        m.TotalGems = Txt("Gems", m.MainMenuPanel);
        m.CollectFreeDiamondsBox = Obj("FreeGemBox", m.MainMenuPanel);
        Tween(m.CollectFreeDiamondsBox, "1");
        // The three gems start hidden inside the free gem box, each with its own open tween.
        for (int i = 0; i < 3; i++) Tween(Obj("Gem" + (i + 1), m.CollectFreeDiamondsBox, false), "1");
        Obj("Lid", m.CollectFreeDiamondsBox);
        m.CollectFreeDiamondsBtn = Btn("CollectDiamonds", m.MainMenuPanel, () => m.Buttons("CollectDiamonds"));
        m.NextCollectDiamondBox = Obj("NextGemBox", m.MainMenuPanel, false);
        m.NextCollectDiamond = Obj("NextGems", m.MainMenuPanel, false);
        // The countdown text sits under NextGems, so it is visible only while that hidden object
        // is shown.
        m.timeText = Txt("Countdown", m.NextCollectDiamond);

        GameObject pager = Obj("Worlds", m.MainMenuPanel);
        CreateProfile profile = pager.AddComponent<CreateProfile>();
        profile.wide = 500;
        profile.spaceBetweenProfileImages = 50;
        m.Environments = new GameObject[5];
        Text[] worldStars = new Text[5];
        for (int w = 0; w < 5; w++)
        {
            // world copies the counter because a for loop has one shared variable; capturing w
            // directly would give every button 5 once the loop ends.
            int world = w;
            m.Environments[w] = Btn("World" + (w + 1), pager, () => m.EnvironmentSelection(world));
            Obj("Picture", m.Environments[w]);
            Obj("Lock", m.Environments[w]);
            // Each world button holds Picture, Lock and its star text as children 0, 1 and 2.
            worldStars[w] = Txt("World" + (w + 1) + "Stars", m.Environments[w]);
        }
        profile.profiles = m.Environments;
        m.E1Stars = worldStars[0]; m.E2Stars = worldStars[1]; m.E3Stars = worldStars[2]; m.E4Stars = worldStars[3]; m.E5Stars = worldStars[4];

        m.LevelsPanel = Panel("LevelsPanel", canvas);
        m.Levels = new GameObject[40];
        for (int w = 0; w < 5; w++)
        {
            GameObject page = Panel("LevelPage" + (w + 1), m.LevelsPanel);
            Tween(page, "1");
            // A page's closing tween hides both the page and the whole LevelsPanel.
            Tween(page, "2", () => { page.SetActive(false); m.LevelsPanel.SetActive(false); });
            // Page w (0 to 4) gets levels w*8+1 to w*8+8, stored at Levels indexes w*8 to w*8+7;
            // for w = 2 that is Level17 to Level24 at indexes 16 to 23.
            for (int l = w * 8; l < w * 8 + 8; l++)
            {
                // level copies l+1 for the same capture reason as world; every level button starts
                // non-interactable with three hidden stars.
                int level = l + 1;
                m.Levels[l] = Btn("Level" + level, page, () => m.LevelSelectionMethod(level));
                m.Levels[l].GetComponent<Button>().interactable = false;
                for (int s = 1; s <= 3; s++) Obj("Star" + s, m.Levels[l], false);
            }
            // All five pages have a button named CloseLevelSelection, so five objects share that
            // name.
            Btn("CloseLevelSelection", page, () => m.Buttons("CloseLevelSelection"));
        }

        m.BirdSelectionPanel = Panel("BirdSelectionPanel", canvas);
        GameObject birdCard = Card("BirdCard", m.BirdSelectionPanel);
        // The method groups bind m now; each stand's open tween calls the matching SetBirdNOrigPos
        // when it completes.
        Action[] origins = { m.SetBird1OrigPos, m.SetBird2OrigPos, m.SetBird3OrigPos };
        Transform[] stands = new Transform[3];
        Transform[] homes = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            homes[i] = Obj("BirdHome" + (i + 1), birdCard).transform;
            // All three homes get the same local offset of 100 above the card's origin.
            homes[i].localPosition = new Vector3(0, 100, 0);
            stands[i] = Obj("BirdStand" + (i + 1), birdCard).transform;
            Tween(stands[i].gameObject, "1", origins[i]);
        }
        m.bird1Pos = stands[0]; m.bird2Pos = stands[1]; m.bird3Pos = stands[2];
        m.bird1OrigPos = homes[0]; m.bird2OrigPos = homes[1]; m.bird3OrigPos = homes[2];
        Btn("NextBird", birdCard, () => m.Buttons("NextBird"));
        Btn("PreBird", birdCard, () => m.Buttons("PreBird"));
        m.SelectBirdBtn = Btn("SelectBtn", birdCard, () => m.Buttons("SelectBtn"));
        Btn("BirdClose", birdCard, () => m.Buttons("BirdClose"));
        // A hidden button rather than a panel, added to panels so Host reports when it appears or
        // disappears; ContinueShop below is handled the same way.
        panels.Add(Btn("ContinueBirdSelection", birdCard, () => m.Buttons("ContinueBirdSelection"), false));
        GameObject overlay = Panel("BuyOverlay", m.BirdSelectionPanel);
        Obj("Locked", overlay);
        GameObject buyBox = Obj("BuyBox", overlay);
        Tween(buyBox, "1");
        // Both buy buttons start hidden inside the BuyBox of the hidden BuyOverlay panel.
        m.BuyBirdBtn2 = Btn("BuyBird2", buyBox, () => m.Buttons("BuyBird2"), false);
        m.BuyBirdBtn3 = Btn("BuyBird3", buyBox, () => m.Buttons("BuyBird3"), false);

        m.ShopPanel = Panel("ShopPanel", canvas);
        Obj("ShopBackground", m.ShopPanel);
        GameObject shopCard = Card("ShopCard", m.ShopPanel);
        foreach (string b in new[] { "BuyShield", "BuyMagnet", "BuyExtraTime", "BuyBlockIce", "BuyBlockRed", "BuyBlockRegular", "CloseShop" })
        {
            Btn(b, shopCard, () => m.Buttons(b));
        }
        for (int i = 0; i < 6; i++)
        {
            int detail = i;
            Btn("ProductDetails" + (i + 1), shopCard, () => m.ProductDetails(detail));
        }
        panels.Add(Btn("ContinueShop", shopCard, () => m.Buttons("ContinueShop"), false));
        m.DetailsPanel = Panel("DetailsPanel", canvas);
        // Each of the six hidden detail pages gets its own button named CloseDetails, all sending
        // the same command.
        for (int i = 0; i < 6; i++) Btn("CloseDetails", Obj("Detail" + (i + 1), m.DetailsPanel, false), () => m.Buttons("CloseDetails"));

        m.SettingsPanel = Panel("SettingsPanel", canvas);
        GameObject settingsCard = Card("SettingsCard", m.SettingsPanel);
        // Both sliders start at 1 without calling their handlers, because Slide adds the listener
        // after setting the value.
        m.MusicSli = Slide("MusicSlider", settingsCard, 1, m.MusicSlider);
        m.SoundSli = Slide("SoundSlider", settingsCard, 1, m.SoundSlider);
        m.MusicOn = Obj("MusicOn", settingsCard);
        m.MusicOff = Obj("MusicOff", settingsCard, false);
        m.Sound = Obj("Sound", settingsCard);
        // Sound holds SoundOff (hidden) and SoundOn as children 0 and 1.
        Obj("SoundOff", m.Sound, false);
        Obj("SoundOn", m.Sound);
        Btn("SettingsClose", settingsCard, () => m.Buttons("SettingsClose"));

        m.ExitPanel = Panel("ExitPanel", canvas);
        GameObject exitCard = Card("ExitCard", m.ExitPanel);
        Btn("Yes", exitCard, () => m.Buttons("Yes"));
        Btn("No", exitCard, () => m.Buttons("No"));
        m.GuidePanel = Panel("GuidePanel", canvas);
        Btn("CloseGuide", m.GuidePanel, () => m.Buttons("CloseGuide"));

        m.AddFreeGemsPanel = Panel("AddFreeGemsPanel", canvas);
        GameObject gemsCard = Card("FreeGemsCard", m.AddFreeGemsPanel);
        // Button names and command strings differ here: videoAdBtn2 sends videoAd2, while
        // videoAdBtn3 and videoAdBtn4 both send videoAd.
        m.videoAdBtn2 = Btn("videoAdBtn2", gemsCard, () => m.Buttons("videoAd2"));
        m.videoAdBtn3 = Btn("videoAdBtn3", gemsCard, () => m.Buttons("videoAd"));
        m.videoAdBtn4 = Btn("videoAdBtn4", gemsCard, () => m.Buttons("videoAd"));
        Btn("Cancel", gemsCard, () => m.Buttons("Cancel"));
        m.NotAvailablePanel = Panel("NotAvailablePanel", canvas);
        // This button hides its panel directly instead of going through Buttons.
        Btn("NotAvailableOK", m.NotAvailablePanel, () => m.NotAvailablePanel.SetActive(false));
        m.NotEnoughGemsPanel = Panel("NotEnoughGemsPanel", canvas);
        Btn("OK", m.NotEnoughGemsPanel, () => m.Buttons("OK"));
        m.BoughtPanel = Panel("BoughtPanel", canvas);
        // One hidden Bought child per shop item, in the same order as the Buy buttons.
        foreach (string item in new[] { "Shield", "Magnet", "ExtraTime", "BlockIce", "BlockRed", "BlockRegular" }) Obj("Bought" + item, m.BoughtPanel, false);
        m.BirdBoughtPanel = Panel("BirdBoughtPanel", canvas);
        Obj("BirdBoughtTitle", m.BirdBoughtPanel);
        Obj("BoughtRedBird", m.BirdBoughtPanel, false);
        Obj("BoughtBlueBird", m.BirdBoughtPanel, false);
        m.MainLoading = Panel("MainLoading", canvas);
    }

    public static void Level()
    {
        panels.Clear();
        GameObject services = Obj("Services");
        Services(services);
        Obj("AdManager").AddComponent<AdManager>();

        GameObject managerObject = Obj("GamePlayManager");
        GamePlayManager g = managerObject.AddComponent<GamePlayManager>();
        g.MusicAS = Obj("Music", managerObject).AddComponent<AudioSource>();
        // Level n (1 to 40) gets 50 + 5*(n-1) gems: level 1 gives 50 and level 40 gives 245.
        g.LevelCompGems = Enumerable.Range(0, 40).Select(i => 50f + 5 * i).ToArray();
        g.TimeColor = new Color32(255, 80, 80, 255);
        g.ShieldColor = new Color32(80, 160, 255, 255);
        GameObject prefabs = Obj("Prefabs", null, false);
        g.Bird1 = Bird("Bird1", prefabs);
        g.Bird2 = Bird("Bird2", prefabs);
        g.Bird3 = Bird("Bird3", prefabs);

        GameObject canvasObject = Obj("Canvas");
        Canvas canvas = canvasObject.AddComponent<Canvas>();
        GameObject hud = Obj("Hud", canvasObject);
        Btn("Pause", hud, () => g.Buttons("Pause"));
        g.B1Icon = Obj("Bird1Icon", hud, false);
        g.B2Icon = Obj("Bird2Icon", hud, false);
        g.B3Icon = Obj("Bird3Icon", hud, false);
        GameObject[] powerUps = new GameObject[6];
        Text[] counts = new Text[6];
        string[] powers = { "Shield", "Magnet", "ExtraTime", "BlockIce", "BlockRed", "BlockRegular" };
        for (int i = 0; i < 6; i++)
        {
            // action is declared inside the loop, so each lambda keeps its own string, for example
            // ActiveMagnet for i = 1, which is also the button's name.
            string action = "Active" + powers[i];
            powerUps[i] = Btn(action, hud, () => g.AchivementsBtn(action));
            counts[i] = Txt(powers[i] + "Count", powerUps[i]);
        }
        // The indexes follow powers: 0 Shield, 1 Magnet, 2 ExtraTime, 3 BlockIce, 4 BlockRed, 5
        // BlockRegular.
        g.ShieldBtn = powerUps[0]; g.MagnetBtn = powerUps[1]; g.ExtraTimeBtn = powerUps[2];
        g.BlockIceBtn = powerUps[3]; g.BlockRedBtn = powerUps[4]; g.BlockRegularBtn = powerUps[5];
        g.ShieldsText = counts[0]; g.MagnetsText = counts[1]; g.ExtraTimesText = counts[2];
        g.BlockIcesText = counts[3]; g.BlockRedsText = counts[4]; g.BlockRegularsText = counts[5];

        g.Levels = Obj("Levels", canvasObject);
        for (int w = 0; w < 5; w++)
        {
            GameObject world = Obj("World" + (w + 1), g.Levels);
            for (int l = 0; l < 8; l++)
            {
                // The goal objects are numbered across worlds as w*8+l+1, so w = 1, l = 2 gives
                // Level11 under World2; all 40 start hidden.
                ItemCountLevels goals = Obj("Level" + (w * 8 + l + 1), world, false).AddComponent<ItemCountLevels>();
                // Names, counts and texts are parallel arrays: two of the first coin, one of the
                // second and one of the world's item, so world 2 needs one Pear(Clone);
                // currentItemsCount starts as three zeros.
                goals.totalItemsNames = new[] { "Coin(Clone)", "Coin 1(Clone)", ItemNames[w] + "(Clone)" };
                goals.totalItemsCount = new[] { 2, 1, 1 };
                goals.currentItemsCount = new int[3];
                goals.totalItemsTexts = new[] { Txt("CoinGoal", goals.gameObject), Txt("Coin1Goal", goals.gameObject), Txt("ItemGoal", goals.gameObject) };
            }
        }

        g.pausePanel = Panel("PausePanel", canvasObject);
        GameObject pauseAds = Obj("PauseAds", g.pausePanel, false);
        GameObject pauseBox = Obj("PauseBox", pauseAds);
        // PauseBox, inside PauseAds, opens with tween 1 and PausePlain with tween 2; both call
        // onResumeAnimComplete when their tween completes.
        Tween(pauseBox, "1", g.onResumeAnimComplete);
        GameObject pausePlain = Obj("PausePlain", g.pausePanel, false);
        Tween(pausePlain, "2", g.onResumeAnimComplete);
        foreach (GameObject layout in new[] { pauseBox, pausePlain })
        {
            // The two layouts reuse the names Resume, Retry, Home and Next, and each button gets
            // its own tween 1.
            foreach (string b in new[] { "Resume", "Retry", "Home", "Next" }) Tween(Btn(b, layout, () => g.Buttons(b)), "1");
        }
        g.MusicSli = Slide("MusicSlider", g.pausePanel, 1, g.MusicSlider);
        g.SoundSli = Slide("SoundSlider", g.pausePanel, 1, g.SoundSlider);

        g.completePanel = Panel("CompletePanel", canvasObject);
        for (int k = 0; k < 2; k++)
        {
            // k = 0 builds CompleteAds, the only layout with StarsBack; k = 1 builds
            // CompletePlain; both hold three hidden stars and Next, Retry and Home buttons.
            GameObject layout = Obj(k == 0 ? "CompleteAds" : "CompletePlain", g.completePanel, false);
            GameObject stars = Obj("Stars", layout);
            if (k == 0) Obj("StarsBack", stars);
            for (int s = 1; s <= 3; s++) Obj("Star" + s, stars, false);
            foreach (string b in new[] { "Next", "Retry", "Home" }) Btn(b, layout, () => g.Buttons(b));
        }

        g.failedPanel = Panel("FailedPanel", canvasObject);
        GameObject failedAds = Obj("FailedAds", g.failedPanel, false);
        Tween(failedAds, "1");
        Obj("FailedTitle", failedAds);
        Obj("FailedBanner", failedAds);
        GameObject failedPlain = Obj("FailedPlain", g.failedPanel, false);
        foreach (GameObject layout in new[] { failedAds, failedPlain })
        {
            foreach (string b in new[] { "Retry", "Home" }) Tween(Btn(b, layout, () => g.Buttons(b)), "1");
        }
        GameObject[] offers = new GameObject[2];
        for (int k = 0; k < 2; k++)
        {
            // offer is declared per iteration, so each closing tween hides its own panel before
            // calling onContinueFinish; k = 0 gives VideoOffer and k = 1 gives GemsOffer.
            GameObject offer = offers[k] = Panel(k == 0 ? "VideoOffer" : "GemsOffer", g.failedPanel);
            Tween(offer, "1");
            Tween(offer, "2", () => { offer.SetActive(false); g.onContinueFinish(); });
        }
        // VideoOffer gets the video timer and gem text, GemsOffer the gems timer and total.
        g.ContinuePanelTimer = Txt("VideoTimer", offers[0]);
        g.failedAdsGemsText = Txt("VideoGems", offers[0]);
        Btn("ContinueWithVideoAd", offers[0], () => g.Buttons("ContinueWithVideoAd"));
        Btn("CloseAd", offers[0], () => g.Buttons("CloseAd"));
        g.ContinuePanelTimer2 = Txt("GemsTimer", offers[1]);
        g.fialedGemsText = Txt("GemsTotal", offers[1]);
        Btn("ContinueWithDiamonds", offers[1], () => g.Buttons("ContinueWithDiamonds"));
        Btn("Close", offers[1], () => g.Buttons("Close"));

        g.timeOverPanel = Panel("TimeOverPanel", canvasObject);
        foreach (string layoutName in new[] { "TimeOverAds", "TimeOverPlain" })
        {
            GameObject layout = Obj(layoutName, g.timeOverPanel, false);
            foreach (string b in new[] { "Retry", "Home" }) Btn(b, layout, () => g.Buttons(b));
        }
        g.GuidePanel = Panel("GuidePanel", canvasObject);
        Btn("CloseGuide", g.GuidePanel, () => g.Buttons("CloseGuide"));
        g.RateUsPanel = Panel("RateUsPanel", canvasObject);
        GameObject rateCard = Obj("RateCard", g.RateUsPanel, false);
        // RateCard has only a closing tween; when it completes it hides RateUsPanel and then calls
        // AnimFixer.
        Tween(rateCard, "2", () => { g.RateUsPanel.SetActive(false); g.AnimFixer(); });
        foreach (string b in new[] { "OkSure", "NotYet", "Never" }) Btn(b, rateCard, () => g.Buttons(b));
        g.MainLoading = Panel("MainLoading", canvasObject);

        GameObject playerObject = Obj("Player", canvasObject);
        playerObject.transform.position = new Vector3(540, 600, 0);
        PlayerMovement p = playerObject.AddComponent<PlayerMovement>();
        // The circle collider is built disabled while the polygon collider stays enabled.
        playerObject.AddComponent<CircleCollider2D>().enabled = false;
        playerObject.AddComponent<PolygonCollider2D>();
        Obj("Shadow", playerObject);
        p.Player = playerObject;
        p.canvas = canvas;
        p.powerText = Txt("Power", hud);
        p.PowerBar = Obj("PowerBar", hud);
        p.PowerBar.AddComponent<Image>();
        p.timeText = Txt("Clock", hud);
        p.TickTockAS = Obj("TickTock", managerObject).AddComponent<AudioSource>();
        p.TickTockAS.enabled = false;
        // Level time rises by 10 per world through integer i / 8: levels 1 to 8 get 60, 9 to 16
        // get 70, up to 100 for levels 33 to 40.
        p.LevelTime = Enumerable.Range(0, 40).Select(i => 60 + 10 * (i / 8)).ToArray();

        GameObject arrows = Obj("Arrows", canvasObject);
        arrows.transform.position = new Vector3(540, 960, 0);
        // The five FiveArrows sit at local x -400, -200, 0, 200 and 400 under Arrows, each with
        // speed 20000 and 3 hidden tips.
        p.arrows = Enumerable.Range(0, 5).Select(i => Arrow("FiveArrows" + (i + 1), arrows, "FiveArrows", -400 + 200 * i, 20000, 3)).ToArray();
        // Red, ice and power arrows are one-element arrays at local x 0; only the power arrow has
        // no tips.
        p.redArrows = new[] { Arrow("RedArrow", arrows, "RedArrows", 0, 30000, 1) };
        p.freezArrows = new[] { Arrow("IceArrow", arrows, "SlowArrows", 0, 15000, 1) };
        p.PowerArrows = new[] { Arrow("PowerArrow", arrows, "PowerUpArrows", 0, 15000, 0) };
        p.fiveArrowsDelayTime = new[] { 2f, 2.5f, 3f };
        p.redArrowsDelayTime = new[] { 4f, 5f };
        p.freezArrowDelayTime = new[] { 6f, 7f };
        p.PowerArrowsDelayTime = new[] { 8f, 9f };
        p.coinDelayTime = new[] { 1f, 1.5f };
        p.shieldDelayTime = new[] { 10f, 12f };

        GameObject[][] items = new GameObject[5][];
        for (int w = 0; w < 5; w++)
        {
            // Each world gets its own three items at local x 300, 540 and 780 under the inactive
            // Prefabs holder; only the third item's name changes with the world.
            items[w] = new[] { Item("Coin", prefabs, 300), Item("Coin 1", prefabs, 540), Item(ItemNames[w], prefabs, 780) };
        }
        p.Coins = items[0]; p.Coins2 = items[1]; p.Coins3 = items[2]; p.Coins4 = items[3]; p.Coins5 = items[4];
        p.protectionShield = Obj("ShieldPickup", canvasObject, false);
        // The shield pickup sits hidden under the canvas, tagged ProtectionShield, with a circle
        // collider.
        p.protectionShield.tag = "ProtectionShield";
        p.protectionShield.AddComponent<CircleCollider2D>();
        p.powerUpPart = Obj("PowerUpPart", prefabs);
        p.itemSparkle = Obj("ItemSparkle", prefabs);
        p.snowHard = Obj("SnowHard", prefabs);
        p.bloodExplosion = Obj("BloodExplosion", prefabs);
        p.metalHit = Obj("MetalHit", prefabs);
        p.BloodDripping = Obj("BloodDripping", prefabs);
    }

    static GameObject Arrow(string name, GameObject parent, string tag, float x, float speed, int children)
    {
        // Every arrow starts hidden at local y 1000 with the given x, a zero-gravity Rigidbody2D,
        // a polygon collider and deActiveTime 3.
        GameObject arrow = Obj(name, parent, false);
        arrow.tag = tag;
        arrow.transform.localPosition = new Vector3(x, 1000, 0);
        LerpArrow lerp = arrow.AddComponent<LerpArrow>();
        lerp.arrowSpeed = speed;
        lerp.deActiveTime = 3;
        arrow.AddComponent<Rigidbody2D>().gravityScale = 0;
        arrow.AddComponent<PolygonCollider2D>();
        // Tips are named from the arrow, for example FiveArrows3Tip1, and all start hidden.
        for (int i = 0; i < children; i++) Obj(name + "Tip" + (i + 1), arrow, false);
        return arrow;
    }

    static GameObject Item(string name, GameObject parent, float x)
    {
        GameObject item = Obj(name, parent);
        item.tag = "Coin";
        // Items are built active at local (x, 1200), but under the inactive Prefabs holder they
        // stay inactive in the hierarchy.
        item.transform.localPosition = new Vector3(x, 1200, 0);
        item.AddComponent<CircleCollider2D>();
        return item;
    }
}
