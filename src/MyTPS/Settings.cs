/*
 * Loads, applies and saves player options through PlayerPrefs: graphics quality with per-renderer
 * shadow casting for the city, camera cull distance, traffic caps on GameManager, camera
 * sensitivity and mixer volumes. Init needs GameManager.instance to exist, and it fills the city
 * renderer list that GraphLevel walks, so it must run before GraphLevel. OpenSettings takes a
 * snapshot of four controls so that Cancel can put them back, and SaveChange reapplies and saves
 * them. The pause menu keeps the SFX group muted, so the SFX slider changes only the UI group plus
 * a cached level that SFXVolumeInGame applies when play resumes.
 */
namespace MyTPS
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Audio;

    public class Settings : MonoBehaviour
    {
        /// <summary>
        /// Last chosen SFX level, cached so SFXVolumeInGame can restore it after the pause menu
        /// mutes the SFX group.
        /// </summary>
        float SFXvolume;
        public CameraHandler camHandler;
        public GameObject settings;
        public AudioMixer mixer;
        public Light sun;
        public WeldeRo.PerLayerCulling cam;
        /// <summary>
        /// City mesh renderers collected once in Init; entries destroyed later compare equal to
        /// null and are skipped.
        /// </summary>
        List<MeshRenderer> renderCity;
        public GameObject city;
        [Space(10)]
        public Dropdown graph;
        public Slider sens;
        public Slider music;
        public Slider SFX;
        public Slider vehTraf;
        public Slider humTraf;
        public Slider rend;

        public void Init()
        {
            renderCity = new List<MeshRenderer>();
            foreach (var r in city.GetComponentsInChildren<MeshRenderer>())
            {
                renderCity.Add(r);
            }
            camHandler.rotateSpeed = PlayerPrefs.GetFloat("Sens", 0.01f);
            sens.value = camHandler.rotateSpeed;
            GameManager.instance.maxVehicles = PlayerPrefs.GetInt("TrV", 7);
            vehTraf.value = GameManager.instance.maxVehicles;
            GameManager.instance.maxHumans = PlayerPrefs.GetInt("TrP", 20);
            humTraf.value = GameManager.instance.maxHumans;
            rend.value = PlayerPrefs.GetFloat("Rend", 500);
            // Every culling layer except the one named Back takes the saved distance, which
            // defaults to 500.
            foreach (var layer in cam.layerCullInfos)
            {
                if (layer.layerName != "Back")
                    layer.cullDistance = rend.value;
            }
            // The second argument also applies the expensive quality changes at once.
            QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("Graph", 0), true);
            graph.value = PlayerPrefs.GetInt("Graph", 0);
            // Set after the quality change so the sun's shadow resolution follows the new level.
            sun.shadowResolution = UnityEngine.Rendering.LightShadowResolution.FromQualitySettings;
            foreach (var rc in renderCity)
            {
                if (rc == null)
                    continue;
                // Levels 0 and 1 turn city shadows off and levels 2 and 3 turn them on; any other
                // index leaves each renderer as it was.
                switch (PlayerPrefs.GetInt("Graph", 0))
                {
                    case 0:
                        rc.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                        break;
                    case 1:
                        rc.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                        break;
                    case 2:
                        rc.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
                        break;
                    case 3:
                        rc.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
                        break;
                    default:
                        break;
                }
            }
        }

        void Start()
        {
            // One saved SFX value, default -5, drives both the SFX and UI mixer groups as well as
            // the slider.
            mixer.SetFloat("SFX", PlayerPrefs.GetFloat("SFX", -5));
            mixer.SetFloat("UI", PlayerPrefs.GetFloat("SFX", -5));
            SFXvolume = PlayerPrefs.GetFloat("SFX", -5);
            SFX.value = PlayerPrefs.GetFloat("SFX", -5);
            mixer.SetFloat("Music", PlayerPrefs.GetFloat("Music", -5));
            music.value = PlayerPrefs.GetFloat("Music", -5);
        }

        public void GraphLevelBtn(int value)
        {
        }

        /// <summary>
        /// Applies the same shadow rules as Init, but with the new value, which is saved straight
        /// away.
        /// </summary>
        public void GraphLevel(int value)
        {
            QualitySettings.SetQualityLevel(value, true);
            PlayerPrefs.SetInt("Graph", value);
            sun.shadowResolution = UnityEngine.Rendering.LightShadowResolution.FromQualitySettings;
            foreach (var rc in renderCity)
            {
                if (rc != null)
                {
                    switch (value)
                    {
                        case 0:
                            rc.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                            break;
                        case 1:
                            rc.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                            break;
                        case 2:
                            rc.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
                            break;
                        case 3:
                            rc.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        public void RenderDistanceBtn(float f)
        {
        }

        public void RenderDistance(float f)
        {
            // Back is skipped here as well, so it keeps its own cull distance.
            foreach (var layer in cam.layerCullInfos)
            {
                if (layer.layerName != "Back")
                    layer.cullDistance = f;
            }
            PlayerPrefs.SetFloat("Rend", f);
        }

        public void TrafficVehicleBtn(float value)
        {
        }

        public void TrafficVehicle(float value)
        {
            // The slider value is truncated, so 7.9 becomes 7 vehicles.
            GameManager.instance.maxVehicles = (int)value;
            PlayerPrefs.SetInt("TrV", (int)value);
        }

        public void TrafficPeopleBtn(float value)
        {
        }

        public void TrafficPeople(float value)
        {
            GameManager.instance.maxHumans = (int)value;
            PlayerPrefs.SetInt("TrP", (int)value);
        }

        public void SFXVolume(float f)
        {
            // Only the UI group changes now; the SFX group stays as the pause menu set it until
            // SFXVolumeInGame runs.
            SFXvolume = f;
            PlayerPrefs.SetFloat("SFX", f);
            mixer.SetFloat("UI", SFXvolume);
        }

        public void MusicVolume(float f)
        {
            mixer.SetFloat("Music", f);
            PlayerPrefs.SetFloat("Music", f);
        }

        public void TouchSensitivity(float f)
        {
            camHandler.rotateSpeed = f;
            PlayerPrefs.SetFloat("Sens", f);
        }

        public void SFXVolumeInGame()
        {
            mixer.SetFloat("SFX", SFXvolume);
        }

        /// <summary>
        /// Values captured by OpenSettings for Cancel to restore.
        /// </summary>
        float mVehTraf;
        float mHumTraf;
        float mRend;
        int mGraph;

        public void OpenSettings()
        {
            UnityEngine.Analytics.Analytics.CustomEvent("settings_btn");
            mVehTraf = vehTraf.value;
            mHumTraf = humTraf.value;
            mRend = rend.value;
            mGraph = graph.value;
            settings.SetActive(true);
            AudioManager.inst.Click();
        }

        /// <summary>
        /// Reapplies and saves only the four controls that Cancel can revert; volume and
        /// sensitivity are outside this set.
        /// </summary>
        public void SaveChange()
        {
            GraphLevel(graph.value);
            RenderDistance(rend.value);
            TrafficVehicle(vehTraf.value);
            TrafficPeople(humTraf.value);
            settings.SetActive(false);
            AudioManager.inst.Click();
        }

        public void Cancel()
        {
            // Only the four snapshotted controls are put back; changes to volume and sensitivity
            // remain.
            graph.value = mGraph;
            rend.value = mRend;
            humTraf.value = mHumTraf;
            vehTraf.value = mVehTraf;
            settings.SetActive(false);
            AudioManager.inst.Click();
        }
    }
}
