/*
 * Turns the shop's item preview around the vertical axis with the CnControls axis "CNShopX",
 * adding each frame's input to a running angle that starts at 90 degrees.
 */
using UnityEngine;
using CnControls;

public class RotateItemShop : MonoBehaviour {

	float mouseX;
	float smoothX;
	float smoothXvelocity;
	float lookAngle;
	float lastLook;
	Quaternion offset;

	void Awake () {
		offset = transform.rotation;
		lookAngle = 90f;
	}

	void OnEnable () {
		// Brings back the rotation saved in Awake, but lookAngle keeps its total, so the next
		// nonzero input jumps to that stored angle.
		transform.rotation = offset;
	}

	void Update () {
		mouseX = CnInputManager.GetAxis ("CNShopX");
		lookAngle = lookAngle + mouseX;
		if (lastLook != lookAngle) {
			lastLook = lookAngle;
			transform.rotation = Quaternion.Euler (0, lookAngle, 0);
		}
	}
}
