// Scene 2's money and services: the in-game shop, the pause menu with its ad panels, ATMs, daily
// gifts, the periodic ads and the stop panel, and the theft garage.
using MyTPS;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class CityScene
    {
        static void Services()
        {
            GunShop shop = Shop();
            PauseMenu(shop);
            Atms();
            Gifts();
            TheftGarage();
        }

        // GunShop sits on an object that stays active (PlayerManager.TakeMoney finds it); its panel is
        // active at load, as Awake reads the panel's scroll and texts, and OnOffGunShop opens and closes it.
        static GunShop Shop()
        {
            GunShop shop = Kit.Obj("GunShop").AddComponent<GunShop>();
            GameObject panel = Kit.UI("GunShopPanel", canvas);
            Transform p = panel.transform;
            shop.gunShop = panel;
            shop.minimap = Object.FindObjectOfType<Minimap>().gameObject;
            shop.canvasUI = playerManager.groupUI;
            shop.money = Kit.Text("ShopMoney", p, "0");
            shop.itemName = Kit.Text("ItemName", p);
            shop.mesShop = Kit.Text("ShopMessage", p).gameObject.AddComponent<Animator>();
            Kit.Button("CloseShop", p, () => shop.OnOffGunShop(false));

            shop.weapons = ShopData.Weapons();
            shop.stats = ShopData.Stats();
            shop.clothes = ShopData.Clothes(playerManager.skines);

            // Tabs: the scroll's first child holds one content per tab, each with its items' buttons.
            string[] tabs = { "Weapons", "Items", "Upgrades", "Clothes", "Other", "Donate" };
            int[][] tabItems =
            {
                new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 },
                new[] { 13, 14 }, new[] { 15, 16 }, new[] { 24, 25, 26, 27 }, new[] { 23 },
                new[] { 17, 18, 19, 20, 21, 22 },
            };
            shop.panelItem = Kit.UI("PanelItem", p);
            GameObject scroll = Kit.UI("Scroll", shop.panelItem.transform);
            scroll.AddComponent<ScrollRect>();
            Transform contents = Kit.UI("Contents", scroll.transform).transform;
            Transform tabButtons = Kit.UI("Tabs", p).transform;
            GameObject[] items = new GameObject[28];
            for (int t = 0; t < tabs.Length; t++)
            {
                int tab = t;
                GameObject tabButton = Kit.Button("Tab" + tabs[t], tabButtons, () => shop.OnPanelItemsClick(tab)).gameObject;
                if (t == 0) shop.firstTip_a = tabButton;
                if (t == 5) { shop.firstTip_g = tabButton; shop.donateShop = tabButton; }
                Transform content = Kit.UI(tabs[t], contents).transform;
                foreach (int id in tabItems[t])
                {
                    items[id] = Kit.Button("Item" + id, content, () => shop.OnItemShopClick(id)).gameObject;
                }
            }
            shop.firstItem_a = items[0];
            shop.firstItem_g = items[22];
            shop.noADItem = items[21];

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
            shop.low = Color.red;
            shop.middle = Color.yellow;
            shop.high = Color.green;

            shop.ammoPanel = Kit.UI("AmmoPanel", p);
            shop.lightImage = Kit.Image("LightAmmo", shop.ammoPanel.transform).gameObject;
            shop.middleImage = Kit.Image("MiddleAmmo", shop.ammoPanel.transform).gameObject;
            shop.heavyImage = Kit.Image("HeavyAmmo", shop.ammoPanel.transform).gameObject;
            shop.itemsAmmo = Kit.Text("ItemsAmmo", shop.ammoPanel.transform);
            shop.currentAmmo = Kit.Text("CurrentAmmo", shop.ammoPanel.transform);

            // The models shown for items 0-23, then the character that wears the outfits.
            Transform room = Kit.Obj("ShopModels", p).transform;
            for (int i = 0; i < 24; i++) shop.models.Add(Kit.Obj("Model" + i, room, false));
            GameObject character = Kit.Obj("ShopCharacter", room, false);
            Kit.Obj("Body", character.transform).AddComponent<SkinnedMeshRenderer>();
            shop.models.Add(character);
            return shop;
        }

        // The map button with its shop badge, the pause menu and the big-map camera, the free-money
        // and double-money panels, the exit panel; AdsPeriodically and Utils on the menu's object,
        // StopPanelDis on GameManager's stop panel.
        static void PauseMenu(GunShop shop)
        {
            GameObject menuObj = Kit.Obj("GameMenu");
            GameMenu menu = menuObj.AddComponent<GameMenu>();
            Utils utils = menuObj.AddComponent<Utils>();
            AdsPeriodically ads = menuObj.AddComponent<AdsPeriodically>();
            ads.loc = Location.InGame;
            ads.timeToShowAds = 120;
            gameManager.stopPanel.AddComponent<StopPanelDis>();
            Settings settings = gameManagerObj.GetComponent<Settings>();

            Button mapButton = Kit.Button("MapButton", tps, menu.MenuUp);
            menu.shopIcon = Kit.Image("ShopIcon", mapButton.transform).gameObject;
            menu.bigCam = Kit.Obj("BigMapCamera", menuObj.transform, new Vector3(0, 400, 0));
            menu.bigCam.transform.rotation = Quaternion.Euler(90, 0, 0);
            menu.bigCam.AddComponent<Camera>();
            menu.bigCam.SetActive(false);

            GameObject ui = Kit.UI("PauseMenu", canvas, false);
            Transform u = ui.transform;
            menu.menu_UI = ui;
            Kit.Image("BigMap", u);
            Kit.Button("Resume", u, menu.MenuDown);
            menu.shopButton = Kit.Button("ShopButton", u, () => shop.OnOffGunShop(true)).gameObject;
            menu.refuseButton = Kit.Button("RefuseButton", u, () => { menu.MenuDown(); playerManager.RefuseMission(); }).gameObject;
            Kit.Button("SettingsButton", u, settings.OpenSettings);
            Kit.Button("FreeMoneyButton", u, menu.CheckVideo);
            Kit.Button("Achievements", u, menu.OpenAchiv);
            Kit.Button("Leaderboards", u, menu.OpenLeadBoard);
            Kit.Button("RateButton", u, utils.RateGame);
            Kit.Button("ExitButton", u, () => menu.OpenExitMenu(true));
            Kit.Button("MainMenuButton", u, () => menu.OpenExitMenu(false));

            menu.exitPanel = Kit.UI("ExitPanel", canvas, false);
            menu.textExit = Kit.Text("Text", menu.exitPanel.transform);
            menu.exitBtn = Kit.Button("Exit", menu.exitPanel.transform, menu.Exit).gameObject;
            menu.menuBtn = Kit.Button("ToMainMenu", menu.exitPanel.transform, menu.MainMenu).gameObject;
            Kit.Button("CancelExit", menu.exitPanel.transform, () => menu.exitPanel.SetActive(false));

            menu.panelADFree = Kit.UI("PanelADFree", canvas, false);
            menu.textAD = Kit.Text("Text", menu.panelADFree.transform);
            menu.watchBtn = Kit.Button("WatchFree", menu.panelADFree.transform, menu.FreeMoney).gameObject;
            Kit.Button("CloseFree", menu.panelADFree.transform, menu.CloseFreePanel);

            playerManager.panelAD = Kit.UI("PanelAD", canvas, false);
            Kit.Text("Text", playerManager.panelAD.transform, "Watch AD\nto double the reward!");
            Kit.Button("WatchDouble", playerManager.panelAD.transform, menu.WatchAD);
            Kit.Button("CloseDouble", playerManager.panelAD.transform, menu.CloseAD);
        }

        // Three cash machines (ids 0-2, the ones a new game resets), each with its trigger in front,
        // its wreck and the two places its cash drops.
        static void Atms()
        {
            GameObject cash = StandIn.Engine.Prefab("ATMCash");
            cash.AddComponent<BoxCollider>().isTrigger = true;
            Item drop = cash.AddComponent<Item>();
            drop.item = Items.money;
            drop.valueEffect = 100;
            drop.destroy = true;
            drop.clip = Kit.Clip("cash");

            Vector3[] places = { new Vector3(-15, 0, -10), new Vector3(60, 0, 20), new Vector3(-30, 0, 60) };
            for (int i = 0; i < places.Length; i++)
            {
                // A root of its own with a body that shots and blasts find (the props layer), so
                // VehicleHit can hand it their damage.
                GameObject atmObj = Kit.Obj("ATM" + i, null, places[i]);
                atmObj.layer = NodeLayer;
                BoxCollider body = atmObj.AddComponent<BoxCollider>();
                body.center = new Vector3(0, 1, 0);
                body.size = new Vector3(1, 2, 1);
                atmObj.AddComponent<VehicleHit>();
                atmObj.AddComponent<AudioSource>();
                ATM atm = atmObj.AddComponent<ATM>();
                atm.ID = i;
                atm.hp = 100;
                atm.atm = Kit.Obj("Atm", atmObj.transform);
                atm.brokenATM = Kit.Obj("BrokenAtm", atmObj.transform, false);
                atm.pos_1 = Kit.Obj("Drop1", atmObj.transform, new Vector3(2, 0, 0)).transform;
                atm.pos_2 = Kit.Obj("Drop2", atmObj.transform, new Vector3(-2, 0, 0)).transform;
                atm.crash = Kit.Clip("ATM crash");
                atm.electro = Kit.Clip("ATM sparks", 2);
                atm.item = cash;
                GameObject trigger = Kit.Obj("ATMTrigger" + i, atmObj.transform, new Vector3(0, 0, 2));
                BoxCollider box = trigger.AddComponent<BoxCollider>();
                box.isTrigger = true;
                box.size = new Vector3(2, 2, 2);
                trigger.AddComponent<ATMTrigger>();
            }
        }

        // The gifts panel: one entry a day over five days.
        static void Gifts()
        {
            DailyGifts gifts = Kit.Obj("DailyGifts").AddComponent<DailyGifts>();
            GameObject panel = Kit.UI("PanelGifts", canvas, false);
            gifts.panelGifts = panel;
            int[] money = { 200, 300, 500, 700, 1000 };
            for (int i = 0; i < money.Length; i++)
            {
                Button big = Kit.Button("Day" + (i + 1), panel.transform, gifts.GiftBtn);
                Kit.Text("Money", big.transform, money[i] + " $");
                gifts.dayGifts.Add(new DailyGifts.DayGift
                {
                    day = i + 1,
                    money = money[i],
                    btnBig = big,
                    imageReceived = Kit.Image("Received", big.transform).gameObject,
                    btnTake = Kit.Button("Take", big.transform, gifts.GiftBtn).gameObject,
                    receivedText = Kit.Text("ReceivedText", big.transform, "Received").gameObject,
                });
            }
            Kit.Button("CloseGifts", panel.transform, () => panel.SetActive(false));
        }

        // The garage where a stolen car is sold: the gate trigger opens the door, the inside trigger
        // sells the car, and the garage stays shut while its timer runs. It stands ahead of the
        // player's own car, 30 m up the road.
        static void TheftGarage()
        {
            Transform garage = Kit.Obj("TheftGarage", world, new Vector3(8, 0, 40)).transform;
            TheftTimer timer = garage.gameObject.AddComponent<TheftTimer>();
            timer.door = Kit.Obj("GarageDoor", garage, new Vector3(0, 1.5f, -4)).AddComponent<Animator>();
            timer.boxGate = Kit.Obj("BoxGate", garage, new Vector3(0, 1.5f, -4));
            timer.boxGate.AddComponent<BoxCollider>().size = new Vector3(6, 3, 0.5f);
            timer.triggerGate = Kit.Obj("TriggerGate", garage, new Vector3(0, 1, -7));
            BoxCollider gate = timer.triggerGate.AddComponent<BoxCollider>();
            gate.isTrigger = true;
            gate.size = new Vector3(6, 3, 4);
            timer.triggerGate.AddComponent<TriggerTheftCar>().tt = timer;
            GameObject sell = Kit.Obj("TriggerSell", garage, new Vector3(0, 1, 0));
            BoxCollider inside = sell.AddComponent<BoxCollider>();
            inside.isTrigger = true;
            inside.size = new Vector3(5, 3, 5);
            sell.AddComponent<TriggerSellCar>().tt = timer;
            timer.playerPos = Kit.Obj("GaragePlayerPos", garage, new Vector3(6, 0, -10)).transform;
            timer.canvas = Kit.UI("GarageTimer", garage, false);
            timer.textTimer = Kit.Text("Timer", timer.canvas.transform);
            gameManager.garages = new[] { garage };
        }
    }
}
