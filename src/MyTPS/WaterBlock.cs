/*
 * Water kills what stays in its trigger: a GG-tagged character more than 1.5 units below the
 * water's position takes a 999 explosion hit, and a vehicle whose root has VehicleHit is hit for
 * 9999, each logging a death_from_water event. ATMTrigger calls ATMMessage on its parent ATM when
 * a GG collider enters.
 */
using UnityEngine;
using UnityEngine.Analytics;

namespace MyTPS
{
    public class Water : MonoBehaviour
    {
        private void OnTriggerStay(Collider other)
        {
            // Measured from this object's pivot down to the other's, e.g. water at y 10 and player
            // at y 8 gives 2, which is deep enough.
            float depthGG = transform.position.y - other.transform.position.y;

            if (other.CompareTag("GG"))
            {
                if (depthGG > 1.5f)
                {
                    other.GetComponent<StatesManager>().ExplosionHit(999, false, false);
                    // analytics
                    Analytics.CustomEvent("death_from_water");
                }
            }

            if (other.CompareTag("Vehicle"))
            {
                // If the player sits in the first seat while getting in or out, they are pulled
                // out at once before the vehicle is hit.
                if (other.transform.root.GetComponent<CarComponents>()
                    && other.transform.root.GetComponent<CarComponents>().sitPoint[0].childCount != 0
                    && other.transform.root.GetComponent<CarComponents>().sitPoint[0].GetChild(0).CompareTag("GG")
                    && PlayerManager.inst.player.GetComponent<DriveVehicle>().gettingIntoOut == true)
                {
                    PlayerManager.inst.player.GetComponent<DriveVehicle>().FastOut();
                }

                if (other.transform.root.GetComponent<VehicleHit>())
                {
                    other.transform.root.GetComponent<VehicleHit>().HitVehicle(9999, null, false, false);

                    // analytics
                    Analytics.CustomEvent("death_from_water");
                }
            }
        }
    }
}

public class ATMTrigger : MonoBehaviour
{
    MyTPS.ATM atm;

    private void Awake()
    {
        atm = GetComponentInParent<MyTPS.ATM>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("GG"))
        {
            atm.ATMMessage();
        }
    }
}
