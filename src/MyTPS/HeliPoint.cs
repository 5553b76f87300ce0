/*
 * Turns this point toward the DriveVehicle each frame and, when an object whose root is tagged
 * Vehicle enters its trigger, flags the point as reached in RepeatMissionManager.
 */
using UnityEngine;

namespace MyTPS
{
    public class HeliPoint : MonoBehaviour
    {
        public int misID;
        public int pointID;
        Transform player;
        void Start()
        {
            player = FindObjectOfType<DriveVehicle>().transform;
        }
        void Update()
        {
            transform.LookAt(player);
        }
        void OnTriggerEnter(Collider other)
        {
            // Checking the root tag lets a collider on any child part of the vehicle count.
            if (other.transform.root.CompareTag("Vehicle"))
            {
                RepeatMissionManager.inst.missions_HeliPoints[misID].mis_helic_points[pointID] = true;
            }
        }
    }
}
