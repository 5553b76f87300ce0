// Scene 2's money and services: the in-game shop, the pause menu, ATMs and daily gifts.
using MyTPS;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class CityScene
    {
        static void Services()
        {
            GunShop shop = Kit.Obj("GunShop").AddComponent<GunShop>();
            GameObject shopObj = Kit.UI("GunShopPanel", canvas);
            shop.gunShop = shopObj;
            shop.money = Kit.Text("ShopMoney", shopObj.transform, "0");
            shop.itemName = Kit.Text("ItemName", shopObj.transform);
            shop.panelItem = Kit.UI("PanelItem", shopObj.transform);
            GameObject scroll = Kit.UI("Scroll", shop.panelItem.transform);
            scroll.AddComponent<ScrollRect>();
            Kit.UI("Contents", scroll.transform);
            shop.buttonBuy = Kit.Button("Buy", shopObj.transform).gameObject;
            Kit.Text("Text", shop.buttonBuy.transform);
            shop.panelInfo = Kit.UI("PanelInfo", shopObj.transform);
            Kit.Text("Info", shop.panelInfo.transform);
            Kit.UI("Sliders", shop.panelInfo.transform);

            GameObject menu = Kit.Obj("GameMenu");
            menu.AddComponent<GameMenu>().shopIcon = Kit.UI("ShopIcon", tps);

            GameObject atmObj = Kit.Obj("ATM0", world, new Vector3(10, 0, 10));
            ATM atm = atmObj.AddComponent<ATM>();
            atm.atm = Kit.Obj("Atm", atmObj.transform);
            atm.brokenATM = Kit.Obj("BrokenAtm", atmObj.transform, false);
            atm.hp = 100;

            GameObject gifts = Kit.Obj("DailyGifts");
            gifts.AddComponent<DailyGifts>().panelGifts = Kit.UI("PanelGifts", canvas, false);
        }
    }
}
