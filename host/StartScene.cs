// Scene 0, the start-up splash: the fading logo with its privacy panel, AdsManager and SocialInstance.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class StartScene
    {
        public static void Build()
        {
            GameObject ads = Kit.Obj("AdsManager");
            AdsManager adsManager = ads.AddComponent<AdsManager>();
            adsManager.market = Market.GooglePlay;
            adsManager.adcolonyAppId_GP = "app-gp";
            adsManager.adcolonyZone_GP = "zone-interstitial";
            adsManager.adcolonyZoneV4VC_GP = "zone-rewarded";
            adsManager.unityadsDefaultZone = "video";
            adsManager.unityadsZoneV4VC = "rewardedVideo";
            adsManager.adsInMainMenu = true;
            adsManager.adsInGarage = true;
            adsManager.adsInLoading = true;
            adsManager.adsAtPause = true;
            adsManager.adsAtMissionEnd = true;
            adsManager.adsInGame = true;
            adsManager.delayBetweenAds = 60;

            Kit.Obj("SocialInstance").AddComponent<SocialInstance>();

            Transform canvas = Kit.UI("Canvas").transform;
            GameObject fader = Kit.UI("ScreenFader", canvas);
            fader.AddComponent<Image>();
            ScreenFader screenFader = fader.AddComponent<ScreenFader>();
            screenFader.nextLevelName = "MainMenu";
            screenFader.adsm = adsManager;
            GameObject privacy = Kit.UI("PanelPrivacy", canvas, false);
            Kit.Text("Text", privacy.transform, "We use your data to show ads. Accept?");
            Kit.Button("Accept", privacy.transform, screenFader.Accept);
            Kit.Button("Renouncement", privacy.transform, screenFader.Renouncement);
            screenFader.panelPrivacy = privacy;
        }
    }
}
