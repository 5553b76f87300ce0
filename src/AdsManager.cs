/*
 * Shows interstitial and rewarded video ads for the game across three ad libraries (AdColony,
 * Chartboost and Unity Ads) and pays out rewards when a rewarded video completes. A single
 * persistent instance is set up by Init, which picks the AdColony ids for the current market,
 * configures the libraries and starts caching ads. ShowAds and ShowAdsReward try the currently
 * preferred network first and then fall back to the others. Each successful show moves the
 * preference on to the next network. Interstitials freeze the game with Time.timeScale 0 and a
 * stop panel; the network's close or result callback, or a polling coroutine for Unity Ads,
 * restores both afterwards.
 */
using System.Collections;
using UnityEngine;
using ChartboostSDK;
using AdColony;
using UnityEngine.Advertisements;
using MyTPS;
using MyTPS.MainMenu;
using UnityEngine.Analytics;

public class AdsManager : MonoBehaviour
{
    public Market market;
    public string adcolonyAppId_GP;
    public string adcolonyZone_GP;
    public string adcolonyZoneV4VC_GP;

    public string adcolonyAppId_Amazon;
    public string adcolonyZone_Amazon;
    public string adcolonyZoneV4VC_Amazon;

    public string adcolonyAppId_AppStore;
    public string adcolonyZone_AppStore;
    public string adcolonyZoneV4VC_AppStore;

    [Space(5)]
    public string unityadsZoneV4VC;
    public string unityadsDefaultZone;
    [Space(5)]
    public bool adsInMainMenu;
    public bool adsInGarage;
    public bool adsInLoading;
    public bool adsAtPause;
    public bool adsAtMissionEnd;
    public bool adsInGame;
    public float delayBetweenAds;
    public bool autoLoadNextScene;
    public string levelName;

    /// <summary>
    /// Network to try first for interstitials, and for rewarded videos; each successful show moves
    /// it on, AdColony to Chartboost to UnityAds and back to AdColony.
    /// </summary>
    private Ads curAdsId;
    private Ads curAdsV4VCId;

    /// <summary>
    /// Kept across scene loads by Awake; MenuManager and other scripts reach the ad system only
    /// through this property.
    /// </summary>
    public static AdsManager Instance { get; private set; }

    private string adcolonyAppId;
    private string adcolonyZone;
    private string adcolonyZoneV4VC;

    /// <summary>
    /// AdColony ads delivered by OnRequestInterstitial and not yet shown; null means none is ready,
    /// and showing one sets it back to null.
    /// </summary>
    private InterstitialAd _adRegular = null;
    private InterstitialAd _adReward = null;
    private string unityadsGameId;
    /// <summary>
    /// Seconds left before ShowAds may show another ad; ShowAds only works once Update has counted
    /// this down to exactly 0.
    /// </summary>
    public float timeToShowAdsDelay;
    /// <summary>
    /// Stored by ShowAdsReward(int); nothing else in this class reads it.
    /// </summary>
    private int rewardType = -1;
    /// <summary>
    /// Set when a mission-end ad is shown through AdColony, so that TimeScale resumes the game when
    /// that ad closes.
    /// </summary>
    private bool death;

    private void Awake()
    {
        // A second copy, for example one created by reloading the scene that holds this object, is
        // destroyed so that Instance and the event handlers stay single.
        if (Instance)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
    }
    private void OnEnable()
    {
        // Handlers are attached here and detached in OnDisable in matching pairs, so a re-enabled
        // object does not receive each callback twice.
        Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
        Chartboost.didDismissInterstitial += didDismissInterstitial;
        Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
        Chartboost.didCloseInterstitial += didCloseChartboost;
    }
    private void OnDisable()
    {
        Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
        Chartboost.didDismissInterstitial -= didDismissInterstitial;
        Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
        Chartboost.didCloseInterstitial -= didCloseChartboost;
    }

