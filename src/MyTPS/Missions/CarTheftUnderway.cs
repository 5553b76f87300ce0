/*
 * Car-theft mission data that adds a list of drivers to the shared CarTheft fields.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MyTPS.Missions
{
    [System.Serializable]
    public class CarTheftUnderway : CarTheft
    {
        public List<GameObject> cartheft_drivers;
    }
}
