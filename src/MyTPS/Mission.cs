/*
 * Trigger zone that starts a mission. When the player (tag "GG") enters, it starts the dialogue or
 * fires endDial if there is none, saving first when save is set. It only does this with zero
 * wanted stars unless withStars is set; otherwise it shows textMes. With inCar set, OnTriggerStay
 * instead waits for the player's vehicle to nearly stop in the zone, and can put the player out of
 * the car. cantTake blocks both paths, and InitTrig rearms the car path.
 */
using UnityEngine;

namespace MyTPS {
    public class Mission : MonoBehaviour {

		public Dialoge dialoge;
		public Events.EventSystem endDial;
		public bool withStars;
		public bool outCar = true;
		public bool fastOut = true;
		public string textMes;
		public float timeMes;
		public bool inCar;
		public bool inHeli;
		public bool save = true;
		public bool checkScript;
		public bool cantTake;

		Rigidbody rb;
		bool done;

		public void InitTrig () {
			done = false;
		}

		void OnTriggerEnter (Collider other) {
			if(cantTake) {
				return;
			}
			// A vehicle entering an inHeli zone freezes time and fires endDial, whether or not the
			// player check below also passes.
			if(inHeli && other.transform.root.CompareTag("Vehicle")) {
				Time.timeScale = 0;
				endDial.Something();
			}
			// An inCar zone starts only by the car path in OnTriggerStay, never on foot.
			if (!inCar && other.CompareTag ("GG")) {
				// withStars skips both the star check and the save.
				if(withStars) {
					if(dialoge) {
						DialogeSystem.inst.StartDialoge(dialoge);
					} else {
						endDial.Something();
					}
				} else if(PoliceManager.inst.stars == 0) {
					if(save) {
						PlayerManager.inst.MissionSave();
					}
					if(dialoge) {
						DialogeSystem.inst.StartDialoge(dialoge);
					} else {
						endDial.Something();
					}
				} else {
					PlayerManager.inst.TextMessage(timeMes, textMes, true);
				}
			}
		}

		void OnTriggerStay (Collider other) {
			if(cantTake) {
				return;
			}
			// The vehicle's AIVehicle must report VehicleStatus.Player, so other vehicles never
			// complete the mission.
			if(inCar && !done && other.transform.root.CompareTag("Vehicle") && other.transform.root.GetComponent<AIVehicle> () && other.transform.root.GetComponent<AIVehicle> ().vehicleStatus == VehicleStatus.Player) {
				if(PoliceManager.inst.stars == 0) {
					// The first stay only records the vehicle's Rigidbody; the speed check runs on
					// later steps when that same body is seen.
					if(rb != null && rb == other.transform.root.GetComponent<Rigidbody>()) {
						// sqrMagnitude under 10 means a speed below about 3.16 units per second.
						if (rb.velocity.sqrMagnitude < 10f) {
							// done makes the car path fire only once until InitTrig clears it.
							done = true;
							if (outCar) {
								if(fastOut) {
									GameManager.instance.player.GetComponent<DriveVehicle>().FastOut();
								} else {
									GameManager.instance.GetInOut(1);
								}
							}
							if(save) {
								PlayerManager.inst.MissionSave();
							}
							if (dialoge) {
								DialogeSystem.inst.StartDialoge(dialoge);
							} else {
								endDial.Something();
							}
						}
					} else {
						rb = other.transform.root.GetComponent<Rigidbody>();
					}
				} else {
					// OnTriggerStay runs every physics step, so this message repeats while the car
					// stays in the zone with stars.
					PlayerManager.inst.TextMessage(timeMes, textMes, false);
				} 
			} 
		}
    }
}
