/*
 * Serializable holder of an id string and the current runtime weapon. curWeapon is private and
 * unmarked, so Unity does not serialize it, and it is null until SetCurrent.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MyTPS
{
    [System.Serializable]
    public class WeaponManager
    {
        public string mw_id;
        private RuntimeWeapon curWeapon;

        public RuntimeWeapon GetCurrent()
        {
            return curWeapon;
        }
        
        public void SetCurrent(RuntimeWeapon rw)
        {
            curWeapon = rw;
        }
    }
}