    /// <summary>
    /// Must run before any Show method: it fills the private AdColony ids and attaches the AdColony
    /// handlers. consent decides whether GDPR consent is passed to Unity Ads, AdColony and
    /// Chartboost; without consent, Unity Ads is not initialised here at all.
    /// </summary>
    public void Init(bool consent = true)
    {
        // Only Google Play builds start the social services object, which must then exist in the
        // scene.
        if (market == Market.GooglePlay)
        {
            FindObjectOfType<SocialInstance>().Init();
        }
        switch (market)
        {
            case Market.GooglePlay:
                adcolonyAppId = adcolonyAppId_GP;
                adcolonyZone = adcolonyZone_GP;
                adcolonyZoneV4VC = adcolonyZoneV4VC_GP;
                break;
            case Market.Amazon:
                adcolonyAppId = adcolonyAppId_Amazon;
                adcolonyZone = adcolonyZone_Amazon;
                adcolonyZoneV4VC = adcolonyZoneV4VC_Amazon;
                break;
            case Market.AppStore:
                adcolonyAppId = adcolonyAppId_AppStore;
                adcolonyZone = adcolonyZone_AppStore;
                adcolonyZoneV4VC = adcolonyZoneV4VC_AppStore;
                break;
        }
        if (consent && MarketUsingUnityAds())
        {
            MetaData gdprConsentMetaData = new MetaData("gdpr");
            gdprConsentMetaData.Set("consent", "true");
            Advertisement.SetMetaData(gdprConsentMetaData);
            Advertisement.Initialize(Advertisement.gameId);
        }
        // AdColony is configured only when this market has an app id; the rewarded zone is
        // registered only when one is set.
        if (adcolonyAppId != null && !adcolonyAppId.Equals(string.Empty))
        {
            if (consent)
            {
                AppOptions _app = new AppOptions();
                _app.GdprRequired = true;
                _app.GdprConsentString = "1";
                if (adcolonyZoneV4VC != null && !adcolonyZoneV4VC.Equals(string.Empty))
                {
                    AdColony.Ads.Configure(adcolonyAppId, _app, new string[] { adcolonyZone, adcolonyZoneV4VC });
                }
                else
                {
                    AdColony.Ads.Configure(adcolonyAppId, _app, new string[] { adcolonyZone });
                }
            }
            else
            {
                if (adcolonyZoneV4VC != null && !adcolonyZoneV4VC.Equals(string.Empty))
                {
                    AdColony.Ads.Configure(adcolonyAppId, null, new string[] { adcolonyZone, adcolonyZoneV4VC });
                }
                else
                {
                    AdColony.Ads.Configure(adcolonyAppId, null, new string[] { adcolonyZone });
                }
            }

            // Requested ads arrive here and are sorted by zone into the rewarded slot or the
            // regular slot that the Show methods check.
            AdColony.Ads.OnRequestInterstitial += (InterstitialAd ad) =>
            {
                if (ad.ZoneId == adcolonyZoneV4VC)
                {
                    _adReward = ad;
                }
                else if (ad.ZoneId == adcolonyZone)
                {
                    _adRegular = ad;
                }
            };

            AdColony.Ads.OnRewardGranted += (string zoneId, bool success, string name, int amount) =>
            {
                OnV4VCResult(zoneId, success, name, amount);
            };

            // An expired ad can no longer be shown, so its slot is cleared and a fresh ad for the
            // same zone is requested at once.
            AdColony.Ads.OnExpiring += (InterstitialAd ad) =>
            {
                if (ad.ZoneId == adcolonyZoneV4VC)
                {
                    _adReward = null;
                    AdColony.Ads.RequestInterstitialAd(adcolonyZoneV4VC, null);
                }
                else if (ad.ZoneId == adcolonyZone)
                {
                    _adRegular = null;
                    AdColony.Ads.RequestInterstitialAd(adcolonyZone, null);
                }
            };

            // After an AdColony ad closes, another ad for the same zone is requested so a slot
            // refills, then the game is unfrozen.
            AdColony.Ads.OnClosed += (InterstitialAd ad) =>
            {
                if (ad.ZoneId == adcolonyZoneV4VC)
                {
                    AdColony.Ads.RequestInterstitialAd(adcolonyZoneV4VC, null);
                }
                else if (ad.ZoneId == adcolonyZone)
                {
                    AdColony.Ads.RequestInterstitialAd(adcolonyZone, null);
                }
                TimeScale();
            };
        }
        // Blocks regular ads for the first 9 seconds after Init.
        timeToShowAdsDelay = 9;
        if (consent)
        {
            Chartboost.restrictDataCollection(false);
        }
        // Starts caching ads right away so the first has* checks in the Show methods can succeed.
        Chartboost.cacheRewardedVideo(CBLocation.Default);
        Chartboost.cacheInterstitial(CBLocation.Default);
        AdColony.Ads.RequestInterstitialAd(adcolonyZone, null);
        AdColony.Ads.RequestInterstitialAd(adcolonyZoneV4VC, null);
    }

