/*
 * Parking zone built from child box triggers, each carrying a TriggerPlace that reports changes
 * through Triggered. The MissionController is told the player's car is in place only when every
 * box is triggered; any other count reports it out of place. The zone is listed on the minimap
 * while enabled.
 */
using UnityEngine;
using MyTPS.Missions;

namespace MyTPS
{
    public class StopPlace : MonoBehaviour
    {
        public BoxCollider[] boxCollider;
        public Transform playerCar;

        MissionController missionController;
        void Awake()
        {
            // Each collected BoxCollider, including ones on children, needs a TriggerPlace,
            // because Reset and Triggered read it from every box.
            boxCollider = GetComponentsInChildren<BoxCollider>();
            missionController = FindObjectOfType<MissionController>();
        }
        private void OnEnable()
        {
            Reset();
            // The car is looked up again on each enable, as the root of the object tagged GG.
            playerCar = GameObject.FindGameObjectWithTag("GG").transform.root;
            Minimap.inst.AddObject(transform, 3);
        }
        private void OnDisable()
        {
            Minimap.inst.RemoveObject(transform);
        }
        void Reset()
        {
            foreach (BoxCollider box in boxCollider)
            {
                box.GetComponent<TriggerPlace>().Reset();
            }
        }
        void Triggered(bool triggered)
        {
            int triggeredCount = 0;
            foreach (BoxCollider box in boxCollider)
            {
                if (box.GetComponent<TriggerPlace>().triggered)
                {
                    triggeredCount++;
                }
            }
            // With three boxes, two triggered reports out of place and all three report in place.
            if (triggeredCount == boxCollider.Length)
                missionController.PlayerCarInPlace(playerCar);
            else
                missionController.PlayerOutOfPlace();
        }
        bool InSameDirection()
        {
            if (playerCar)
            {
                Vector3 direction = transform.TransformDirection(Vector3.right);
                Vector3 toOther = playerCar.position - transform.position;
                if (Vector3.Dot(direction, toOther) < 0) return true;
            }
            return false;
        }
    }
}
