/*
 * Casts a shot ray that ignores triggers, sets s to true on a hit and returns the hit, which is
 * default on a miss.
 */
using UnityEngine;

namespace MyTPS
{
    public static class Ballistics
    {
        public static RaycastHit RaycastShoot(Vector3 o, Vector3 d, float r, ref bool s, LayerMask lm)
        {
            // r serves as both the ray length and the debug draw duration.
            Debug.DrawRay(o, d, Color.red, r);
            RaycastHit hit;
            if (Physics.Raycast(o, d, out hit, r, lm, QueryTriggerInteraction.Ignore))
            {
                s = true;
            }
            return hit;
        }
    }
}
