/*
 * Sits on the root of a car, bike, tank, helicopter or ATM and hands a hit to whichever of them is
 * there: AIVehicle, Tank, Helicopter or ATM.
 */
using UnityEngine;

namespace MyTPS
{
    public class VehicleHit : MonoBehaviour
    {
        public void HitVehicle(float damage, Transform shooter, bool fromGG, bool explosion)
        {
            AIVehicle vehicle = GetComponent<AIVehicle>();
            if (vehicle)
            {
                vehicle.HitVehicle(damage, shooter, fromGG);
            }
            Tank tank = GetComponent<Tank>();
            if (tank)
            {
                tank.HitVehicle(damage);
            }
            Helicopter helicopter = GetComponent<Helicopter>();
            if (helicopter)
            {
                helicopter.OnHit(damage);
            }
            ATM atm = GetComponent<ATM>();
            if (atm)
            {
                atm.HitATM(damage);
            }
        }
    }
}
