/*
 * Sizes a vertical stack of child buttons once. Each child's height becomes 0.6 of its width, and
 * this object's height becomes the sum of those heights plus padding.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeightFromWidth : MonoBehaviour {

	bool trig;
	List<RectTransform> buttons;
	float height;

	void Awake () {
		buttons = new List<RectTransform>();
		for (int i = 0; i < transform.childCount; i++) {
			buttons.Add (transform.GetChild (i).GetComponent <RectTransform>());
		}
	}
	void Update () {
		// Runs only on the first Update, so size changes to the children made later are never
		// measured again.
		if (!trig) {
			trig = true;
			for (int i = 0; i < buttons.Count; i++) {
				buttons [i].sizeDelta = new Vector2 (buttons [i].sizeDelta.x, buttons [i].sizeDelta.x * 0.6f);
				height += buttons [i].sizeDelta.x * 0.6f;
			}
			// Adds 4 units of padding plus 1 unit per gap between buttons; for example, three
			// buttons 100 wide give 180 + 4 + 2 = 186.
			height = height + 4 + (buttons.Count - 1);
			RectTransform rt = GetComponent <RectTransform> ();
			rt.sizeDelta = new Vector2 (rt.sizeDelta.x, height);
		}
	}
}
