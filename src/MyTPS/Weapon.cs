/*
 * A weapon asset listed in ResourcesManager.all_weapons. id matches UIWeapon.ID and the PlayerPrefs
 * keys Weap<id> and Ammo<id>; the model is instantiated once per character and hung on the right
 * hand.
 */
using UnityEngine;

namespace MyTPS
{
    [CreateAssetMenu(menuName = "Items/Weapon")]
    public class Weapon : ScriptableObject
    {
        public int id;
        public WeaponType weaponType;
        public GameObject modelPrefab;
        public float fireRate = 0.2f;
        public bool useGren;
        public int magazineAmmo = 30;
        public int maxAmmo = 90;
        public bool scope;
        public W_AudioHolder audio;
        public int bulletAmount = 1;
        public float spread;
        public float range = 100;
        public float damage = 10;
        public float randomDamage;
    }
}
