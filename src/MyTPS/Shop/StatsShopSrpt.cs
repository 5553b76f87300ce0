/*
 * Shop item asset variant that adds a text description and a boolean flag, created from the asset
 * menu.
 */
using UnityEngine;

namespace MyTPS.Shop
{
    [CreateAssetMenu(menuName = "GunShop/Stats")]
    public class StatsShopSrpt : ItemShopSrpt
    {
        public string description;
        public bool real;
    }
}
