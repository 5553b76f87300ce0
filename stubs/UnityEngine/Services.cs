// Stands in for the Unity engine: SceneManager over the scenes that the host registers, Analytics
// events printed, the Social sign-in service (authentication fails), and WWW as a real HTTP GET
// that goes only through the proxy on this machine that the setting UNITY_WWW_PROXY names (Network).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using StandIn;

namespace StandIn
{
    // The internet as the game sees it: only through the proxy on this machine that UNITY_WWW_PROXY names.
    public static class Network
    {
        public static bool Online { get { string error; return Proxy(out error) != null; } }

        /// <summary>The proxy that requests go through, or null and the error a request reports.</summary>
        public static Uri Proxy(out string error)
        {
            string proxy = Environment.GetEnvironmentVariable("UNITY_WWW_PROXY");
            error = "Cannot resolve destination host";
            if (string.IsNullOrEmpty(proxy)) return null;
            Uri p;
            if (!Uri.TryCreate(proxy.Contains("://") ? proxy : "http://" + proxy, UriKind.Absolute, out p)) return null;
            error = "Proxy must be an address on this machine";
            if (!IsLocal(p.Host)) return null;
            error = null;
            return p;
        }

        static bool IsLocal(string host)
        {
            if (host == "localhost") return true;
            IPAddress a;
            if (!IPAddress.TryParse(host, out a)) return false;
            if (IPAddress.IsLoopback(a)) return true;
            foreach (IPAddress own in Dns.GetHostAddresses(Dns.GetHostName())) if (own.Equals(a)) return true;
            return false;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int index;
        public int buildIndex { get { return index; } }
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex); }
        public static void LoadScene(string sceneName) { Engine.RequestScene(Engine.SceneIndex(sceneName)); }
        public static Scene GetActiveScene() { return new Scene { index = Engine.ActiveSceneIndex }; }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName)
        {
            Debug.Log("Analytics: " + customEventName);
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser { bool authenticated { get; } void Authenticate(Action<bool> callback); }
}

namespace UnityEngine
{
    // The sign-in service is not rebuilt: the local user never signs in, so reports go nowhere.
    public static class Social
    {
        class LocalUser : SocialPlatforms.ILocalUser
        {
            public bool authenticated { get { return false; } }
            public void Authenticate(Action<bool> callback) { Debug.Log("Social: sign-in service unavailable"); callback(false); }
        }
        static readonly LocalUser user = new LocalUser();
        public static SocialPlatforms.ILocalUser localUser { get { return user; } }
        public static void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback(false); }
        public static void ShowAchievementsUI() { Debug.Log("Social: not signed in"); }
        public static void ShowLeaderboardUI() { Debug.Log("Social: not signed in"); }
    }

    public class WWW : IDisposable
    {
        string err;
        public WWW(string url)
        {
            Uri p = Network.Proxy(out err);
            if (p == null) return;
            try
            {
                using (HttpClientHandler h = new HttpClientHandler { Proxy = new WebProxy(p), UseProxy = true })
                using (HttpClient c = new HttpClient(h) { Timeout = TimeSpan.FromSeconds(5) })
                {
                    HttpResponseMessage r = c.GetAsync(url).GetAwaiter().GetResult();
                    if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
            }
            catch (Exception e) { err = e.GetBaseException().Message; }
        }
        public bool isDone { get { return true; } }
        public string error { get { return err; } }
        public void Dispose() { }
    }
}
