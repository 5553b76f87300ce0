/*
 * Loads saved settings into the UI controls at start and applies graphics quality and mixer
 * levels. The handlers below save each change to PlayerPrefs; quality and volumes also take effect
 * at once, while render distance, traffic counts and sensitivity are only stored.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace MyTPS.MainMenu {
	public class SettingsMenu : MonoBehaviour {

		public AudioMixer mixer;

		[Space (10)]
		public Dropdown graph;
		public Slider sens;
		public Slider music;
		public Slider SFX;
		public Slider vehTraf;
		public Slider humTraf;
		public Slider rend;

		void Start () {
			// Defaults on first run: sensitivity 0.01, "TrV" 7, "TrP" 20, render distance 500,
			// quality level 0 and both volumes -5.
			sens.value = PlayerPrefs.GetFloat ("Sens", 0.01f);
			vehTraf.value = PlayerPrefs.GetInt ("TrV", 7);
			humTraf.value = PlayerPrefs.GetInt ("TrP", 20);
			rend.value = PlayerPrefs.GetFloat ("Rend", 500f);

			QualitySettings.SetQualityLevel (PlayerPrefs.GetInt("Graph", 0), true);
			// Setting a Dropdown's or Slider's value invokes its onValueChanged, so any handler
			// below wired to that control saves the loaded value again.
			graph.value = PlayerPrefs.GetInt("Graph", 0);

			mixer.SetFloat ("SFX", PlayerPrefs.GetFloat("SFX", -5));
			// The "UI" mixer parameter follows the SFX setting; it has no key of its own.
			mixer.SetFloat ("UI", PlayerPrefs.GetFloat("SFX", -5));
			SFX.value = PlayerPrefs.GetFloat ("SFX", -5);

			mixer.SetFloat ("Music", PlayerPrefs.GetFloat("Music", -5));
			music.value = PlayerPrefs.GetFloat("Music", -5);
		}

		public void GraphLevel (int value) {
			QualitySettings.SetQualityLevel(value, true);
			PlayerPrefs.SetInt ("Graph", value);
		}

		public void RenderDistance (float f) {
			PlayerPrefs.SetFloat ("Rend", f);
		}

		public void TrafficVehicle (float value) {
			// The slider's float is truncated when stored; for example, 7.9 is saved as 7.
			PlayerPrefs.SetInt ("TrV", (int)value);
		}

		public void TrafficPeople (float value) {
			PlayerPrefs.SetInt ("TrP", (int)value);
		}
		 
		/// <summary>
		/// The slider value goes straight into both exposed mixer parameters with no conversion.
		/// </summary>
		public void SFXVolume (float f) {
			PlayerPrefs.SetFloat ("SFX", f);
			mixer.SetFloat ("SFX", f);
			mixer.SetFloat ("UI", f);
		}

		public void MusicVolume (float f) {
			mixer.SetFloat ("Music", f);
			PlayerPrefs.SetFloat ("Music", f);
		}

		public void TouchSensitivity (float f) {
			PlayerPrefs.SetFloat ("Sens", f);
		}
	}
}
