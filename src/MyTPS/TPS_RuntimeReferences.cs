/*
 * Sprint groups the sprint canvas, slider and permission flag that the input handler reads.
 * RuntimeReferences keeps the list of weapon instances built at runtime. WeaponToRuntimeWeapon
 * wraps a Weapon asset and its spawned object with a full magazine and full carried ammo. It then
 * hides the object, attaches it to the animator's right-hand bone with a zeroed local transform
 * and adds it to the list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MyTPS
{
    [System.Serializable]
    public class Sprint
    {
        public CanvasGroup canvasSp;
        public UnityEngine.UI.Slider sliderSp;
        public bool canSp = true;
    }

    public class RuntimeReferences
    {
        public List<RuntimeWeapon> runtime_weapons = new List<RuntimeWeapon>();

        public void Init()
        {
            // Clears the list without destroying the weapon objects it referenced.
            runtime_weapons.Clear();
        }

        public void WeaponToRuntimeWeapon(Weapon w,GameObject go,Animator anim)
        {
            RuntimeWeapon rw = new RuntimeWeapon();
            rw.w_actual = w;
            rw.curAmmo = w.magazineAmmo;
            rw.curCarrying = w.maxAmmo;
            rw.m_instance = go;
            // The spawned object must carry a WeaponHook, because w_hook.Init is called below
            // without a null check.
            rw.w_hook = go.GetComponent<WeaponHook>();
            //parent the object

            go.SetActive(false);
            go.transform.parent = anim.GetBoneTransform(HumanBodyBones.RightHand);
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            
            if(w.scope)
            {
                // For scoped weapons the first child is treated as the scope holder; only its
                // direct children move to layer 11.
                Transform scopeParent = go.transform.GetChild(0);

                for(int i = 0; i < scopeParent.childCount; i++)
                {
                    scopeParent.GetChild(i).gameObject.layer = 11;
                }
            }

            rw.w_hook.Init();

            runtime_weapons.Add(rw);
        }
    }
}
