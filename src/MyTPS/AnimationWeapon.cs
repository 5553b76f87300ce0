/*
 * Drives the weapon-selection UI animator through five bools. WT toggles alongside a reset of the
 * other four, and each category method toggles its own bool and clears the other three, so at most
 * one of MP, PP, LWP and HWP is set. Most entry points also play a UI click.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MyTPS
{
    public class AnimationWeapon : MonoBehaviour
    {
        public Animator animator;
        private Image curWeap;
        public Sprite fist;

        void Awake()
        {
            curWeap = GetComponent<Image>();
        }

        public void SpriteWeapon(Sprite sprite)
        {
            curWeap.sprite = sprite;
        }

        public void ReInit()
        {
            curWeap.sprite = fist;

            // Clearing every bool first means the immediate CrossFade to Idle is not pulled
            // straight back into another state.
            animator.SetBool("WT", false);
            animator.SetBool("MP", false);
            animator.SetBool("PP", false);
            animator.SetBool("LWP", false);
            animator.SetBool("HWP", false);
            animator.CrossFade("Idle", 0);
        }

        /// <summary>
        /// Same toggle as the overload below, but without the click or the analytics step.
        /// </summary>
        public void WeaponType()
        {
            animator.SetBool("WT", !animator.GetBool("WT"));
            animator.SetBool("MP", false);
            animator.SetBool("PP", false);
            animator.SetBool("LWP", false);
            animator.SetBool("HWP", false);
        }

        public void WeaponType(bool click)
        {
            // The WeapBtn flag persists in PlayerPrefs, so the custom analytics event is sent once
            // per device rather than once per session.
            if(PlayerPrefs.GetInt("WeapBtn", 0) == 0)
            {
                PlayerPrefs.SetInt("WeapBtn", 1);
                UnityEngine.Analytics.Analytics.CustomEvent("weapon_button");
            }

            animator.SetBool("WT", !animator.GetBool("WT"));
            animator.SetBool("MP", false);
            animator.SetBool("PP", false);
            animator.SetBool("LWP", false);
            animator.SetBool("HWP", false);
            if(click)
            {
                AudioManager.inst.Click();
            }
        }

        public void Melee()
        {
            animator.SetBool("MP", !animator.GetBool("MP"));
            animator.SetBool("PP", false);
            animator.SetBool("LWP", false);
            animator.SetBool("HWP", false);
            AudioManager.inst.Click();
        }

        public void Pistols()
        {
            animator.SetBool("PP", !animator.GetBool("PP"));
            animator.SetBool("MP", false);
            animator.SetBool("LWP", false);
            animator.SetBool("HWP", false);
            AudioManager.inst.Click();
        }

        public void Light()
        {
            animator.SetBool("LWP", !animator.GetBool("LWP"));
            animator.SetBool("PP", false);
            animator.SetBool("MP", false);
            animator.SetBool("HWP", false);
            AudioManager.inst.Click();
        }

        public void Heavy()
        {
            animator.SetBool("HWP", !animator.GetBool("HWP"));
            animator.SetBool("PP", false);
            animator.SetBool("LWP", false);
            animator.SetBool("MP", false);
            AudioManager.inst.Click();
        }
    }
}
