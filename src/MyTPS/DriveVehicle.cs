/*
 * Sits on the player and is the one part that gets the player in and out of cars, bikes,
 * helicopters and tanks.
 */
using UnityEngine;

namespace MyTPS
{
    public class DriveVehicle : MonoBehaviour
    {
        public enum Vehicle { Car, Heli, Tank }

        public delegate void InOutDelegate(bool inCar);
        public event InOutDelegate inOutEvent;

        [HideInInspector]
        public bool gettingIntoOut;

        public void Init()
        {
        }

        public void FastIn(Vehicle vehicle, GameObject go)
        {
        }

        public void FastOut()
        {
        }

        public void DeathInCar()
        {
        }
    }
}
