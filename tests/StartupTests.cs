using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class StartupTests : GameTest
    {
        [Fact]
        public void FirstLaunchAcceptStoresConsentAndReachesMenu()
        {
            Assert.True(GameObject.Find("PanelPrivacy").activeSelf);
            Run("call ScreenFader.Accept", "wait 10");
            Assert.Equal(1, PlayerPrefs.GetInt("PP"));
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        }
    }
}
