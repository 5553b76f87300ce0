// Base of the tests: every test starts the game afresh, as the start command does, with empty
// PlayerPrefs in a file of its own, and drives it through the host's commands.
using System;
using System.IO;
using Host;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public abstract class GameTest : IDisposable
    {
        readonly StringWriter output = new StringWriter();
        readonly TextWriter console = Console.Out;
        protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

        protected GameTest()
        {
            Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefsFile);
            Environment.SetEnvironmentVariable("UNITY_WWW_PROXY", null);
            Console.SetOut(output);
            Engine.Reset();
            PlayerPrefs.DeleteAll();
            Scenes.Register();
            Engine.LoadScene(0);
            Engine.Frame();
        }

        public void Dispose()
        {
            Console.SetOut(console);
            Engine.Reset();
            File.Delete(prefsFile);
        }

        /// <summary>Runs host commands, one a line, and returns what they printed.</summary>
        protected string Run(params string[] commands)
        {
            int start = output.GetStringBuilder().Length;
            foreach (string c in commands) Commands.Execute(c);
            return output.ToString().Substring(start);
        }

        protected string Output { get { return output.ToString(); } }

        /// <summary>Loads the city as Continue does, past the first-play intro unless asked for.</summary>
        protected void LoadCity(bool firstPlay = false)
        {
            if (!firstPlay) PlayerPrefs.SetInt("FirstPlay", 1);
            Run("call LoadingManager.LoadScene 2", "wait 1");
        }

        // Ads start as on a first launch: consent, the menu, then the city.
        protected void CityWithAds()
        {
            Run("call ScreenFader.Accept", "wait 10");
            LoadCity();
        }

        protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

        /// <summary>Turns the camera, and so the sights, straight onto a point.</summary>
        protected static void AimCamera(Vector3 at)
        {
            MyTPS.CameraHandler cam = Find<MyTPS.CameraHandler>();
            Vector3 d = at - cam.mainCamera.transform.position;
            cam.LookAngle = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg;
            cam.TiltAngle = -Mathf.Asin(d.y / d.magnitude) * Mathf.Rad2Deg;
        }
    }
}
