/*
 * Holds a car's inspector-assigned doors, seats, crash sounds and camera settings, and each frame
 * shows or hides the second door's exit to match whether the first seat is occupied.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarComponents : MonoBehaviour
{
    public List<Door> doors;
    public List<Transform> sitPoint;
    public AudioClip[] deathSoundClips;
    public CameraViewSetting cameraViewSetting;
    public bool block;

    [System.Serializable]
    public class CameraViewSetting
    {
        public List<Transform> cameraViews;
        public float distance = 5;
        public float height = 1;
        public float Angle = 20;
    
    }

    void Update()
    {
        // While block is set, the exit keeps whatever active state it last had.
        if(block) return;
        if (doors.Count > 1)
        {
            // Occupied means anything is parented under the first seat's transform, so sitPoint
            // must not be empty.
            if (sitPoint[0].childCount != 0)
            {
                doors[1].exit.gameObject.SetActive(false);
            }
            else
            {
                doors[1].exit.gameObject.SetActive(true);
            }
        }
    }
}
