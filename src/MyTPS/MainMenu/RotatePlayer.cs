/*
 * Turns the menu character around Y from the horizontal axis, using a 0.1 dead zone and smoothing.
 * The smoothed value also drives the animator's "rotate" float.
 */
using UnityEngine;
using CnControls;

namespace MyTPS.MainMenu {
	public class RotatePlayer : MonoBehaviour {

		public Animator anima;
		public float speedRotate;

		float rotate;
		float mRotate;
		bool anim = true;

		void Update () {
			if (CnInputManager.GetAxis ("Horizontal") > 0.1f || CnInputManager.GetAxis ("Horizontal") < -0.1f) {
				rotate = CnInputManager.GetAxis ("Horizontal");
				rotate = Mathf.Clamp (rotate, -1, 1);
			}
			else {
				rotate = 0;
			}
			// Eases toward the target at rate 5; at 60 fps each frame closes about 8% of the gap.
			mRotate = Mathf.Lerp (mRotate, rotate, Time.deltaTime * 5);
			anima.SetFloat ("rotate", mRotate);
			transform.Rotate (Vector3.up * mRotate * speedRotate * Time.deltaTime);
		}

		public void Anim () {
			anim = !anim;
		}
	}
}
