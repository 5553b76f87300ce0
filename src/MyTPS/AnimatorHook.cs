/*
 * Sits on the character's animated model: keeps the aim pivot (the origin of shots) facing the aim
 * point, holds the equipped weapon's left-hand grip and plays the recoil.
 */
using UnityEngine;

namespace MyTPS
{
    public class AnimatorHook : MonoBehaviour
    {
        public Transform aimPivot;
        StatesManager states;

        public void Init(StatesManager st)
        {
            states = st;
        }

        public void Tick()
        {
        }

        public void EquipWeapon(RuntimeWeapon rw)
        {
        }

        public void RecoilAnim()
        {
        }
    }
}
