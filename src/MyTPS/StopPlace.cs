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
            boxCollider = GetComponentsInChildren<BoxCollider>();
            missionController = FindObjectOfType<MissionController>();
        }
        private void OnEnable()
        {
            Reset();
            playerCar = GameObject.FindGameObjectWithTag("GG").transform.root;
            Minimap.inst.AddObject(transform, 3);
        }
        private void OnDisable()
        {
            Minimap.inst.RemoveObject(transform);
        }
        void Reset()
        {
            foreach (BoxCollider _bc in boxCollider)
            {
                _bc.GetComponent<TriggerPlace>().Reset();
            }
        }
        void Triggered(bool _triggered)
        {
            int _triggeredCount = 0;
            foreach (BoxCollider _bc in boxCollider)
            {
                if (_bc.GetComponent<TriggerPlace>().triggered)
                {
                    _triggeredCount++;
                }
            }
            if (_triggeredCount == boxCollider.Length)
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
