/*
 * Replaces the vehicle asset's car controller (members first; the driving comes with the vehicles
 * work).
 */
using UnityEngine;

public class VehicleControl : MonoBehaviour
{
    [System.Serializable]
    public class CarSounds
    {
        public AudioSource openDoor;
        public AudioSource closeDoor;
    }

    public CarSounds carSounds;
    public bool stopCar;

    public void LongBrake() { }
    public void ShortBrake() { }
}
