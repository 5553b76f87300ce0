using System;
using System.Globalization;
using System.Linq;
using MyTPS;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ServicesTests : GameTest
    {
        static string Message { get { return PlayerManager.inst.message.GetComponentInChildren<Text>().text; } }
        static bool Active(string name) { return GameObject.Find(name) != null; }

        string Shop(params int[] ids)
        {
            return Run(ids.SelectMany(id => new[] { "call GunShop.OnItemShopClick " + id, "call GunShop.Buy" }).ToArray());
        }

        [Fact]
        public void ShopSellsEachKindToTheLivePlayerAndRefusesWithoutMoney()
        {
            LoadCity();
            Run("call GunShop.OnOffGunShop true", "call GunShop.OnItemShopClick 0");
            Assert.False(GameObject.Find("Buy").GetComponent<Button>().interactable);
            Shop(20);
            Assert.Equal(100000, PlayerManager.inst.money);
            Shop(0, 0, 14, 15, 16, 23, 27);
            StatesManager p = PlayerManager.inst.player;
            int ammo;
            Assert.True(PlayerManager.inst.HaveWeapon(1, out ammo));
            Assert.Equal(24, ammo);
            Assert.Equal(p.maxArmor, p.curArmor);
            Assert.Equal(110, p.maxHealth);
            Assert.Equal(1.1f, PlayerManager.inst.sprintUI.sliderSp.maxValue, 3);
            Assert.True(Active("Tank(Clone)"));
            Assert.Equal(100000 - 500 - 50 - 300 - 1000 - 1000 - 50000 - 10000, PlayerPrefs.GetInt("money"));

            LoadCity();
            Assert.Same(PlayerManager.inst.skines[3], PlayerManager.inst.smr.sharedMaterial);
            Assert.Equal(110, PlayerManager.inst.player.maxHealth);
        }

        [Fact]
        public void AtmPaysThenWaitsAndAWreckDropsCashAndTwoStars()
        {
            LoadCity();
            Run("goto ATMTrigger0", "wait 0.5");
            Assert.Equal(300, PlayerManager.inst.money);
            Assert.Equal("Received cash +300", Message);
            Run("goto SpawnPoint0", "goto ATMTrigger0", "wait 1");
            Assert.Equal(300, PlayerManager.inst.money);
            Assert.StartsWith("No money on the account, wait ", Message);

            // One sniper round (100) from 10 m in front of the machine wrecks it (hp 100).
            Run("call PlayerManager.TakeWeapon 15 1 true", "wait 0.1", "call WeaponUIButton.Click @Weapon15");
            PlayerManager.inst.player.transform.position = new Vector3(-15.5f, 0, -20);
            Run("wait 0.5", "button Fire down", "wait 0.5", "button Fire up", "wait 0.1");
            Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Item>().Count(i => i.name == "ATMCash(Clone)"));
            Assert.Equal(2, PoliceManager.inst.stars);
            Assert.True(Active("BrokenAtm"));
        }

        [Fact]
        public void GiftTakenOnceADayThenTheNextDaysGift()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                LoadCity();
                Assert.True(Active("PanelGifts"));
                Run("call DailyGifts.GiftBtn", "wait 1");
                Assert.Equal(200, PlayerManager.inst.money);
                Assert.False(Active("PanelGifts"));
                // The phone's language changes: the gift still counts as taken today.
                CultureInfo.CurrentCulture = new CultureInfo("en-US");
                LoadCity();
                Assert.False(Active("PanelGifts"));
                Assert.Equal(0, StandIn.Engine.ExceptionCount);
            }
            finally { CultureInfo.CurrentCulture = culture; }

            PlayerPrefs.SetString("LastGiftDate", DateTime.Now.AddDays(-1).ToString(CultureInfo.InvariantCulture));
            LoadCity();
            Assert.True(GameObject.Find("Day2").transform.Find("Take").gameObject.activeSelf);
            Run("call DailyGifts.GiftBtn");
            Assert.Equal(500, PlayerManager.inst.money);
            Assert.Equal(3, PlayerPrefs.GetInt("Day"));
        }

        [Fact]
        public void PauseMenuSavesKeepsSettingsPaysForAdsAndLeaves()
        {
            using (new LocalProxy())
            {
                CityWithAds();
                Run("call StatesManager.ExplosionHit 30 false true @Player", "call GameMenu.MenuUp");
                Assert.Equal(0, Time.timeScale);
                Assert.Equal(PlayerManager.inst.player.curHealth, PlayerPrefs.GetInt("health"));
                Assert.NotEqual(100, PlayerPrefs.GetInt("health"));

                Run("call Settings.OpenSettings", "call Slider.set_value 3 @TrafficVehicles", "call Settings.SaveChange",
                    "call Settings.OpenSettings", "call Slider.set_value 12 @TrafficVehicles", "call Settings.Cancel");
                Assert.Equal(3, PlayerPrefs.GetInt("TrV"));
                Assert.Equal(3, GameManager.instance.maxVehicles);

                Run("call GameMenu.CheckVideo", "wait 0.1");
                Assert.True(Active("WatchFree"));
                Run("call GameMenu.FreeMoney", "wait 1.5");
                Assert.Equal(200, PlayerManager.inst.money);
                Run("call GameMenu.WatchAD", "wait 1.5");
                Assert.True(PlayerManager.inst.doubleMoney);

                Run("call GameMenu.MenuDown");
                Assert.Equal(1, Time.timeScale);
                Assert.False(Active("PauseMenu"));
                Run("call GameMenu.MenuUp", "call GameMenu.OpenExitMenu false", "call GameMenu.MainMenu", "wait 0.1");
                Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            }
        }

        [Fact]
        public void InterstitialsAtEachPlaceTakeTurns()
        {
            using (new LocalProxy())
            {
                CityWithAds();
                Assert.Contains("AdColony: ad shown", Run("call StatesManager.ExplosionHit 500 false true @Player", "wait 4"));
                AdsManager.Instance.timeToShowAdsDelay = 0; // instead of waiting out delayBetweenAds
                Assert.Contains("Chartboost: interstitial shown", Run("call Utils.LoadScene City", "wait 0.5"));
                Assert.True(Active("StopPanel"));
                Assert.Equal(0, Time.timeScale);
                Run("wait 6");
                Assert.Equal(1, Time.timeScale);
                Assert.False(Active("StopPanel"));

                AdsManager.Instance.timeToShowAdsDelay = 0;
                Assert.Contains("UnityAds: ad shown", Run("call StatesManager.ExplosionHit 500 false true @Player", "wait 4"));
                Assert.Contains("Chartboost: interstitial shown", Run("call GameMenu.MenuUp", "wait 1.5", "call GameMenu.MenuDown"));
                AdsManager.Instance.timeToShowAdsDelay = 0;
                Find<AdsPeriodically>().timeToShowAds = 1;
                Assert.Contains("Chartboost: interstitial shown", Run("wait 1.5"));
            }
        }

        [Fact]
        public void CarBackedIntoTheGarageSellsFor1500AndLocksIt()
        {
            LoadCity();
            TheftTimer garage = Find<TheftTimer>();
            Run("goto OurCarExit0", "wait 0.5", "call GameManager.GetInOut 0", "wait 3", "call GameManager.VehicleAccelBack 1");
            for (int i = 0; i < 100 && garage.boxGate.activeSelf; i++) Run("wait 0.1");
            Assert.True(garage.door.GetBool("up"));
            for (int i = 0; i < 100 && PlayerManager.inst.money == 0; i++) Run("wait 0.1");
            Run("call GameManager.VehicleAccelBack 0", "wait 1.5");
            Assert.Equal(1500, PlayerManager.inst.money);
            Assert.False(Active("OurCar(Clone)"));
            Assert.Equal(garage.playerPos.position, GameObject.FindGameObjectWithTag("GG").transform.position);
            Assert.False(garage.door.GetBool("up"));
            Assert.False(garage.triggerGate.activeSelf);
            garage.timer = 0.5f; // instead of the 180 s wait
            Run("wait 1");
            Assert.True(garage.triggerGate.activeSelf);

            // The parked taxi sells the same way.
            Run("goto TaxiExit0", "wait 0.5", "call GameManager.GetInOut 0", "wait 3", "call Transform.LookAt GarageDoor @Taxi", "call GameManager.VehicleAccelForward 1");
            int before = PlayerManager.inst.money;
            for (int i = 0; i < 100 && PlayerManager.inst.money == before; i++) Run("wait 0.1");
            Run("call GameManager.VehicleAccelForward 0", "wait 1.5");
            Assert.Equal(before + 1500, PlayerManager.inst.money);
            Assert.False(Active("Taxi"));
            Assert.False(PlayerManager.inst.blackPanel.gameObject.activeSelf);
        }

        [Fact]
        public void NoAdsBuyerSeesNoInterstitial()
        {
            using (new LocalProxy())
            {
                PlayerPrefs.SetInt("NOAD", 1);
                CityWithAds();
                AdsManager.Instance.timeToShowAdsDelay = 0;
                Find<AdsPeriodically>().timeToShowAds = 1;
                string log = Run("wait 2", "call StatesManager.ExplosionHit 500 false true @Player", "wait 4", "call GameMenu.MenuUp", "wait 1.5");
                Assert.DoesNotContain("shown", log);
            }
        }

        [Fact]
        public void AdTurnsCycleThroughTheNetworksAndInGameAdsMoveTheTurn()
        {
            string shown = "";
            using (new LocalProxy())
            {
                Run("call AdsManager.Init true");
                foreach (Location place in new[] { Location.Loading, Location.Death, Location.MainMenu, Location.InGame, Location.Loading })
                {
                    AdsManager.Instance.timeToShowAdsDelay = 0;
                    shown += Run("call AdsManager.ShowAds " + place, "wait 1.5");
                }
            }
            string[] order = shown.Split('\n').Where(l => l.Contains(" shown")).Select(l => l.Split(':')[0]).ToArray();
            Assert.Equal(new[] { "AdColony", "Chartboost", "UnityAds", "Chartboost", "Chartboost" }, order);

            // An AdColony ad that closes offline is not replaced, and is not shown again.
            using (new LocalProxy())
            {
                AdsManager.Instance.timeToShowAdsDelay = 0;
                Run("call AdsManager.ShowAds Loading", "wait 6"); // Unity Ads, then AdColony's turn
                AdsManager.Instance.timeToShowAdsDelay = 0;
                Assert.Contains("AdColony: ad shown", Run("call AdsManager.ShowAds Loading"));
            }
            Run("wait 1.5");
            AdsManager.Instance.timeToShowAdsDelay = 0;
            Assert.Contains("No Ads, sorry", Run("call AdsManager.ShowAds Loading"));
        }

        [Fact]
        public void AtmWaitsRunFromTheSavedTimes()
        {
            long now = DateTime.Now.Ticks;
            PlayerPrefs.SetString("LastCash0", (now - 590 * TimeSpan.TicksPerSecond).ToString());
            PlayerPrefs.SetString("LastCash1", (now - 601 * TimeSpan.TicksPerSecond).ToString());
            PlayerPrefs.SetString("Destroy2", (now - 3500 * TimeSpan.TicksPerSecond).ToString());
            LoadCity();
            Run("goto ATMTrigger0", "wait 1");
            Assert.StartsWith("No money on the account, wait 00m ", Message);
            Run("goto ATMTrigger1", "wait 1");
            Assert.Equal(300, PlayerManager.inst.money);
            Run("goto ATMTrigger2", "wait 1", "call ATM.HitATM 100 @ATM2");
            Assert.StartsWith("ATM is broken, wait 01m ", Message);
            Assert.Equal(0, PoliceManager.inst.stars);
        }

        [Fact]
        public void GiftDaysRunOneToFiveThenStartAgain()
        {
            PlayerPrefs.SetInt("Day", 5);
            PlayerPrefs.SetString("LastGiftDate", DateTime.Now.AddDays(-1).ToString(CultureInfo.InvariantCulture));
            LoadCity();
            Assert.True(GameObject.Find("Day4").transform.Find("Received").gameObject.activeSelf);
            Assert.True(GameObject.Find("Day5").transform.Find("Take").gameObject.activeSelf);
            Run("call DailyGifts.GiftBtn");
            Assert.Equal(1000, PlayerManager.inst.money);
            Assert.Equal(1, PlayerPrefs.GetInt("Day"));
        }

        [Fact]
        public void ShopPricesFollowWhatThePlayerOwnsAndHas()
        {
            PlayerPrefs.SetInt("money", 740);
            PlayerPrefs.SetInt("Cloth2", 1);
            LoadCity();
            Button buy = Find<GunShop>().buttonBuy.GetComponent<Button>();
            Run("call GunShop.OnOffGunShop true");
            Shop(0);
            Assert.Equal("50", buy.GetComponentInChildren<Text>().text);
            Assert.True(buy.interactable);
            Shop(13);
            Assert.Equal("Maximized", GameObject.Find("ShopMessage").GetComponent<Text>().text);
            Assert.Equal(240, PlayerManager.inst.money);
            Run("call GunShop.OnItemShopClick 26");
            Assert.Equal("Get changed", buy.GetComponentInChildren<Text>().text);
            Assert.True(buy.interactable);
        }
    }
}
