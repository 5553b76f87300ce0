/*
 * Turns its GameObject off after lifetime seconds of scaled time, counting again each time it is
 * enabled. Disabling stops the count and resets it, so the next enable waits a full lifetime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MyTPS {
	public class Deactivating : MonoBehaviour {

		public float lifetime;

		float time;

		void OnEnable () {
			StartCoroutine ("Deact");
		}

		IEnumerator Deact () {
			while(time < lifetime){
				time += Time.deltaTime;
				yield return null;
			}
			gameObject.SetActive (false);
		}

		void OnDisable () {
			StopAllCoroutines ();
			time = 0;
		}
	}
}
