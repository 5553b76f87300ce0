/*
 * Pulses the panel's scale between about 1 and 1.15 using unscaled time, so it keeps moving while
 * time scale is 0. A click closes the parent object, but clicks are ignored for the first half
 * second after the panel is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class HelpPanel : MonoBehaviour, IPointerClickHandler {

	bool touch;
	RectTransform rt;
	bool down;

	void Start () {
		rt = GetComponent<RectTransform>();
		down = false; 
	}

	void Update () {
		float step = Time.unscaledDeltaTime;
		// Caps the step at 0.017 s, so one long frame can't push the scale far past either bound.
		// At 0.5 per second, one swing from 1 to 1.15 takes about 0.3 s.
		if (step > 0.017f) {
			step = 0.017f;
		}
		if (rt.localScale.x < 1) {
			down = false;
		}
		if (rt.localScale.x > 1.15f) {
			down = true;
		}
		if (!down) {
			rt.localScale = rt.localScale + Vector3.one * step * 0.5f;
		} else {
			rt.localScale = rt.localScale - Vector3.one * step * 0.5f;
		}
	}

	void OnEnable () {
		touch = false;
		StartCoroutine ("Wait");
	}

	IEnumerator Wait () {
		yield return new WaitForSeconds (0.5f);
		touch = true;
	}

    public void OnPointerClick(PointerEventData eventData) {
        if (touch) {
            AudioManager.inst.Click();
            transform.parent.gameObject.SetActive(false);
        }
    }
}
