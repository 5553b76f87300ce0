/*
 * A checkpoint of a car-points mission. When a player-driven vehicle enters, it marks entry
 * pointID of mission misID as reached.
 */
using UnityEngine;

namespace MyTPS
{
    public class CarPoint : MonoBehaviour
    {
        public int misID;
        public int pointID;
        private void OnTriggerEnter(Collider other)
        {
            if (other.transform.root.CompareTag("Vehicle"))
                if (other.transform.root.GetComponent<AIVehicle>())
                    if (other.transform.root.GetComponent<AIVehicle>().vehicleStatus == VehicleStatus.Player)
                    {
                        // Both indices must lie within their lists, or this assignment throws.
                        RepeatMissionManager.inst.missions_CarPoints[misID].mis_carpoints_points[pointID] = true;
                    }
        }
    }
}
