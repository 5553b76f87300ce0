/*
 * Stand-in for the Chartboost SDK (ads are not rebuilt). A cached interstitial or rewarded video is
 * ready at once while there is internet (StandIn.Network, the rule WWW follows); a shown one is
 * watched to the end, then the SDK's events fire and the ad caches again, as the SDK's auto-cache does.
 */
using System;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation();
    }

    public static class Chartboost
    {
        static bool interstitial, rewarded;

        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        public static event Action<CBLocation> didDismissInterstitial;
        public static event Action<CBLocation> didDismissRewardedVideo;
        public static event Action<CBLocation> didCloseInterstitial;

        // A new run of the app starts with nothing cached.
        static Chartboost() { StandIn.Engine.Resetting += () => { interstitial = false; rewarded = false; }; }

        public static void restrictDataCollection(bool limit) { }
        public static void cacheInterstitial(CBLocation location) { interstitial = true; }
        public static void cacheRewardedVideo(CBLocation location) { rewarded = true; }
        public static bool hasInterstitial(CBLocation location) { return interstitial && StandIn.Network.Online; }
        public static bool hasRewardedVideo(CBLocation location) { return rewarded && StandIn.Network.Online; }

        public static void showInterstitial(CBLocation location)
        {
            if (!hasInterstitial(location)) return;
            interstitial = false;
            UnityEngine.Debug.Log("Chartboost: interstitial shown");
            AdPlayback.After(() =>
            {
                if (didDismissInterstitial != null) didDismissInterstitial(location);
                if (didCloseInterstitial != null) didCloseInterstitial(location);
                interstitial = true;
            });
        }

        public static void showRewardedVideo(CBLocation location)
        {
            if (!hasRewardedVideo(location)) return;
            rewarded = false;
            UnityEngine.Debug.Log("Chartboost: rewarded video shown");
            AdPlayback.After(() =>
            {
                if (didCompleteRewardedVideo != null) didCompleteRewardedVideo(location, 1);
                if (didDismissRewardedVideo != null) didDismissRewardedVideo(location);
                rewarded = true;
            });
        }
    }
}
