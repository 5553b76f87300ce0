// Scene 1, the main menu: MenuManager with its panels, texts and sounds, the gun shop with its item
// data, the settings with their mixer, the turning character and shop preview, the music, and the
// buttons of Utils, RestartLevel and RateGameTimer. AdsManager and SocialInstance come from scene 0.
using System;
using System.Collections.Generic;
using MyTPS;
using MyTPS.MainMenu;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Host
{
    public static class MenuScene
    {
        static Transform canvas;
        static MenuManager menuManager;
        static GunShopMenu shop;

        public static void Build()
        {
            canvas = Kit.UI("Canvas").transform;
            GameObject managerObj = Kit.Obj("MenuManager");
            menuManager = managerObj.AddComponent<MenuManager>();
            AdsPeriodically ads = managerObj.AddComponent<AdsPeriodically>();
            ads.loc = Location.MainMenu;
            ads.timeToShowAds = 90;
            Utils utils = managerObj.AddComponent<Utils>();
            RestartLevel restart = managerObj.AddComponent<RestartLevel>();
            shop = canvas.gameObject.AddComponent<GunShopMenu>();

            // The shop panel lies beneath the menu panel until it is first opened or closed:
            // GunShopMenu.Awake looks up the panel's children, so it is active when the scene loads.
            Shop();
            Menu(utils, restart);
            Settings();
            Character();
            Music();
        }

        static void Menu(Utils utils, RestartLevel restart)
        {
            GameObject menu = Kit.UI("Menu", canvas);
            shop.menu = menu;
            menuManager.rm = ScriptableObject.CreateInstance<ResourcesManager>();
            menuManager.rm.all_weapons = shop.scrpbWeapons.ToArray();
            menuManager.click = menu.AddComponent<AudioSource>();
            menuManager.click.clip = Kit.Clip("click", 0.2f);
            menuManager.coins = Kit.Clip("coins", 0.5f);
            menuManager.money = Kit.Text("Money", menu.transform, "0");

            Button play = Kit.Button("Play", menu.transform, menuManager.Continue);
            menuManager.buttonText = Kit.Text("Text", play.transform);
            menuManager.newGame = Kit.Button("NewGame", menu.transform, menuManager.NewGame).gameObject;
            Kit.Button("Shop", menu.transform, () => shop.OnOffGunShop(true));
            Kit.Button("FreeMoney", menu.transform, menuManager.CheckVideo);
            GameObject noAD = Kit.Button("NoAD", menu.transform, menuManager.NoAD).gameObject;
            noAD.AddComponent<CanvasGroup>();
            menuManager.noAD = noAD;
            Kit.Button("Achievements", menu.transform, menuManager.OpenAchiv);
            Kit.Button("Leaderboards", menu.transform, menuManager.OpenLeadBoard);
            Kit.Button("Rate", menu.transform, utils.RateGame);
            Kit.Button("Link", menu.transform, () => utils.OpenUrl("https://example.com/privacy-policy"));
            Kit.Button("MoreGames", menu.transform, () => { utils.Analytics("more_games"); utils.OpenGameUrl(); });
            Kit.Button("Restart", menu.transform, restart.Restart);
            Kit.Button("Exit", menu.transform, menuManager.Exit);

            GameObject adFree = Kit.UI("PanelADFree", canvas, false);
            menuManager.panelADFree = adFree;
            menuManager.textAD = Kit.Text("TextAD", adFree.transform);
            menuManager.watchBtn = Kit.Button("Watch", adFree.transform, menuManager.FreeMoneyButton).gameObject;
            Kit.Button("Close", adFree.transform, () => adFree.SetActive(false));

            GameObject privacy = Kit.UI("PanelPrivacy", canvas, false);
            Kit.Button("Privacy", menu.transform, () => privacy.SetActive(true));
            Kit.Button("Accept", privacy.transform, menuManager.Accept);
            Kit.Button("Renouncement", privacy.transform, menuManager.Renouncement);
            menuManager.privacyPanel = privacy;

            GameObject rate = Kit.UI("PanelRate", canvas, false);
            Kit.Button("RateNow", rate.transform, utils.RateGame);
            RateGameTimer timer = Kit.Obj("RateGameTimer").AddComponent<RateGameTimer>();
            timer.timer = 120;
            timer.ratePause = rate;

            GameObject stop = Kit.UI("StopPanel", canvas, false);
            stop.AddComponent<StopPanelDis>();
            menuManager.stopPanel = stop;
        }

        // The menu's weapons with the ids the shop grants and their magazines, as in the city.
        static List<Weapon> Weapons()
        {
            List<Weapon> all = new List<Weapon>();
            foreach (var w in new[] { Tuple.Create(0, "Fists", 0), Tuple.Create(1, "Pistol", 12), Tuple.Create(2, "Revolver", 6),
                Tuple.Create(3, "Uzi", 30), Tuple.Create(4, "Scorpion", 20), Tuple.Create(5, "Shotgun", 8), Tuple.Create(6, "APC9", 30),
                Tuple.Create(10, "M16", 30), Tuple.Create(11, "AK47", 30), Tuple.Create(15, "Sniper", 5), Tuple.Create(17, "GrenadeLauncher", 1),
                Tuple.Create(18, "RPG", 1), Tuple.Create(19, "Flamethrower", 100), Tuple.Create(20, "Minigun", 100) })
            {
                Weapon weapon = ScriptableObject.CreateInstance<Weapon>();
                weapon.id = w.Item1;
                weapon.name = w.Item2;
                weapon.magazineAmmo = w.Item3;
                all.Add(weapon);
            }
            return all;
        }

        static void Shop()
        {
            GameObject panel = Kit.UI("GunShop", canvas);
            Transform p = panel.transform;
            shop.gunShop = panel;
            shop.money = Kit.Text("ShopMoney", p, "0");
            shop.itemName = Kit.Text("ItemName", p);
            GameObject message = Kit.Text("Message", p).gameObject;
            shop.mesShop = message.AddComponent<Animator>();
            shop.scrpbWeapons = Weapons();
            Kit.Button("Close", p, () => shop.OnOffGunShop(false));
            menuManager.tipsTarget = (RectTransform)Kit.UI("TipMark", p).transform;
            menuManager.itemsTarget = (RectTransform)Kit.UI("ItemMark", p).transform;

            // Tabs: 0 weapons, 1 health and armor, 2 upgrades, 3 tank, 4 outfits, 5 real-money items.
            int[][] tabs = { new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 }, new[] { 13, 14 }, new[] { 15, 16 }, new[] { 23 },
                new[] { 24, 25, 26, 27 }, new[] { 17, 18, 19, 20, 21, 22 } };
            shop.panelItem = Kit.UI("PanelItem", p);
            GameObject scroll = Kit.UI("Scroll", shop.panelItem.transform);
            scroll.AddComponent<ScrollRect>();
            Transform contents = Kit.UI("Contents", scroll.transform).transform;
            Transform tabBar = Kit.UI("Tabs", p).transform;
            for (int t = 0; t < tabs.Length; t++)
            {
                int tabId = t;
                GameObject tab = TabButton("Tab" + t, tabBar, true, () => shop.OnPanelItemsClick(tabId));
                Transform content = Kit.UI("Content" + t, contents).transform;
                foreach (int id in tabs[t]) TabButton("Item" + id, content, false, () => shop.OnItemShopClick(id));
                if (t == 5) shop.donateShop = tab;
            }
            shop.firstTip_g = tabBar.Find("Tab5").gameObject;
            shop.firstItem_g = contents.Find("Content5/Item22").gameObject;
            shop.firstTip_a = tabBar.Find("Tab0").gameObject;
            shop.firstItem_a = contents.Find("Content0/Item0").gameObject;
            shop.noADItem = contents.Find("Content5/Item21").gameObject;

            shop.buttonBuy = Kit.Button("Buy", p, shop.Buy).gameObject;
            Kit.Text("Text", shop.buttonBuy.transform);
            shop.btn2K = Kit.Button("Buy2K", p, shop.Buy).gameObject;
            shop.btn5K = Kit.Button("Buy5K", p, shop.Buy).gameObject;
            shop.btn10K = Kit.Button("Buy10K", p, shop.Buy).gameObject;
            shop.btn100K = Kit.Button("Buy100K", p, shop.Buy).gameObject;
            shop.btnNoAD = Kit.Button("BuyNoAD", p, shop.Buy).gameObject;
            shop.btnAll = Kit.Button("BuyAll", p, shop.Buy).gameObject;

            shop.panelInfo = Kit.UI("PanelInfo", p);
            Kit.Text("Info", shop.panelInfo.transform);
            Transform sliders = Kit.UI("Sliders", shop.panelInfo.transform).transform;
            shop.damageSlider = Kit.Slider("Damage", sliders, 0, 1);
            shop.damageColor = Kit.Image("Fill", shop.damageSlider.transform);
            shop.rateOfFireSlider = Kit.Slider("RateOfFire", sliders, 0, 1);
            shop.rofColor = Kit.Image("Fill", shop.rateOfFireSlider.transform);
            shop.low = Color.green;
            shop.middle = Color.yellow;
            shop.high = Color.red;

            GameObject ammo = Kit.UI("AmmoPanel", p, false);
            shop.ammoPanel = ammo;
            shop.lightImage = Kit.Image("Light", ammo.transform).gameObject;
            shop.middleImage = Kit.Image("Middle", ammo.transform).gameObject;
            shop.heavyImage = Kit.Image("Heavy", ammo.transform).gameObject;
            shop.itemsAmmo = Kit.Text("ItemsAmmo", ammo.transform);
            shop.currentAmmo = Kit.Text("CurrentAmmo", ammo.transform);

            Items();

            // The previews: one model per item up to the tank, then the mannequin for outfits.
            GameObject preview = Kit.Obj("ItemPreview");
            preview.AddComponent<RotateItemShop>();
            for (int id = 0; id <= 23; id++) shop.models.Add(Kit.Obj("Model" + id, preview.transform, false));
            GameObject mannequin = Kit.Obj("Mannequin", preview.transform, false);
            Kit.Obj("Body", mannequin.transform).AddComponent<SkinnedMeshRenderer>();
            shop.models.Add(mannequin);
        }

        static GameObject TabButton(string name, Transform parent, bool tip, Action onClick)
        {
            Button b = Kit.Button(name, parent, onClick);
            CurrentButton current = b.gameObject.AddComponent<CurrentButton>();
            b.onClick.AddListener(() => current.Current(tip));
            return b.gameObject;
        }

        // The shop's data (ShopData) and the character's outfits, skins 0-3 as the outfits 24-27 wear them.
        static void Items()
        {
            menuManager.skines = new[] { Kit.Material("Skin0"), Kit.Material("Skin1"), Kit.Material("Skin2"), Kit.Material("Skin3") };
            shop.weapons = ShopData.Weapons();
            shop.stats = ShopData.Stats();
            shop.clothes = ShopData.Clothes(menuManager.skines);
        }

        static void Settings()
        {
            GameObject panel = Kit.UI("PanelSettings", canvas, false);
            Transform p = panel.transform;
            Kit.Button("Settings", shop.menu.transform, () => { menuManager.Click(); panel.SetActive(true); });
            Kit.Button("Close", p, () => panel.SetActive(false));
            SettingsMenu settings = canvas.gameObject.AddComponent<SettingsMenu>();
            settings.mixer = new AudioMixer { name = "Mixer" };
            settings.graph = Kit.UI("DropdownGraphics", p).AddComponent<Dropdown>();
            settings.graph.onValueChanged.AddListener(settings.GraphLevel);
            settings.sens = Kit.Slider("SliderSens", p, 0.001f, 0.05f, settings.TouchSensitivity);
            settings.music = Kit.Slider("SliderMusic", p, -80, 0, settings.MusicVolume);
            settings.SFX = Kit.Slider("SliderSFX", p, -80, 0, settings.SFXVolume);
            settings.vehTraf = Kit.Slider("SliderTrafficCars", p, 0, 15, settings.TrafficVehicle);
            settings.vehTraf.wholeNumbers = true;
            settings.humTraf = Kit.Slider("SliderTrafficPeople", p, 0, 40, settings.TrafficPeople);
            settings.humTraf.wholeNumbers = true;
            settings.rend = Kit.Slider("SliderRender", p, 100, 1000, settings.RenderDistance);
        }

        // The menu's character, turned with the joystick, wearing the outfit chosen in the shop.
        static void Character()
        {
            GameObject player = Kit.Obj("Player");
            RotatePlayer rotate = player.AddComponent<RotatePlayer>();
            rotate.anima = player.AddComponent<Animator>();
            rotate.speedRotate = 150;
            menuManager.smr = Kit.Obj("Body", player.transform).AddComponent<SkinnedMeshRenderer>();
        }

        static void Music()
        {
            AudioManager audio = Kit.Obj("AudioManager").AddComponent<AudioManager>();
            audio.source = Kit.Obj("Source", audio.transform).AddComponent<AudioSource>();
            audio.action = Kit.Obj("Action", audio.transform).AddComponent<AudioSource>();
            audio.music = Kit.Obj("Music", audio.transform).AddComponent<AudioSource>();
            audio.menuMus = Kit.Obj("MenuMusic", audio.transform).AddComponent<AudioSource>();
            audio.text = Kit.Obj("Text", audio.transform).AddComponent<AudioSource>();
            audio.policeSiren = Kit.Obj("PoliceSiren", audio.transform).AddComponent<AudioSource>();
            audio.musicClips = new[] { Kit.Clip("Track 1", 120), Kit.Clip("Track 2", 150) };
            audio.menu = Kit.Clip("Menu theme", 90);
            audio.clicks = new[] { Kit.Clip("click", 0.2f), Kit.Clip("weapon click", 0.2f) };
        }
    }
}
