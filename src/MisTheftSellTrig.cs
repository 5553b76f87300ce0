/*
 * Raises the mission manager's trig flag when a player-driven vehicle enters.
 */
using MyTPS;
using UnityEngine;

public class MisTheftSellTrig : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.root.CompareTag("Vehicle"))
            if (other.transform.root.GetComponent<MyTPS.AIVehicle>())
                if (other.transform.root.GetComponent<MyTPS.AIVehicle>().vehicleStatus == MyTPS.VehicleStatus.Player)
                {
                    MyTPS.RepeatMissionManager.inst.trig = true;
                }
    }
}
