/*
 * On the first click, sets takeWeapon on the RepeatMissionManager instance and removes this
 * component, so later clicks do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace MyTPS {
	public class WaitTakeWeapon : MonoBehaviour, IPointerClickHandler {
        public void OnPointerClick(PointerEventData eventData) {
				RepeatMissionManager.inst.takeWeapon = true;
				Destroy (this);
		}
	}
}
