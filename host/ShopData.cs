// The shop's items, shared by the menu's GunShopMenu and the city's GunShop, with plain names, costs
// and values. Ids as both Buy methods read them: 0-12 weapons, 13-23 stats and items, 24-27 outfits.
using System.Collections.Generic;
using MyTPS.Shop;
using UnityEngine;

namespace Host
{
    public static class ShopData
    {
        // Item id, name, cost, damage and rate of fire (0-1), rounds a purchase of ammo adds and its cost.
        // The rounds are those that Buy hands over for the weapon id it names (id in brackets).
        public static List<WeaponShopSrpt> Weapons()
        {
            return new List<WeaponShopSrpt>
            {
                Weapon(0, "Pistol", 500, 0.2f, 0.3f, 12, 50),            // (1)
                Weapon(1, "Revolver", 800, 0.4f, 0.2f, 6, 60),           // (2)
                Weapon(2, "Uzi", 1500, 0.15f, 0.9f, 30, 100),            // (3)
                Weapon(3, "Scorpion", 2000, 0.2f, 0.8f, 20, 100),        // (4)
                Weapon(4, "APC9", 3000, 0.25f, 0.85f, 30, 150),          // (6)
                Weapon(5, "Shotgun", 3500, 0.6f, 0.15f, 8, 150),         // (5)
                Weapon(6, "AK47", 5000, 0.45f, 0.7f, 30, 200),           // (11)
                Weapon(7, "M16", 6000, 0.4f, 0.7f, 30, 200),             // (10)
                Weapon(8, "Sniper rifle", 8000, 0.95f, 0.1f, 5, 300),    // (15)
                Weapon(9, "Grenade launcher", 10000, 0.8f, 0.1f, 1, 400), // (17)
                Weapon(10, "Flamethrower", 12000, 0.3f, 1, 300, 400),    // (19)
                Weapon(11, "Minigun", 20000, 0.35f, 1, 300, 600),        // (20)
                Weapon(12, "RPG", 25000, 1, 0.05f, 3, 800),              // (18)
            };
        }

        // Real-money items (real) show their own buttons instead of Buy and cost no game money.
        public static List<StatsShopSrpt> Stats()
        {
            return new List<StatsShopSrpt>
            {
                Stat(13, "First aid kit", 200, "Restores full health.", false),
                Stat(14, "Body armor", 300, "Restores full armor.", false),
                Stat(15, "Max health", 1000, "Max health +10, up to 200.", false),
                Stat(16, "Stamina", 1000, "Stamina +10%, up to double.", false),
                Stat(17, "2 000 $", 0, "2 000 $ and no ads.", true),
                Stat(18, "5 000 $", 0, "5 000 $ and no ads.", true),
                Stat(19, "10 000 $", 0, "10 000 $ and no ads.", true),
                Stat(20, "100 000 $", 0, "100 000 $ and no ads.", true),
                Stat(21, "No ads", 0, "Removes the ads.", true),
                Stat(22, "Unlock all", 0, "All weapons, stats, outfits, the tank, god mode and no ads.", true),
                Stat(23, "Tank", 50000, "Your own tank, waiting in the city.", false),
            };
        }

        // Outfit 24 + i wears skins[i]; the first is the player's own and costs nothing.
        public static List<ClothShopSrpt> Clothes(Material[] skins)
        {
            string[] names = { "Casual", "Sport", "Business", "Biker" };
            float[] costs = { 0, 2000, 5000, 10000 };
            List<ClothShopSrpt> l = new List<ClothShopSrpt>();
            for (int i = 0; i < names.Length; i++)
            {
                ClothShopSrpt c = Item<ClothShopSrpt>(24 + i, names[i], costs[i]);
                c.cloth = skins[i];
                l.Add(c);
            }
            return l;
        }

        static T Item<T>(int id, string name, float cost) where T : ItemShopSrpt
        {
            T item = ScriptableObject.CreateInstance<T>();
            ((Object)item).name = name;
            item.name = name;
            item.id = id;
            item.cost = cost;
            return item;
        }

        static WeaponShopSrpt Weapon(int id, string name, float cost, float damage, float rof, float amountAmmo, float costAmmo)
        {
            WeaponShopSrpt w = Item<WeaponShopSrpt>(id, name, cost);
            w.damage = damage;
            w.rof = rof;
            w.amountAmmo = amountAmmo;
            w.costAmmo = costAmmo;
            return w;
        }

        static StatsShopSrpt Stat(int id, string name, float cost, string description, bool real)
        {
            StatsShopSrpt s = Item<StatsShopSrpt>(id, name, cost);
            s.description = description;
            s.real = real;
            return s;
        }
    }
}
