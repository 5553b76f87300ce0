/*
 * Opens the sale garage door through TheftTimer when the player drives in while neither a repeat
 * mission nor another mission is running. It closes the door when that same collider leaves, or
 * when the vehicle stops being player-driven while inside.
 */
using UnityEngine;

namespace MyTPS
{
    public class TriggerTheftCar : MonoBehaviour
    {
        public TheftTimer tt;
        AIVehicle veh;
        Collider col;

        private void OnTriggerEnter(Collider other)
        {
            if (!RepeatMissionManager.inst.missionOn)
                if (!MissionController.inst.missionInProgress)
                    if (other.transform.root.CompareTag("Vehicle"))
                        if (other.transform.root.GetComponent<AIVehicle>())
                            if (other.transform.root.GetComponent<AIVehicle>().vehicleStatus == VehicleStatus.Player)
                            {
                                veh = other.transform.root.GetComponent<AIVehicle>();
                                // The collider is stored so that exit and stay react only to the
                                // collider that opened the door, not to other parts of the
                                // vehicle.
                                col = other;
                                tt.DoorUp();
                            }
        }
        private void OnTriggerExit(Collider other)
        {
            if (other == col)
            {
                tt.DoorDown();
                veh = null;
                col = null;
            }
        }
        private void OnTriggerStay(Collider other)
        {
            if (other == col)
            {
                // veh is set whenever col is, so it is not null here.
                if (veh.vehicleStatus != VehicleStatus.Player)
                {
                    tt.DoorDown();
                    veh = null;
                    col = null;
                }
            }
        }
    }
}
