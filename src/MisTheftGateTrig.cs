/*
 * Opens and closes the garage door of one car-theft mission. ID picks the entry from the list that
 * matches the current mission type. Driving the assigned car in as the player raises the door and
 * stores the vehicle. Once that vehicle is no longer player-driven while still inside, the door
 * goes down.
 */
using MyTPS.Missions;
using UnityEngine;

public class MisTheftGateTrig : MonoBehaviour
{
    public int ID;
    public Transform car;
    private MyTPS.AIVehicle veh;
    void OnEnable()
    {
        // Clears the stored vehicle, so a re-enabled trigger needs a fresh qualifying entry before
        // it can lower the door.
        veh = null;
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.transform.root == car && other.transform.root.GetComponent<MyTPS.AIVehicle>().vehicleStatus == MyTPS.VehicleStatus.Player)
        {
            switch (MyTPS.RepeatMissionManager.inst.currentMission.repeatMission)
            {
                case RepeatMissions.CarTheftOnPoint:
                    MyTPS.RepeatMissionManager.inst.missions_CarTheft[ID].DoorUp();
                    break;
                case RepeatMissions.CarTheftUnderway:
                    MyTPS.RepeatMissionManager.inst.missions_CarTheft_Way[ID].DoorUp();
                    break;
            }
            veh = other.transform.root.GetComponent<MyTPS.AIVehicle>();
        }
    }
    void OnTriggerStay(Collider other)
    {
        // veh is set only after a qualifying entry, so a car that was never driven in cannot close
        // the door.
        if (other.transform.root == car && veh != null && veh.vehicleStatus != MyTPS.VehicleStatus.Player)
        {
            switch (MyTPS.RepeatMissionManager.inst.currentMission.repeatMission)
            {
                case RepeatMissions.CarTheftOnPoint:
                    MyTPS.RepeatMissionManager.inst.missions_CarTheft[ID].DoorDown();
                    break;
                case RepeatMissions.CarTheftUnderway:
                    MyTPS.RepeatMissionManager.inst.missions_CarTheft_Way[ID].DoorDown();
                    break;
            }

        }
    }
}
