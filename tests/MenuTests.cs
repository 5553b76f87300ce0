using System.Linq;
using Host;
using MyTPS.MainMenu;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MenuTests : GameTest
    {
        // Accepts the privacy panel and waits out the splash.
        void ToMenu()
        {
            Run("call ScreenFader.Accept", "wait 10");
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        }

        // Starts the app again on the same PlayerPrefs file and waits for the menu.
        void Relaunch()
        {
            Engine.Reset();
            Scenes.Register();
            Engine.LoadScene(0);
            Engine.Frame();
            Run("wait 10");
        }

        static GunShopMenu Shop { get { return Find<GunShopMenu>(); } }
        static string Message { get { return Shop.mesShop.GetComponent<Text>().text; } }
        static bool BuyEnabled { get { return Shop.buttonBuy.GetComponent<Button>().interactable; } }

        [Fact]
        public void ContinueAfterRestartKeepsProgress()
        {
            ToMenu();
            Assert.Equal("New Game", MenuManager.inst.buttonText.text);
            Assert.False(MenuManager.inst.newGame.activeSelf);
            PlayerPrefs.SetInt("FirstPlay", 1);
            PlayerPrefs.SetInt("money", 700);
            Relaunch();
            Assert.Equal("Continue", MenuManager.inst.buttonText.text);
            Assert.True(MenuManager.inst.newGame.activeSelf);
            Assert.Equal("700", MenuManager.inst.money.text);
            Run("call MenuManager.Continue", "wait 1");
            Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
            Assert.Equal(700, PlayerPrefs.GetInt("money"));
        }

        [Fact]
        public void NewGameResetsProgress()
        {
            PlayerPrefs.SetInt("FirstPlay", 1);
            PlayerPrefs.SetInt("money", 700);
            PlayerPrefs.SetInt("Weap1", 1);
            PlayerPrefs.SetInt("Ammo1", 24);
            PlayerPrefs.SetInt("healthMax", 150);
            PlayerPrefs.SetInt("Cloth2", 1);
            PlayerPrefs.SetInt("Cloth3", 1);
            ToMenu();
            Run("call MenuManager.NewGame", "wait 1");
            Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
            Assert.Equal(0, PlayerPrefs.GetInt("money"));
            Assert.Equal(0, PlayerPrefs.GetInt("Weap1"));
            Assert.Equal(0, PlayerPrefs.GetInt("Ammo1"));
            Assert.Equal(100, PlayerPrefs.GetInt("healthMax"));
            Assert.Equal(0, PlayerPrefs.GetInt("Cloth2"));
            Assert.Equal(0, PlayerPrefs.GetInt("Cloth3"));
        }

        [Fact]
        public void ShopSellsWeaponAmmoStatsTankAndOutfit()
        {
            ToMenu();
            PlayerPrefs.SetInt("money", 100000);
            PlayerPrefs.SetInt("health", 50);
            Run("call GunShopMenu.OnOffGunShop true",
                "call GunShopMenu.OnItemShopClick 0", "click Buy", "click Buy",
                "call GunShopMenu.OnItemShopClick 13", "click Buy",
                "call GunShopMenu.OnItemShopClick 14", "click Buy",
                "call GunShopMenu.OnItemShopClick 15", "click Buy",
                "call GunShopMenu.OnItemShopClick 16", "click Buy",
                "call GunShopMenu.OnItemShopClick 23", "click Buy",
                "call GunShopMenu.OnItemShopClick 25", "click Buy", "wait 3");
            float spent = Shop.weapons[0].cost + Shop.weapons[0].costAmmo + Shop.clothes[1].cost
                + Shop.stats.Where(s => s.id <= 16 || s.id == 23).Sum(s => s.cost);
            Assert.Equal(100000 - (int)spent, PlayerPrefs.GetInt("money"));
            Assert.Equal((100000 - (int)spent).ToString(), Shop.money.text);
            Assert.Equal(1, PlayerPrefs.GetInt("Weap1"));
            Assert.Equal(24, PlayerPrefs.GetInt("Ammo1"));
            Assert.Equal(100, PlayerPrefs.GetInt("health"));
            Assert.Equal(50, PlayerPrefs.GetInt("armor"));
            Assert.Equal(110, PlayerPrefs.GetInt("healthMax"));
            Assert.Equal(1.1f, PlayerPrefs.GetFloat("stamina"), 3);
            Assert.Equal(1, PlayerPrefs.GetInt("Tank"));
            Assert.Equal(1, PlayerPrefs.GetInt("Cloth1"));
            Assert.Equal(1, PlayerPrefs.GetInt("Cloth"));
            Assert.Same(MenuManager.inst.skines[1], MenuManager.inst.smr.sharedMaterial);
        }

        [Fact]
        public void ShopRefusesWithoutMoneyAtCapsAndWhenOwned()
        {
            ToMenu();
            Run("call GunShopMenu.OnOffGunShop true", "call GunShopMenu.OnItemShopClick 0");
            Assert.False(BuyEnabled);
            Run("click Buy");
            Assert.Equal(0, PlayerPrefs.GetInt("money"));
            PlayerPrefs.SetInt("money", 100000);
            PlayerPrefs.SetInt("Tank", 1);
            PlayerPrefs.SetInt("Cloth2", 1);
            Run("call GunShopMenu.OnOffGunShop true");
            for (int i = 0; i < 11; i++)
                Run("call GunShopMenu.OnItemShopClick 15", "call GunShopMenu.Buy", "call GunShopMenu.OnItemShopClick 16", "call GunShopMenu.Buy");
            Assert.Equal("Maximized", Message);
            Assert.Equal(200, PlayerPrefs.GetInt("healthMax"));
            Assert.Equal(2f, PlayerPrefs.GetFloat("stamina"), 3);
            int left = 100000 - (int)(10 * Shop.stats.Where(s => s.id == 15 || s.id == 16).Sum(s => s.cost));
            Assert.Equal(left, PlayerPrefs.GetInt("money"));
            Run("call GunShopMenu.OnItemShopClick 23", "call GunShopMenu.Buy");
            Assert.Equal("Maximized", Message);
            Run("call GunShopMenu.OnItemShopClick 26");
            Assert.Equal("Get changed", Shop.buttonBuy.GetComponentInChildren<Text>().text);
            Run("call GunShopMenu.Buy");
            Assert.Equal("Changed", Message);
            Assert.Equal(2, PlayerPrefs.GetInt("Cloth"));
            Assert.Equal(left, PlayerPrefs.GetInt("money"));
        }

        [Fact]
        public void RealMoneyItemsGrantUnlockAllPacksAndNoAds()
        {
            ToMenu();
            Run("call GunShopMenu.OnOffGunShop true", "call GunShopMenu.Buy", "wait 3");
            Assert.Equal(1000000, PlayerPrefs.GetInt("money"));
            Assert.Equal(1, PlayerPrefs.GetInt("Weap18"));
            Assert.Equal(1998, PlayerPrefs.GetInt("Ammo20"));
            Assert.Equal(200, PlayerPrefs.GetInt("healthMax"));
            Assert.Equal(1, PlayerPrefs.GetInt("Cloth3"));
            Assert.Equal(1, PlayerPrefs.GetInt("Tank"));
            Assert.Equal(1, PlayerPrefs.GetInt("NOAD"));
            Assert.False(MenuManager.inst.noAD.activeSelf);
            Run("call GunShopMenu.OnItemShopClick 17", "call GunShopMenu.Buy", "wait 3");
            Assert.Equal("1002000", MenuManager.inst.money.text);
            Run("call GunShopMenu.OnOffGunShop false", "call GunShopMenu.OnOffGunShop true");
            Assert.False(Shop.noADItem.activeSelf);
        }

        [Fact]
        public void SettingsAreStoredAppliedAndLoaded()
        {
            ToMenu();
            Assert.Equal(-5f, PlayerPrefs.GetFloat("SFX"));
            Run("call Dropdown.set_value 2 @DropdownGraphics", "call Slider.set_value -20 @SliderSFX",
                "call Slider.set_value -30 @SliderMusic", "call Slider.set_value 0.02 @SliderSens",
                "call Slider.set_value 10.6 @SliderTrafficCars", "call Slider.set_value 30 @SliderTrafficPeople",
                "call Slider.set_value 800 @SliderRender");
            Assert.Equal(2, QualitySettings.level);
            Assert.Equal(2, PlayerPrefs.GetInt("Graph"));
            Assert.Equal(0.02f, PlayerPrefs.GetFloat("Sens"));
            Assert.Equal(11, PlayerPrefs.GetInt("TrV"));
            Assert.Equal(30, PlayerPrefs.GetInt("TrP"));
            Assert.Equal(800f, PlayerPrefs.GetFloat("Rend"));
            Relaunch();
            SettingsMenu settings = Find<SettingsMenu>();
            float sfx, ui, music;
            settings.mixer.GetFloat("SFX", out sfx);
            settings.mixer.GetFloat("UI", out ui);
            settings.mixer.GetFloat("Music", out music);
            Assert.Equal(new[] { -20f, -20f, -30f }, new[] { sfx, ui, music });
            Assert.Equal(2, settings.graph.value);
            Assert.Equal(11f, settings.vehTraf.value);
            Assert.Equal(800f, settings.rend.value);
        }

        [Fact]
        public void WatchedAdGivesFreeMoneyAndNoAdsButtonStopsAds()
        {
            using (new LocalProxy())
            {
                ToMenu();
                Run("call MenuManager.CheckVideo", "wait 0.1");
                Assert.Equal("Watch AD\nfor money!", MenuManager.inst.textAD.text);
                Run("call MenuManager.FreeMoneyButton", "wait 1.5");
            }
            Assert.Equal(200, PlayerPrefs.GetInt("money"));
            Assert.Equal("200", MenuManager.inst.money.text);
            Assert.False(MenuManager.inst.stopPanel.activeSelf);
            Run("call MenuManager.NoAD");
            Assert.Equal(1, PlayerPrefs.GetInt("NOAD"));
            Assert.Equal(0, MenuManager.inst.noAD.GetComponent<CanvasGroup>().alpha);
            Assert.True(Find<AdsPeriodically>().noad);
        }

        [Fact]
        public void WithoutInternetNoVideoIsOffered()
        {
            ToMenu();
            Run("call MenuManager.CheckVideo", "wait 0.1");
            Assert.True(MenuManager.inst.panelADFree.activeSelf);
            Assert.Equal("No video. Try again later.", MenuManager.inst.textAD.text);
            Assert.False(MenuManager.inst.watchBtn.activeSelf);
        }

        [Fact]
        public void AchievementsAndLeaderboardsAskForSignInFromMenuAndPause()
        {
            ToMenu();
            string output = Run("call MenuManager.OpenAchiv", "call MenuManager.OpenLeadBoard", "call MenuManager.Continue", "wait 1",
                "call GameMenu.MenuUp", "call GameMenu.OpenAchiv", "call GameMenu.OpenLeadBoard");
            Assert.Equal(4, output.Split('\n').Count(l => l.StartsWith("Social: sign-in service unavailable")));
        }

        [Fact]
        public void CharacterAndShopItemTurnWithTheSticks()
        {
            ToMenu();
            Transform player = GameObject.Find("Player").transform;
            Run("axis Horizontal 0.05", "wait 1");
            float still = player.eulerAngles.y;
            Run("axis Horizontal 1", "wait 1", "axis Horizontal 0", "axis CNShopX 2", "wait 0.5", "axis CNShopX 0");
            Assert.Equal(0, still);
            Assert.InRange(player.eulerAngles.y, 90, 180);
            Assert.Equal(140, GameObject.Find("ItemPreview").transform.eulerAngles.y, 1);
        }

        [Fact]
        public void RateLinkAnalyticsRestartAndExit()
        {
            ToMenu();
            string output = Run("call Utils.RateGame", "call Utils.OpenUrl https://example.com/privacy-policy",
                "call Utils.Analytics menu_button", "call RestartLevel.Restart", "wait 0.1");
            Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", output);
            Assert.Contains("OpenURL: https://example.com/privacy-policy", output);
            Assert.Contains("Analytics: menu_button", output);
            Assert.Equal(1, PlayerPrefs.GetInt("Rate"));
            Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
            Run("wait 10");
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            Run("call MenuManager.Exit");
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void RatePromptOpensOnlineAfterItsTime()
        {
            using (new LocalProxy())
            {
                Find<AdsManager>().market = Market.NONE;
                ToMenu();
                Run("call RateGameTimer.StartRatePanel", "wait 0.1");
                Assert.False(RateGameTimer.inst.ratePause.activeSelf);
                RateGameTimer.inst.timer = 0.5f; // instead of waiting out its 120 s
                Run("wait 1", "call RateGameTimer.StartRatePanel", "wait 0.1");
            }
            Assert.True(RateGameTimer.inst.ratePause.activeSelf);
            Assert.NotEqual("", PlayerPrefs.GetString("DateRate"));
        }
    }
}
