/*
 * Manages the cooldown of one repeatable mission. OnMission puts the mission back on the minimap,
 * rearms its trigger, shows it and then decides whether a countdown runs. While Timer runs, the
 * mission's cantTake blocks its trigger and the canvas shows the time left. Update counts that
 * time down, and both are cleared when it reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

namespace MyTPS {
	public class MissionTimer : MonoBehaviour {

		public RepeatMissions missionName;
		public int mis_ID;
		public GameObject mission;
		public GameObject canvas;
		public Text textTimer;

		float timer;
		public float timeToRepeat = 120;
		bool timerOn;

		public void OnMission (RepeatMissions mis, int id) {
			// The minimap index is the enum value minus 1; for example, enum value 3 gives index
			// 2.
            Minimap.inst.AddMisObject(mission.transform, (int)missionName - 1);
			mission.GetComponent<Mission>().InitTrig();
			mission.SetActive (true);
			// For the shooting range just finished, its own timer locks that room; a nonzero result
			// starts Timer with timer at 0. The loop exits at once, and the mission is free again
			// after 0.01 s.
			if(missionName == RepeatMissions.ShootingRange && mis == missionName) {
				float shortestTimer = FindObjectOfType<MissionDialogManager> ().MissionTimer (id);
				if (shortestTimer != 0) {
					timer = 0;
					StartCoroutine ("Timer");
					return;
				}
			}
			// The mission just finished starts a full cooldown, 120 s by default. Any other
			// mission resumes its remaining time, or is freed if that time has run out.
			if(missionName == mis && mis_ID == id) {
				timer = timeToRepeat;
				StartCoroutine ("Timer");
			} else if(timer <= 0) {
				mission.GetComponent<Mission> ().cantTake = false;
				canvas.SetActive (false);
			} else {
				StartCoroutine ("Timer");
			}
		}

		IEnumerator Timer () {
			canvas.SetActive (true);
			mission.GetComponent<Mission> ().cantTake = true;
			timerOn = true;
			// Update does the counting while timerOn is set; this loop only waits for it.
			while(timer > 0) {
				yield return null;
			}
			timerOn = false;
			yield return new WaitForSeconds(0.01f);
			timer = 0;
			canvas.SetActive (false);
			mission.GetComponent<Mission> ().cantTake = false;
        }

		void Update() {
			if(timerOn) {
				timer -= Time.deltaTime;
				// Formats the time as m:ss; for example, 75.4 shows 1:15 and 9.2 shows 0:09.
				textTimer.text = ((int)timer / 60).ToString () + ":" + ((timer % 60) < 10 ? "0" + ((int)(timer % 60)).ToString () : ((int)(timer % 60)).ToString ());
			}
			
		}
	}
}
