/*
 * Casts a shot ray that ignores triggers, sets isHit to true on a hit and returns the hit, which is
 * default on a miss.
 */
using UnityEngine;

namespace MyTPS
{
    public static class Ballistics
    {
        public static RaycastHit RaycastShoot(Vector3 origin, Vector3 direction, float range, ref bool isHit, LayerMask mask)
        {
            // range serves as both the ray length and the debug draw duration.
            Debug.DrawRay(origin, direction, Color.red, range);
            RaycastHit hit;
            if (Physics.Raycast(origin, direction, out hit, range, mask, QueryTriggerInteraction.Ignore))
            {
                isHit = true;
            }
            return hit;
        }
    }
}
