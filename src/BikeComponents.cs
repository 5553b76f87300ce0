/*
 * Holds a bike's inspector-assigned handle triggers, seat point, crash sounds and camera view
 * settings, and has no per-frame behaviour of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class BikeComponents : MonoBehaviour
{
    public Transform leftHandleTrigger;

    public Transform rightHandleTrigger;

    public Transform sitPoint;
    
    public AudioClip[] deathSoundClips;
    public CameraViewSetting cameraViewSetting;

    [System.Serializable]
    public class CameraViewSetting
    {
        public List<Transform> cameraViews;
        public float distance = 5;
        public float height = 1;
        public float Angle = 20;
    }

}
