/*
 * Stand-in for the AdColony SDK (ads are not rebuilt). Configure names the app's zones; when two or
 * more are given, the last is the rewarded (V4VC) zone. A requested ad of a configured zone becomes
 * ready through OnRequestInterstitial while there is internet (StandIn.Network, the rule WWW
 * follows); a shown ad is watched to the end, then a rewarded zone grants its reward and the ad closes.
 */
using System;
using System.Collections.Generic;

namespace AdColony
{
    public class AppOptions
    {
        public bool GdprRequired;
        public string GdprConsentString;
    }

    public class AdOptions { }

    public class InterstitialAd
    {
        public string ZoneId;
        internal bool shown;
    }

    public static class Ads
    {
        static readonly List<string> zones = new List<string>();
        static string rewardedZone;

        public static event Action<InterstitialAd> OnRequestInterstitial;
        public static event Action<InterstitialAd> OnExpiring;
        public static event Action<InterstitialAd> OnClosed;
        public static event Action<string, bool, string, int> OnRewardGranted;

        // A new run of the app starts the SDK unconfigured, with no listeners.
        static Ads()
        {
            StandIn.Engine.Resetting += () =>
            {
                zones.Clear();
                rewardedZone = null;
                OnRequestInterstitial = null; OnExpiring = null; OnClosed = null; OnRewardGranted = null;
            };
        }

        public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds)
        {
            zones.Clear();
            zones.AddRange(zoneIds);
            rewardedZone = zoneIds.Length > 1 ? zoneIds[zoneIds.Length - 1] : null;
        }

        public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
        {
            if (string.IsNullOrEmpty(zoneId) || !zones.Contains(zoneId) || !StandIn.Network.Online) return;
            if (OnRequestInterstitial != null) OnRequestInterstitial(new InterstitialAd { ZoneId = zoneId });
        }

        public static void ShowAd(InterstitialAd ad)
        {
            if (ad == null || ad.shown) return;
            ad.shown = true;
            UnityEngine.Debug.Log("AdColony: ad shown in zone " + ad.ZoneId);
            AdPlayback.After(() =>
            {
                if (ad.ZoneId == rewardedZone && OnRewardGranted != null) OnRewardGranted(ad.ZoneId, true, "coins", 1);
                if (OnClosed != null) OnClosed(ad);
            });
        }
    }
}
