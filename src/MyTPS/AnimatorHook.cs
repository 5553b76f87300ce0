/*
 * Sits on the character's animated model: keeps the aim pivot (the origin of shots) facing the aim
 * point, kicks it up on a shot and lets it settle (recoil), and in the IK pass turns the head to the
 * aim point and puts the left hand on the equipped weapon's grip.
 */
using UnityEngine;

namespace MyTPS
{
    public class AnimatorHook : MonoBehaviour
    {
        public Transform aimPivot;
        public float recoilTime = 0.15f;
        public float recoilAngle = 4;

        StatesManager states;
        Animator anim;
        Transform leftHand;
        float recoil;

        public void Init(StatesManager st)
        {
            states = st;
            anim = GetComponent<Animator>();
            if (aimPivot == null)
            {
                aimPivot = new GameObject("Aim Pivot").transform;
                aimPivot.parent = st.transform;
                aimPivot.localPosition = new Vector3(0, 1.5f, 0);
            }
        }

        public void Tick()
        {
            Vector3 dir = states.inp.aimPosition - aimPivot.position;
            if (dir.sqrMagnitude > 0.01f)
            {
                aimPivot.rotation = Quaternion.LookRotation(dir);
            }
            if (recoil > 0)
            {
                recoil = Mathf.Max(0, recoil - states.delta / recoilTime);
                aimPivot.Rotate(-recoilAngle * recoil, 0, 0);
            }
        }

        public void EquipWeapon(RuntimeWeapon rw)
        {
            leftHand = rw.w_hook != null ? rw.w_hook.leftHandIK : null;
        }

        public void RecoilAnim()
        {
            recoil = 1;
        }

        void OnAnimatorIK(int layer)
        {
            anim.SetLookAtWeight(states.states.isAiming ? 1 : 0);
            anim.SetLookAtPosition(states.inp.aimPosition);
            if (leftHand != null)
            {
                anim.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1);
                anim.SetIKPosition(AvatarIKGoal.LeftHand, leftHand.position);
            }
        }
    }
}
