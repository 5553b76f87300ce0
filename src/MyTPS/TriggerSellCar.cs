/*
 * A trigger that hands a player-driven vehicle to TheftTimer.SellCar, passing true for a car and
 * false for a bike.
 */
using UnityEngine;

namespace MyTPS
{

    public class TriggerSellCar : MonoBehaviour
    {
        public TheftTimer tt;

        private void OnTriggerEnter(Collider other)
        {
            if (other.transform.root.CompareTag("Vehicle"))
                if (other.transform.root.GetComponent<AIVehicle>())
                    if (other.transform.root.GetComponent<AIVehicle>().vehicleStatus == VehicleStatus.Player)
                    {
                        // If a vehicle had both components, the second call would find sell
                        // already set, because StartCoroutine runs SellCarIE up to its first yield
                        // before returning.
                        if (other.transform.root.GetComponent<CarComponents>())
                        {
                            tt.SellCar(true, other.transform.root.gameObject);
                        }
                        if (other.transform.root.GetComponent<BikeComponents>())
                        {
                            tt.SellCar(false, other.transform.root.gameObject);
                        }

                    }
        }
    }
}
