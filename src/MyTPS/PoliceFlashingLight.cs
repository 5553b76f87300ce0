/*
 * Switches a sprite between red and blue every half second of scaled time. It starts blue, and the
 * first switch shows red.
 */
using UnityEngine;

namespace MyTPS {
	public class PoliceFlashingLight : MonoBehaviour {

		public Color blue;
		public Color red;

		SpriteRenderer spr;

		float time;
		bool inBlue;

		void Start () {
			spr = GetComponent<SpriteRenderer>();
			spr.color = blue;
			inBlue = false;
		}

		void Update () {
			time = time + Time.deltaTime;
			if(time > 0.5f) {
				time = 0;
				// inBlue is true while red is showing, so the ternary picks the colour that isn't
				// on screen.
				spr.color = (inBlue)?blue:red;
				inBlue = !inBlue;
			}
		}
	}
}
