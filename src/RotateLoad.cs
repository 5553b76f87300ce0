/*
 * Spins a loading icon at 40 degrees per second around Z using unscaled time, so it turns even
 * when time scale is 0.
 */
using UnityEngine;

public class RotateLoad : MonoBehaviour {

	void Update () {
		transform.Rotate (Vector3.forward * 40f * -Time.unscaledDeltaTime);
	}
}
