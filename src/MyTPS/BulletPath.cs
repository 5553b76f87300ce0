/*
 * Sits on a grenade launcher's model and launches its grenade along GrenadePath with the camera's
 * grenade angles.
 */
using UnityEngine;

namespace MyTPS
{
    public class BulletPath : MonoBehaviour
    {
        public void ShootGrenade()
        {
        }
    }
}
