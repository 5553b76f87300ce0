/*
 * A weapon as one character carries it: the asset, the model with its hook, the rounds in the
 * magazine and carried, and when it last fired.
 */
using UnityEngine;

namespace MyTPS
{
    [System.Serializable]
    public class RuntimeWeapon
    {
        public Weapon w_actual;
        public WeaponHook w_hook;
        public GameObject m_instance;
        public int curAmmo;
        public int curCarrying;
        public float lastFired;

        /// <summary>
        /// Uses one round, plays the muzzle effects (or launches the grenade) and the firing sound.
        /// </summary>
        public void ShootWeapon()
        {
            curAmmo--;
            w_hook.Shoot();
            PlayAudio();
        }

        public void PlayAudio()
        {
            if (w_actual.audio.firing != null)
            {
                w_hook.PlayAudio(w_actual.audio.firing, 1);
            }
        }
    }
}
