/*
 * Stand-in for the Unity Ads SDK (ads are not rebuilt). After Initialize every placement is ready
 * while there is internet (StandIn.Network, the rule WWW follows); a shown ad is watched to the end,
 * then its result callback reports Finished.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public class MetaData
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public MetaData(string category) { }
        public void Set(string key, object value) { values[key] = value; }
    }

    public static class Advertisement
    {
        static bool initialized;
        static float shownAt = -1;
        public static string gameId { get; private set; } = "";
        public static bool isShowing
        {
            get { float t = Time.realtimeSinceStartup; return shownAt >= 0 && t >= shownAt && t - shownAt < AdPlayback.AdLength; }
        }

        // A new run of the app starts the SDK uninitialized.
        static Advertisement() { StandIn.Engine.Resetting += () => { initialized = false; shownAt = -1; gameId = ""; }; }

        public static void Initialize(string id) { gameId = id; initialized = true; }
        public static void SetMetaData(MetaData metaData) { }
        public static bool IsReady() { return initialized && !isShowing && StandIn.Network.Online; }
        public static bool IsReady(string placementId) { return IsReady(); }
        public static void Show(string placementId) { Show(placementId, null); }
        public static void Show(string placementId, ShowOptions options)
        {
            if (!IsReady()) return;
            shownAt = Time.realtimeSinceStartup;
            Debug.Log("UnityAds: ad shown in placement " + placementId);
            AdPlayback.After(() =>
            {
                shownAt = -1;
                if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
            });
        }
    }
}
