/*
 * Rotates interstitial and rewarded ads across AdColony, Chartboost and Unity Ads through one
 * persistent instance reached by Instance. Start sets up the three networks for the chosen market.
 * After that, AdColony and Chartboost callbacks load a new ad for a zone or location whenever one
 * closes or expires. ShowAds and ShowAdsReward first try the network named by curAdsId or
 * curAdsV4VCId, then fall through to the other two in a fixed order. Whichever network shows an ad
 * moves the pointer on to the next one. Interstitials are also held back by a countdown that
 * Update drains, while rewarded ads are not.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using AdColony;
using ChartboostSDK;

#pragma warning disable 219


public class AdsManager_2 : MonoBehaviour
{

    /// <summary>
    /// Set by the first instance's Awake, while any later copy destroys itself, so every caller
    /// shares this one object across scene loads.
    /// </summary>
    public static AdsManager_2 Instance { get; private set; }
    /// <summary>
    /// The AdColony ids are copied from this only once, in Start. MarketUsingUnityAds reads it on
    /// every show call, where only Google Play and App Store allow Unity Ads.
    /// </summary>
    public Market market = Market.GooglePlay;

    [Space(5)]
    [Header("AdColony")]
    [Space(5)]
    public string adcolonyAppId_GP;
    public string adcolonyZone_GP;
    public string adcolonyZoneV4VC_GP;

    [Space(5)]
    public string adcolonyAppId_Am;
    public string adcolonyZone_Am;
    public string adcolonyZoneV4VC_Am;

    [Space(5)]
    public string adcolonyAppId_ios;
    public string adcolonyZone_ios;
    public string adcolonyZoneV4VC_ios;

    /// <summary>
    /// Active AdColony ids, copied from one of the per-market sets above; they stay null if the
    /// market matches no case, and then AdColony is never configured.
    /// </summary>
    private string adcolonyAppId;
    private string adcolonyZone;
    private string adcolonyZoneV4VC;

    [Space(5)]
    [Space(5)]
    [Header("Show Options")]
    public float delayBetweenAds;

    [Space(5)]
    [Space(5)]
    [Header("UnityAds")]
    public string unityadsZoneV4VC = "rewardedVideo";
    public string unityadsDefaultZone = "video";

    /// <summary>
    /// Caller-supplied tag for the pending reward; Reward sets it back to -1 once any network
    /// reports completion.
    /// </summary>
    private int rewardType = -1;
    /// <summary>
    /// Last loaded AdColony ad for each zone, filled by the OnRequestInterstitial handler and
    /// cleared once it is shown or expires; while one is null, its Show method returns false and
    /// the chain moves on to the next network.
    /// </summary>
    private AdColony.InterstitialAd _adRegular;
    private AdColony.InterstitialAd _adReward;
    /// <summary>
    /// Network to try first on the next call; each successful show moves it along the cycle
    /// AdColony, Chartboost, Unity Ads, AdColony.
    /// </summary>
    private Ads curAdsId;
    private Ads curAdsV4VCId;

    private float timeToShowAdsDelay;

    /// <summary>
    /// Paired with OnDisable so the handlers on the static Chartboost events never outlive this
    /// component.
    /// </summary>
    void OnEnable()
    {
        Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
        Chartboost.didDismissInterstitial += didDismissInterstitial;
        Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
    }

    void OnDisable()
    {
        Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
        Chartboost.didDismissInterstitial -= didDismissInterstitial;
        Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
    }

    void Awake()
    {
        // A later copy is destroyed before its Start could configure the SDKs a second time.
        if (Instance)
            DestroyImmediate(gameObject);
        else
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
    }

    void Start()
    {

        SetupAdColony();

        SetupUnityAds();

        SetupChartboost();

        // Starting the countdown here means no interstitial can appear until delayBetweenAds
        // seconds after launch.
        timeToShowAdsDelay = delayBetweenAds;

    }

    void SetupAdColony()
    {
        switch (market)
        {
            case Market.GooglePlay:
                adcolonyAppId = adcolonyAppId_GP; adcolonyZone = adcolonyZone_GP; adcolonyZoneV4VC = adcolonyZoneV4VC_GP;
                break;
            case Market.Amazon:
                adcolonyAppId = adcolonyAppId_Am; adcolonyZone = adcolonyZone_Am; adcolonyZoneV4VC = adcolonyZoneV4VC_Am;
                break;
            case Market.AppStore:
                adcolonyAppId = adcolonyAppId_ios; adcolonyZone = adcolonyZone_ios; adcolonyZoneV4VC = adcolonyZoneV4VC_ios;
                break;
            default:
                break;
        }

        // Without an app id AdColony is never configured or requested, so both cached ads stay
        // null and every show call falls through to the other networks.
        if (adcolonyAppId != null && !adcolonyAppId.Equals(string.Empty))
        {
            // The rewarded zone is passed only when it is set; otherwise only the regular zone is
            // configured.
            if (adcolonyZoneV4VC != null && !adcolonyZoneV4VC.Equals(string.Empty))
            {
                AdColony.Ads.Configure(adcolonyAppId, null, adcolonyZone, adcolonyZoneV4VC);
            }
            else {
                AdColony.Ads.Configure(adcolonyAppId, null, adcolonyZone);
            }

            // Loaded ads go to the field matching their zone id; an ad from any other zone is
            // dropped.
            AdColony.Ads.OnRequestInterstitial += ad =>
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

            AdColony.Ads.OnRewardGranted += (zoneId, success, name, amount) =>
            {
                OnV4VCResult(zoneId, success, name, amount);
            };

            // Expired and closed ads trigger a new request for the same zone, so the field is
            // refilled after each use; an expired ad is dropped at once.
            AdColony.Ads.OnExpiring += ad =>
            {
                if (ad.ZoneId == adcolonyZoneV4VC)
                    _adReward = null;
                else if (ad.ZoneId == adcolonyZone)
                    _adRegular = null;
                RequestInterstitialAd(ad);
            };

            AdColony.Ads.OnClosed += ad =>
            {
                RequestInterstitialAd(ad);
            };

            // Initial loads; every later load comes only from the expiry and close handlers above.
            AdColony.Ads.RequestInterstitialAd(adcolonyZoneV4VC, null);
            AdColony.Ads.RequestInterstitialAd(adcolonyZone, null);
        }
    }

    /// <summary>
    /// Maps an expired or closed ad back to its zone and requests a replacement; ads from unknown
    /// zones get no new request.
    /// </summary>
    private void RequestInterstitialAd(AdColony.InterstitialAd _ad)
    {
        if (_ad.ZoneId == adcolonyZoneV4VC)
        {
            AdColony.Ads.RequestInterstitialAd(adcolonyZoneV4VC, null);
        }
        else if (_ad.ZoneId == adcolonyZone)
        {
            AdColony.Ads.RequestInterstitialAd(adcolonyZone, null);
        }

    }

    void SetupUnityAds()
    {
        // Only Google Play and App Store builds initialise Unity Ads; on Amazon, ShowUnity and
        // ShowUnityReward always return false.
        if (MarketUsingUnityAds())
        {
            Advertisement.Initialize(Advertisement.gameId);
        }
    }

    void SetupChartboost()
    {
        // Preloads one Chartboost ad of each kind; the didDismiss handlers cache a new one after
        // each close.
        Chartboost.cacheRewardedVideo(CBLocation.Default);
        Chartboost.cacheInterstitial(CBLocation.Default);
    }

    public void ShowAds()
    {

        // Calls made during the countdown are dropped, not queued.
        if (timeToShowAdsDelay > 0)
            return;


        // Example: with curAdsId at Chartboost and no Chartboost interstitial cached, Unity Ads is
        // tried next; if it shows, curAdsId becomes AdColony and the countdown restarts.
        switch (curAdsId)
        {
            case Ads.AdColony:
                if (!ShowAdColony())
                {
                    if (!ShowChartboost())
                    {
                        if (!ShowUnity())
                        {
                            Debug.Log("Fail");
                        }
                    }
                }
                break;
            case Ads.Chartboost:
                if (!ShowChartboost())
                {
                    if (!ShowUnity())
                    {
                        if (!ShowAdColony())
                        {
                            Debug.Log("Fail");
                        }
                    }
                }
                break;
            case Ads.UnityAds:
                if (!ShowUnity())
                {
                    if (!ShowAdColony())
                    {
                        if (!ShowChartboost())
                        {
                            Debug.Log("Fail");
                        }
                    }
                }
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Each show method returns true only when it actually started an ad, which is what the
    /// caller's chain tests; on success it also moves curAdsId on and restarts the countdown.
    /// </summary>
    private bool ShowAdColony()
    {
        if (_adRegular != null)
        {
            AdColony.Ads.ShowAd(_adRegular);
            _adRegular = null;
            curAdsId = Ads.Chartboost;
            timeToShowAdsDelay = delayBetweenAds;
            return true;
        }

        return false;
    }

    private bool ShowUnity()
    {
        if (MarketUsingUnityAds() && Advertisement.IsReady(unityadsDefaultZone))
        {
            Advertisement.Show(unityadsDefaultZone);
            curAdsId = Ads.AdColony;
            timeToShowAdsDelay = delayBetweenAds;
            return true;
        }

        return false;
    }

    private bool ShowChartboost()
    {
        if (Chartboost.hasInterstitial(CBLocation.Default))
        {
            Chartboost.showInterstitial(CBLocation.Default);
            curAdsId = Ads.UnityAds;
            timeToShowAdsDelay = delayBetweenAds;
            return true;
        }

        return false;
    }

    public void ShowAdsReward()
    {
        ShowAdsReward(-1);
    }

    /// <summary>
    /// Rewarded ads follow the same cycle through curAdsV4VCId, but the countdown neither blocks
    /// them nor restarts after them.
    /// </summary>
    public void ShowAdsReward(int type)
    {

        // Stored before any network is tried, so it stays set even when all three fail and "Fail"
        // is logged.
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
            default:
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

        return false;
    }

    private bool ShowUnityReward()
    {
        if (MarketUsingUnityAds() && Advertisement.IsReady(unityadsZoneV4VC))
        {
            // Only Unity Ads reports completion through this per-call callback; AdColony and
            // Chartboost report it through the handlers registered in SetupAdColony and OnEnable.
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(unityadsZoneV4VC, options);
            curAdsV4VCId = Ads.AdColony;
            return true;
        }

        return false;
    }

    private bool ShowChartboostReward()
    {
        if (Chartboost.hasRewardedVideo(CBLocation.Default))
        {
            Chartboost.showRewardedVideo(CBLocation.Default);
            curAdsV4VCId = Ads.UnityAds;
            return true;
        }

        return false;

    }

    /// <summary>
    /// All completion paths end here and set rewardType back to -1: AdColony OnRewardGranted with
    /// success, Chartboost didCompleteRewardedVideo and a Unity Ads Finished result.
    /// </summary>
    void Reward()
    {
        rewardType = -1;
    }

    /// <summary>
    /// Amazon is the only shown market that returns false here.
    /// </summary>
    private bool MarketUsingUnityAds()
    {
        if (market == Market.GooglePlay || market == Market.AppStore)
            return true;

        return false;
    }

    #region Ads CallBacks
    private void OnV4VCResult(string zoneId, bool success, string name, int amount)
    {
        if (success)
        {
            Reward();
        }
    }

    private void didCompleteRewardedVideo(CBLocation location, int reward)
    {
        Reward();
    }

    /// <summary>
    /// Skipped and Failed results grant nothing; only Finished calls Reward.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                Reward();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    /// <summary>
    /// Caching again after a dismissal lets the next hasInterstitial or hasRewardedVideo check
    /// succeed.
    /// </summary>
    private void didDismissInterstitial(CBLocation location)
    {
        Chartboost.cacheInterstitial(CBLocation.Default);
    }

    private void didDismissRewardedVideo(CBLocation location)
    {
        Chartboost.cacheRewardedVideo(CBLocation.Default);
    }
    #endregion

    private void Update()
    {

        // The countdown uses scaled deltaTime, so it stops while Time.timeScale is 0. It is
        // clamped at 0 so that the > 0 test in ShowAds opens exactly when it ends.
        if (timeToShowAdsDelay > 0)
        {
            timeToShowAdsDelay -= Time.deltaTime;
            if (timeToShowAdsDelay < 0)
                timeToShowAdsDelay = 0;
        }
    }


}
