/*
 * Sits on the car to be stolen. The first time the player takes control of it, Update swaps its
 * minimap marker for the current mission's garage door and points the navigation arrow at the
 * door. If the car is destroyed while the player transform has no parent and the mission is not
 * stopped, the player dies.
 */
using UnityEngine;

namespace MyTPS
{
    public class CarSafe : MonoBehaviour
    {
        private bool remove;
        private AIVehicle aiv;
        public int ID;


        private void Start()
        {
            remove = false;
            aiv = GetComponent<AIVehicle>();
        }

        private void OnDestroy()
        {
            Minimap.inst.RemoveObject(transform);
            if (GameManager.instance.player.parent == null && !RepeatMissionManager.inst.missionStop)
            {
                PlayerManager.inst.Death();
            }
        }

        private void Update()
        {
            // remove makes the swap run only on the first frame the vehicle is player-driven.
            if (!remove && aiv.vehicleStatus == VehicleStatus.Player)
            {
                remove = true;
                Minimap.inst.RemoveObject(transform);
                // ID selects the entry in whichever list matches the running mission type. Any
                // other type leaves the minimap and the arrow unchanged.
                switch (RepeatMissionManager.inst.currentMission.repeatMission)
                {
                    case RepeatMissions.CarTheftOnPoint:
                        Minimap.inst.AddObject(RepeatMissionManager.inst.missions_CarTheft[ID].cartheft_door.transform, 4);
                        NavigationArrow.inst.target = RepeatMissionManager.inst.missions_CarTheft[ID].cartheft_door.transform;
                        break;
                    case RepeatMissions.CarTheftUnderway:
                        Minimap.inst.AddObject(RepeatMissionManager.inst.missions_CarTheft_Way[ID].cartheft_door.transform, 4);
                        NavigationArrow.inst.target = RepeatMissionManager.inst.missions_CarTheft_Way[ID].cartheft_door.transform;
                        break;
                }
            }
        }
    }
}
