/*
 * Runs the dialogue panel as a singleton. StartDialoge loads the first page, slides the panel up
 * and types the text one character at a time. TouchScreen takes taps: a tap while typing shows the
 * whole page, and a tap after that moves on. After the last page the panel slides down and the
 * Dialoge's endDial fires. Every wait uses real time, so dialogue runs while time scale is 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

namespace MyTPS {
	public class DialogeSystem : MonoBehaviour {

		/// <summary>
		/// Set in Awake, so the last instance to wake is the one Mission reaches through this
		/// field.
		/// </summary>
		public static DialogeSystem inst;
		[HideInInspector]
		public Dialoge currentDialoge;

		public Animator dialogeUI;
		public Text nameNPS;
		public Text textDialoge;
		public Image portrait;
		public AudioClip ringPhone;
		public GameObject arrow;

		[Space (10)]
		public float timeNext = 0.05f;

		/// <summary>
		/// Index of the page on screen.
		/// </summary>
		int currentMsg;
		/// <summary>
		/// Cleared on every accepted tap and set again 0.05 s later, so one tap can't both finish a
		/// page and move to the next.
		/// </summary>
		bool canTouch;
		/// <summary>
		/// True once the current page's full text is shown.
		/// </summary>
		bool done;

		void Awake () {
			inst = this;
		}

		public void StartDialoge (Dialoge dial) {
			currentDialoge = dial;
			nameNPS.text = currentDialoge.pages [0].nameNPS;
			textDialoge.text = string.Empty;
			// idSprite indexes the shared portraits list, so it must be within that list.
			portrait.sprite = currentDialoge.portraits [currentDialoge.pages [0].idSprite];
			currentMsg = 0;
			canTouch = false;
			StartCoroutine ("StartDialogeIE");
		}

		IEnumerator StartDialogeIE () {
			dialogeUI.gameObject.SetActive(true);
			dialogeUI.Play("Up");
			// Gives the "Up" animation time to play before any text appears.
			yield return new WaitForSecondsRealtime (0.5f);
			if (currentDialoge.pages [0].anim) {
				StartCoroutine ("Ding");
			} else {
				StartCoroutine ("AnimateText");
				yield return new WaitForSecondsRealtime (0.05f);
				canTouch = true;
			}
		}

		IEnumerator AnimateText () {
			AudioManager.inst.TextAudio(true);
			done = false;
			int i = 0;
			// Each page starts with four spaces; the skip path in TouchScreen adds the same prefix
			// so both paths show the same text.
			textDialoge.text = "    ";
			// An empty text finishes at once and shows the arrow.
			while (i < currentDialoge.pages [currentMsg].text.Length) {
				textDialoge.text += currentDialoge.pages [currentMsg].text [i++];
				yield return new WaitForSecondsRealtime (timeNext);
			}
			arrow.SetActive (true);
			done = true;
			AudioManager.inst.TextAudio(false);
		}

		public void TouchScreen () {
			if (canTouch) {
				canTouch = false;
				AudioManager.inst.Click ();
				if (done) {
					arrow.SetActive (false);
					currentMsg++;
					// After the last page canTouch stays false, so taps are ignored until the next
					// StartDialoge.
					if (currentMsg == currentDialoge.pages.Count) {
						dialogeUI.Play ("Down");
						StartCoroutine ("EndDialoge");
					} else {
						portrait.sprite = currentDialoge.portraits [currentDialoge.pages [currentMsg].idSprite];
						nameNPS.text = currentDialoge.pages [currentMsg].nameNPS;
						textDialoge.text = string.Empty;
						if (currentDialoge.pages [currentMsg].anim) {
							StartCoroutine ("Ding");
						}
						else {
							StartCoroutine ("AnimateText");
							// Allows taps again after 0.05 s; a tap while typing then skips to the
							// full text.
							StartCoroutine("CantTouchThis");
						}
					}
				} else {
					// Tap while typing: stops the typing coroutine by name and shows the full
					// page; the next tap moves on.
					StopCoroutine ("AnimateText");
					AudioManager.inst.TextAudio(false);
					textDialoge.text = "    " + currentDialoge.pages [currentMsg].text;
					done = true;
					arrow.SetActive (true);
					StartCoroutine ("CantTouchThis");
				}
			}
		}

		/// <summary>
		/// Plays the ring sound and "Ding" animation, then types the page. Used when a page has
		/// anim set.
		/// </summary>
		IEnumerator Ding () {
			dialogeUI.Play ("Ding");
            AudioManager.inst.ActionSound(ringPhone, 0.9f);
            yield return new WaitForSecondsRealtime (0.4f);
			StartCoroutine ("AnimateText");
			yield return new WaitForSecondsRealtime (0.05f);
			canTouch = true;
		}

		IEnumerator CantTouchThis () {
			yield return new WaitForSecondsRealtime (0.05f);
			canTouch = true;
		}

		/// <summary>
		/// Lets the "Down" animation play before the panel hides; endDial must be assigned.
		/// </summary>
		IEnumerator EndDialoge () {
			yield return new WaitForSecondsRealtime (0.5f);
			currentDialoge.endDial.Something ();
			dialogeUI.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Dialogue asset. Pages show in list order, they pick portraits by index, and endDial runs
	/// when the last page closes.
	/// </summary>
	[CreateAssetMenu (menuName = "Mission/Dialoge")]
	public class Dialoge : ScriptableObject {
		
		[System.Serializable]
		public class Page {
			public string text;
			public int idSprite;
			public string nameNPS;
			/// <summary>
			/// When true, the ring and "Ding" animation play before this page types out.
			/// </summary>
			public bool anim;
		}

		public List<Page> pages;
		public List<Sprite> portraits;
		public Events.EventSystem endDial;

	}
}
