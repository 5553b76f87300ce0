/*
 * Shop item asset variant that adds a material; its instances are created from the editor's asset
 * menu.
 */
using UnityEngine;

namespace MyTPS.Shop
{
    [CreateAssetMenu(menuName = "GunShop/Cloth")]
    public class ClothShopSrpt : ItemShopSrpt
    {
        public Material cloth;
    }
}
