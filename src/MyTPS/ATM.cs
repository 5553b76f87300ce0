/*
 * Cash machine whose payout cooldown and wrecked state survive restarts as tick timestamps in
 * PlayerPrefs, keyed by ID. Init reads both back and restores the broken model if the wreck is
 * recent. Update counts the seconds left and repairs the machine or re-enables cash when time runs
 * out. ATMMessage reports the wait, or pays cashMoney and records the time. HitATM breaks the
 * machine at zero HP, drops two items, adds 2 wanted stars and saves the time.
 */
using UnityEngine;

namespace MyTPS {
	[System.Serializable]
	public class Pool {
		public GameObject prefab;
		public string tag;
		public int exampleSize;
	}

	[System.Serializable]
	public class UIWeapon {
		public GameObject weapUI;
		public int ID; 
		public int ammo;
		public bool have;
	}

	public class ATM : MonoBehaviour {

		public GameObject atm;
		public GameObject brokenATM;
		public Transform pos_1;
		public Transform pos_2;
		public AudioClip crash;
		public AudioClip electro;
		public GameObject item;
		public int ID;
		public float hp;

		[Space (10)]
		public float waitCash = 600;
		public float waitDest = 3600;
		public float cashMoney = 300;

		float curHP;
		/// <summary>
		/// DateTime.Now.Ticks values in 100 ns units, stored as strings; they are 0 when never set.
		/// </summary>
		ulong lastCashTime;
		ulong destroyTime;
		bool cashes;
		bool destroy;
		/// <summary>
		/// Seconds left on each wait, negative once the wait has passed.
		/// </summary>
		float secCash;
		float secDest;

		public void Init () {
			Minimap.inst.AddObject (transform, 5);
			curHP = hp;
			// The default "0" makes the elapsed time huge, so both waits start out expired.
			lastCashTime = ulong.Parse (PlayerPrefs.GetString ("LastCash" + ID.ToString (), "0"));
			destroyTime = ulong.Parse (PlayerPrefs.GetString ("Destroy" + ID.ToString (), "0"));
            // Elapsed seconds are the tick difference divided by TicksPerSecond; for example, 250
            // s after a payout gives 600 - 250 = 350 s left.
            secCash = waitCash - ((ulong)(System.DateTime.Now.Ticks - (long)lastCashTime) / (ulong)System.TimeSpan.TicksPerSecond);
            if (secCash > 0) {
                cashes = true;
            }
            // A wreck newer than waitDest brings back the broken model at zero HP, so HitATM
            // ignores hits.
            secDest = waitDest - ((ulong)(System.DateTime.Now.Ticks - (long)destroyTime) / (ulong)System.TimeSpan.TicksPerSecond);
            if (secDest > 0) {
				destroy = true;
				curHP = 0;
				brokenATM.SetActive (true);
				atm.SetActive (false);
			}
		}

		public void HitATM (float damage) {
			// The machine is already broken, so further hits do nothing.
			if(curHP <= 0) {
				return;
			}
			curHP = curHP - damage;
			if(curHP <= 0) {
				GetComponent<AudioSource>().PlayOneShot(crash);
				GetComponent<AudioSource>().PlayOneShot (electro);
				// Drops two copies of item at pos_1 and pos_2 as root objects.
				Instantiate (item, pos_1.position, Quaternion.identity, null);
				Instantiate (item, pos_2.position, Quaternion.identity, null);
				ObjectPooler.instance.SpawnFromPool ("Light", transform.position + Vector3.up * 1.5f, Quaternion.identity);
				brokenATM.SetActive (true);
				atm.SetActive (false);
                // The saved tick time lets Init restore the wreck in a later session.
                destroyTime = (ulong)System.DateTime.Now.Ticks;
                PlayerPrefs.SetString("Destroy" + ID.ToString(), destroyTime.ToString());
                destroy = true;
				PoliceManager.inst.PlusStar (2);
			}
		}

		void Update () {
			// While broken, Update returns early and never reaches the cash branch, so secCash
			// keeps its old value until the repair.
			if(destroy) {
				secDest = waitDest - ((ulong)(System.DateTime.Now.Ticks - (long)destroyTime) / (ulong)System.TimeSpan.TicksPerSecond);
                if (secDest < 0) {
					destroy = false;
					brokenATM.SetActive (false);
					atm.SetActive (true);
					// Repair restores full HP; the cash countdown resumes on the next frame.
					curHP = hp;
				} else {
					return;
				}
			} else if(cashes) {
				secCash = waitCash - ((ulong)(System.DateTime.Now.Ticks - (long)lastCashTime) / (ulong)System.TimeSpan.TicksPerSecond);
                if (secCash < 0) {
					cashes = false;
				}
			}
		}

		/// <summary>
		/// Pays without checking any wait; ATMMessage is the path that checks them.
		/// </summary>
		public void GiveMoney () {
			PlayerManager.inst.TakeMoney ((int)cashMoney);
            lastCashTime = (ulong)System.DateTime.Now.Ticks;
            PlayerPrefs.SetString ("LastCash" + ID.ToString(), lastCashTime.ToString());
			cashes = true;
		}

		public void ATMMessage () {
			if(destroy) {
				// When the machine is both broken and on cash cooldown, the broken message wins.
				PlayerManager.inst.TextMessage (4f, "ATM is broken, wait " + CheckTime (0), true);
			} else if (cashes) {
				PlayerManager.inst.TextMessage (4f, "No money on the account, wait " + CheckTime(1), true);
			} else {
				RateGameTimer.inst.StartRatePanel ();
				PlayerManager.inst.TextMessage (4f, "Received cash +" + cashMoney.ToString (), true);
				GiveMoney ();
			}
		}

		string CheckTime (int id) {
			string retString = string.Empty;
			switch (id) {
			case 0:
				// Shows seconds as minutes and seconds; for example, 350.7 gives 05m 50s.
				retString = ((int)secDest / 60).ToString ("00") + "m " + ((int)secDest % 60).ToString ("00") + "s";
				break;
			case 1:
				retString = ((int)secCash / 60).ToString ("00") + "m " + ((int)secCash % 60).ToString ("00") + "s";
				break;
			}
			return retString;
		}
	}
}
