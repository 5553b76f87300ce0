/*
 * Weapon shop item asset; the inspector limits damage and rof to 0–1, and it adds ammo amount and
 * ammo cost.
 */
using UnityEngine;

namespace MyTPS.Shop
{
    [CreateAssetMenu(menuName = "GunShop/Weapon")]
    public class WeaponShopSrpt : ItemShopSrpt
    {
        [Range(0, 1)]
        public float damage = 0;
        [Range(0, 1)]
        public float rof;
        public float amountAmmo;
        public float costAmmo;
    }
}
