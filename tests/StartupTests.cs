using Host;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class StartupTests : GameTest
    {
        [Fact]
        public void FirstLaunchAcceptStoresConsentAndReachesMenu()
        {
            Assert.True(GameObject.Find("PanelPrivacy").activeSelf);
            Run("call ScreenFader.Accept", "wait 5.2");
            float alpha = Find<ScreenFader>().GetComponent<Image>().color.a;
            Assert.InRange(alpha, 0.1f, 0.9f); // fading out after the logo's 5 s
            Run("wait 5");
            Assert.Equal(1, PlayerPrefs.GetInt("PP"));
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        }

        [Fact]
        public void LaterLaunchSkipsPrivacyPanel()
        {
            Run("call ScreenFader.Renouncement", "wait 10");
            Assert.Equal(1, PlayerPrefs.GetInt("PP"));
            Engine.Reset();
            Scenes.Register();
            Engine.LoadScene(0);
            Engine.Frame();
            Assert.Null(GameObject.Find("PanelPrivacy"));
            Run("wait 10");
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        }
    }
}