    private void Update()
    {
        // The timer is clamped to exactly 0 because ShowAds tests for equality; without the clamp
        // it would stop slightly below zero and no ad could ever show.
        if (timeToShowAdsDelay > 0)
        {
            timeToShowAdsDelay -= Time.deltaTime;
            if (timeToShowAdsDelay <= 0)
            {
                timeToShowAdsDelay = 0;
            }

        }
    }

    /// <summary>
    /// Does nothing while the delay timer is running, or when ads are switched off for loc. Pause
    /// and InGame always ask Chartboost for an interstitial and then move the rotation on with
    /// ResetAdsTimer. The other locations go through the fallback chain.
    /// </summary>
    public void ShowAds(Location loc)
    {
        if (timeToShowAdsDelay == 0)
        {
            switch (loc)
            {
                case Location.MainMenu:

                    if (adsInMainMenu)
                    {
                        ShowThreeAdsType();
                    }
                    break;
                case Location.Garage:

                    if (adsInGarage)
                    {
                        ShowThreeAdsType();
                    }
                    break;
                case Location.Loading:

                    if (adsInLoading)
                    {
                        ShowThreeAdsType();
                    }
                    break;
                case Location.Pause:

                    if (adsAtPause)
                    {
                        Chartboost.showInterstitial(CBLocation.Default);
                        ResetAdsTimer();
                    }
                    break;
                case Location.Death:

                    if (adsAtMissionEnd)
                    {
                        ShowThreeAdsType(true);
                    }
                    break;
                case Location.InGame:

                    if (adsInGame)
                    {
                        Chartboost.showInterstitial(CBLocation.Default);
                        ResetAdsTimer();
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// The fallback order follows the rotation: AdColony is followed by Chartboost, then Unity Ads,
    /// and so on. If all three have nothing ready, nothing is shown and the timer stays at 0, so
    /// the next ShowAds call tries again.
    /// </summary>
    private void ShowThreeAdsType(bool afterDeath = false)
    {
        switch (curAdsId)
        {
            case Ads.AdColony:
                if (!ShowADColony(afterDeath))
                {
                    if (!ShowChartboost())
                    {
                        if (!ShowUnityAd())
                        {
                            Debug.Log("No Ads, sorry");
                        }
                    }
                }
                break;
            case Ads.UnityAds:
                if (!ShowUnityAd())
                {
                    if (!ShowADColony(afterDeath))
                    {
                        if (!ShowChartboost())
                        {
                            Debug.Log("No Ads, sorry");
                        }
                    }
                }
                break;
            case Ads.Chartboost:
                if (!ShowChartboost())
                {
                    if (!ShowUnityAd())
                    {
                        if (!ShowADColony(afterDeath))
                        {
                            Debug.Log("No Ads, sorry");
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Pauses the game only when an interstitial is cached. The pause ends in didCloseChartboost,
    /// and the next ad will prefer Unity Ads.
    /// </summary>
    public bool ShowChartboost()
    {
        if (Chartboost.hasInterstitial(CBLocation.Default))
        {
            if (MenuManager.inst)
            {
                MenuManager.inst.stopPanel.SetActive(true);
            }
            if (GameManager.instance)
            {
                GameManager.instance.stopPanel.SetActive(true);
            }
            Debug.Log("CH");
            Time.timeScale = 0;
            Chartboost.showInterstitial(CBLocation.Default);
            curAdsId = Ads.UnityAds;
            timeToShowAdsDelay = delayBetweenAds;
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Uses the regular-zone ad held in _adRegular and gives the slot up at once. The OnClosed
    /// handler requests a new ad and restores the time scale. afterDeath is stored so TimeScale can
    /// force the game to resume.
    /// </summary>
    public bool ShowADColony(bool afterDeath)
    {
        Debug.Log("AD_REQUEST");
        if (_adRegular != null)
        {
            if (GameManager.instance)
            {
                GameManager.instance.stopPanel.SetActive(true);
            }
            if (MenuManager.inst)
            {
                MenuManager.inst.stopPanel.SetActive(true);
            }
            Debug.Log("AD");
            AdColony.Ads.ShowAd(_adRegular);
            _adRegular = null;
            Time.timeScale = 0;
            death = afterDeath;
            curAdsId = Ads.Chartboost;
            timeToShowAdsDelay = delayBetweenAds;
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Readiness is checked on the default placement, while the show call names
    /// unityadsDefaultZone. This network has no close handler here, so CheckAds polls until the ad
    /// is no longer showing and then unfreezes the game.
    /// </summary>
    public bool ShowUnityAd()
    {
        Debug.Log(Advertisement.IsReady() + " Empty");
        Debug.Log(Advertisement.IsReady(unityadsDefaultZone) + " video");
        if (MarketUsingUnityAds() && Advertisement.IsReady())
        {
            if (GameManager.instance)
            {
                GameManager.instance.stopPanel.SetActive(true);
            }
            if (MenuManager.inst)
            {
                MenuManager.inst.stopPanel.SetActive(true);
            }
            Debug.Log("UN");
            Time.timeScale = 0;
            Advertisement.Show(unityadsDefaultZone);
            curAdsId = Ads.AdColony;
            timeToShowAdsDelay = delayBetweenAds;
            CheckAds();
            return true;
        }
        else
        {
            return false;
        }

    }

    /// <summary>
    /// Parameterless overload for UI buttons; it passes -1 as the reward type.
    /// </summary>
    public void ShowAdsReward()
    {
        ShowAdsReward(-1);
    }
    /// <summary>
    /// Rewarded videos rotate and fall back in the same order as interstitials, using curAdsV4VCId.
    /// These show methods do not pause the game themselves; the caller may already have raised the
    /// stop panel, as MenuManager.FreeMoneyButton does.
    /// </summary>
    public void ShowAdsReward(int type)
    {       
        rewardType = type;
        switch (curAdsV4VCId)
        {
            case Ads.AdColony:
                if (!ShowAdColonyReward())
                {
                    if (!ShowChartboostReward())
                    {
                        if (!ShowUnityReward())
                        {
                            Debug.Log("Fail");
                        }
                    }
                }
                break;
            case Ads.Chartboost:
                if (!ShowChartboostReward())
                {
                    if (!ShowUnityReward())
                    {
                        if (!ShowAdColonyReward())
                        {
                            Debug.Log("Fail");
                        }
                    }
                }
                break;
            case Ads.UnityAds:
                if (!ShowUnityReward())
                {
                    if (!ShowAdColonyReward())
                    {
                        if (!ShowChartboostReward())
                        {
                            Debug.Log("Fail");
                        }
                    }
                }
                break;
        }

    }
    private bool ShowAdColonyReward()
    {
        if (_adReward != null)
        {
            AdColony.Ads.ShowAd(_adReward);
            _adReward = null;
            curAdsV4VCId = Ads.Chartboost;
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// The result goes to HandleShowResult, which pays the reward only when the video was watched
    /// to the end.
    /// </summary>
    private bool ShowUnityReward()
    {
        if (MarketUsingUnityAds() && Advertisement.IsReady(unityadsZoneV4VC))
        {
            ShowOptions _opts = new ShowOptions();
            _opts.resultCallback = HandleShowResult;
            Advertisement.Show(unityadsZoneV4VC, _opts);
            curAdsV4VCId = Ads.AdColony;
            return true;
        }
        else
        {
            return false;
        }
    }
    private bool ShowChartboostReward()
    {
        if (Chartboost.hasRewardedVideo(CBLocation.Default))
        {
            Chartboost.showRewardedVideo(CBLocation.Default);
            curAdsV4VCId = Ads.UnityAds;
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Both branches can run in one call if a PlayerManager and a MenuManager exist together. In
    /// game, the reward is either 200 money straight away, when freeMoney is set, or a double-money
    /// flag; in the menu, MenuManager.FreeMoney adds 200.
    /// </summary>
    private void RewardUser()
    {
        if (PlayerManager.inst != null)
        {
            if (PlayerManager.inst.freeMoney)
            {
                Analytics.CustomEvent("free_money_game");
                PlayerManager.inst.TakeMoney(200);
            }
            else
            {
                PlayerManager.inst.doubleMoney = true;
                Analytics.CustomEvent("double_money");
            }
        }
        if(MenuManager.inst != null)
        {
            MenuManager.inst.FreeMoney();
            Analytics.CustomEvent("free_money_menu");
        }
    }

    /// <summary>
    /// AdColony reward callback: it pays only on success but always hides the stop panels. The game
    /// resumes here only when the reward was asked for from inside the game (freeMoney set and
    /// freeMoneyFromMenu not set).
    /// </summary>
    private void OnV4VCResult(string zoneId, bool success, string name, int amount)
    {
        if (success)
        {
            RewardUser();
        }

        if (MenuManager.inst)
        {
            MenuManager.inst.stopPanel.SetActive(false);
        }
        if (GameManager.instance)
        {
            GameManager.instance.stopPanel.SetActive(false);
        }
        if (PlayerManager.inst && PlayerManager.inst.freeMoney)
        {
            PlayerManager.inst.freeMoney = false;
            if (!PlayerManager.inst.freeMoneyFromMenu)
            {
                Time.timeScale = 1;
            }
            PlayerManager.inst.freeMoneyFromMenu = false;
        }
    }
    /// <summary>
    /// Chartboost calls this only for a completed video, so the reward is paid without a success
    /// check. The freeMoney flags are cleared whenever a PlayerManager exists.
    /// </summary>
    private void didCompleteRewardedVideo(CBLocation location, int reward)
    {
        RewardUser();

        if (MenuManager.inst)
        {
            MenuManager.inst.stopPanel.SetActive(false);
        }
        if (GameManager.instance)
        {
            GameManager.instance.stopPanel.SetActive(false);
        }

        if (PlayerManager.inst)
        {
            PlayerManager.inst.freeMoney = false;
            if (!PlayerManager.inst.freeMoneyFromMenu)
            {
                Time.timeScale = 1;
            }
            PlayerManager.inst.freeMoneyFromMenu = false;
        }

    }

    /// <summary>
    /// Moves curAdsId to the next Ads value and clamps anything past UnityAds back to UnityAds. It
    /// also restarts the delay timer and asks AdColony for a regular ad if none is held.
    /// </summary>
    private void ResetAdsTimer(bool plus = true)
    {
        if (plus)
        {
            curAdsId = curAdsId + 1;
        }
        if (curAdsId > Ads.UnityAds)
        {
            curAdsId = Ads.UnityAds;
        }
        timeToShowAdsDelay = delayBetweenAds;
        if(_adRegular == null)
        {
            AdColony.Ads.RequestInterstitialAd(adcolonyZone, null);
        }
    }

    /// <summary>
    /// Amazon builds skip Unity Ads entirely, so every Unity Ads check returns false there.
    /// </summary>
    private bool MarketUsingUnityAds()
    {
        return (market == Market.GooglePlay || market == Market.AppStore);
    }


    /// <summary>
    /// Skipped and failed videos give no reward but still take down the stop panels and reset the
    /// freeMoney flags.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                RewardUser();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");

                break;
        }
        if (MenuManager.inst)
        {
            MenuManager.inst.stopPanel.SetActive(false);
        }
        if (GameManager.instance)
        {
            GameManager.instance.stopPanel.SetActive(false);
        }
        if (PlayerManager.inst)
        {
            if (PlayerManager.inst.freeMoney)
            {
                PlayerManager.inst.freeMoney = false;
            }
            if (!PlayerManager.inst.freeMoneyFromMenu)
            {
                Time.timeScale = 1;
            }
            PlayerManager.inst.freeMoneyFromMenu = false;
        }
    }

    /// <summary>
    /// The shown ad leaves the cache, so another is requested at once for the next hasInterstitial
    /// or hasRewardedVideo check.
    /// </summary>
    void didDismissInterstitial(CBLocation location)
    {
        Chartboost.cacheInterstitial(CBLocation.Default);
    }
    void didDismissRewardedVideo(CBLocation location)
    {
        Chartboost.cacheRewardedVideo(CBLocation.Default);
    }

    /// <summary>
    /// True when any rewarded video is ready: a held AdColony reward ad, the Unity Ads reward zone
    /// on a Unity Ads market, or a cached Chartboost rewarded video.
    /// </summary>
    public bool CheckVideo()
    {
        if (_adReward != null || (MarketUsingUnityAds() 
            && (Advertisement.IsReady(unityadsZoneV4VC)) || Chartboost.hasRewardedVideo(CBLocation.Default)))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void CheckAds()
    {
        StartCoroutine(CheckAdsIE());
    }

    /// <summary>
    /// The realtime wait is needed because the game was paused with timeScale 0, and scaled waits
    /// would never finish. The 5 seconds give the ad time to appear before isShowing is polled once
    /// per frame.
    /// </summary>
    IEnumerator CheckAdsIE()
    {
        yield return new WaitForSecondsRealtime(5);
        while (Advertisement.isShowing)
        {
            yield return null;
        }
        Debug.Log("UN_DOWN");
        Time.timeScale = 1;
        if (MenuManager.inst)
        {
            MenuManager.inst.stopPanel.SetActive(false);
        }
        if (GameManager.instance)
        {
            GameManager.instance.stopPanel.SetActive(false);
        }
    }

    private void didCloseChartboost(CBLocation location)
    {
        Debug.Log("CH_DOWN");
        Time.timeScale = 1;
        if (MenuManager.inst)
        {
            MenuManager.inst.stopPanel.SetActive(false);
        }
        if (GameManager.instance)
        {
            GameManager.instance.stopPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Runs when an AdColony ad closes. The game resumes here if the ad was not a reward started
    /// from the menu, if the main menu is open, or if the ad was shown after death. The death flag
    /// is cleared after use.
    /// </summary>
    private void TimeScale()
    {
        Debug.Log("AD_DOWN");
        if (PlayerManager.inst)
        {
            if (!PlayerManager.inst.freeMoneyFromMenu)
            {
                Time.timeScale = 1;
            }
            PlayerManager.inst.freeMoneyFromMenu = false;
        }
        if (MenuManager.inst)
        {
            MenuManager.inst.stopPanel.SetActive(false);
            Time.timeScale = 1;
        }
        if (GameManager.instance)
        {
            GameManager.instance.stopPanel.SetActive(false);
        }
        if (death)
        {
            Time.timeScale = 1;
            death = false;
        }
    }

}
