/*
 * Each frame, makes the ammo and carried-ammo texts transparent while the current weapon is melee,
 * and white for any other weapon type.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MyTPS
{
    public class AmmoMelee : MonoBehaviour
    {
        public StatesManager states;
        public UnityEngine.UI.Text curAmmo;
        public UnityEngine.UI.Text curCar;

        void Update()
        {
            if (states.curWeapon.w_actual.weaponType == WeaponType.melee)
            {
                curAmmo.color = Color.clear;
                curCar.color = Color.clear;
            }
            else
            {
                curAmmo.color = Color.white;
                curCar.color = Color.white;
            }
        }
    }
}
