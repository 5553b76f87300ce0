/*
 * When the button is clicked, equips weaponID on the player found by the tag "GG" and hands this
 * button's sprite to the AnimationWeapon two levels up. It plays the weapon sound for any ID
 * except 0, which gets the plain click sound.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MyTPS {
	public class WeaponUIButton : MonoBehaviour {

		StatesManager player;
		AnimationWeapon animWeapon;
		public int weaponID;
		Sprite sprite;

		void Start () {
			sprite = GetComponent<Image>().sprite;
			// Expects the AnimationWeapon component on the grandparent, so this button must sit
			// exactly two levels below it.
			animWeapon = transform.parent.parent.GetComponent <AnimationWeapon>();
			player = GameObject.FindGameObjectWithTag("GG").GetComponent<StatesManager>();
		}

		public void Click () {
			player.EquipRuntimeWeapon (weaponID);
			animWeapon.WeaponType (false);
			animWeapon.SpriteWeapon (sprite);
			if(weaponID != 0) {
				AudioManager.inst.WeaponClick ();
			} else {
				AudioManager.inst.Click ();
			}
		}
	}
}
