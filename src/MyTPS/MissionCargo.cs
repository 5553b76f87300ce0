/*
 * Runs a cargo delivery: on enable it picks random pickup and drop-off areas from the children of
 * two containers, places a random cargo prefab on the ground at passengerGetPoint and marks the
 * pickup with stopPlace and the navigation arrow. The first OnBtnAction moves stopPlace to the
 * drop-off and hides the cargo; the second sends MissionComplete to the parent with the distance
 * between the two picked points.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

namespace MyTPS
{
    public class MissionCargo : MonoBehaviour
    {
        public Transform containerCarGetPoints;
        public Transform containerCarSetPoints;
        public Transform passengerGetPoint;
        public GameObject stopPlace;
        public GameObject[] cargoPrefabs;

        List<Transform> carGetPoints = new List<Transform>();
        List<Transform> carSetPoints = new List<Transform>();

        bool cargoTaked;
        public GameObject cargo;
        private VehicleControl playerCar;

        private Transform carGetPoint;
        private Transform carSetPoint;
        private Vector3 carGetPos;
        private Vector3 carSetPos;
        public float distance;

        private void OnEnable()
        {
            Reset();
        }

        void Reset()
        {
            cargoTaked = false;

            // The point lists are filled only while empty, so later enables reuse them without
            // adding duplicates.
            if (carGetPoints.Count == 0)
            {
                foreach (Transform t in containerCarGetPoints)
                {
                    carGetPoints.Add(t);
                }
            }

            if (carSetPoints.Count == 0)
            {
                foreach (Transform t in containerCarSetPoints)
                {
                    carSetPoints.Add(t);
                }
            }

            // Pickup must be picked first because GetCarSetPos measures the distance from
            // carGetPos.
            GetCarGetPos();
            GetCarSetPos();
            InitCargo();
        }

        void InitCargo()
        {
            cargo = Instantiate(cargoPrefabs[UnityEngine.Random.Range(0, cargoPrefabs.Length)], Vector3.zero, Quaternion.identity);
            cargo.transform.position = MissionController.CheckGround(passengerGetPoint.position);
            cargo.transform.rotation = passengerGetPoint.rotation;
        }

        void GetCarGetPos()
        {
            carGetPoint = carGetPoints[UnityEngine.Random.Range(0, carGetPoints.Count)];
            // Random x and z inside the chosen child's collider bounds at the child's own height,
            // so every child needs a Collider.
            carGetPos = new Vector3(UnityEngine.Random.Range(carGetPoint.GetComponent<Collider>().bounds.min.x, carGetPoint.GetComponent<Collider>().bounds.max.x), carGetPoint.position.y, UnityEngine.Random.Range(carGetPoint.GetComponent<Collider>().bounds.min.z, carGetPoint.GetComponent<Collider>().bounds.max.z));
            // The marker floats 1.3 units above the ground under that point.
            stopPlace.transform.position = MissionController.CheckGround(carGetPos) + new Vector3(0, 1.3f, 0);
            stopPlace.transform.rotation = carGetPoint.rotation;
            stopPlace.SetActive(true);
            NavigationArrow.inst.RotateOnOff(stopPlace.transform, true);
        }

        void GetCarSetPos()
        {
            carSetPoint = carSetPoints[UnityEngine.Random.Range(0, carSetPoints.Count)];
            carSetPos = new Vector3(UnityEngine.Random.Range(carSetPoint.GetComponent<Collider>().bounds.min.x, carSetPoint.GetComponent<Collider>().bounds.max.x), carSetPoint.position.y, UnityEngine.Random.Range(carSetPoint.GetComponent<Collider>().bounds.min.z, carSetPoint.GetComponent<Collider>().bounds.max.z));
            // Straight-line distance, height difference included; this is the value passed to
            // MissionComplete.
            distance = (carSetPos - carGetPos).magnitude;
        }

        private void Start()
        {
            // OnEnable has already run InitCargo before Start, so this avoids creating a second
            // cargo.
            if (!cargo)
            {
                InitCargo();
            }
        }

        public void OnBtnAction()
        {
            // First press: cargo is loaded and the target moves to the drop-off.
            if (!cargoTaked)
            {
                cargoTaked = true;

                stopPlace.transform.position = MissionController.CheckGround(carSetPos) + new Vector3(0, 1.3f, 0);
                stopPlace.transform.rotation = carSetPoint.rotation;
                stopPlace.SetActive(true);
                cargo.SetActive(false);
            }
            else
            {
                // Second press completes the delivery; the achievement is unlocked only when a
                // SocialInstance exists.
                cargoTaked = false;
                if (SocialInstance.Instance)
                {
                    SocialInstance.Instance.UnlockAchievement("<ACHIEVEMENT_ID>");
                }
                Analytics.CustomEvent("cargo_complete");
                transform.parent.SendMessage("MissionComplete", distance);
            }
        }

        /// <summary>
        /// Destroys the cargo whether or not it was picked up, and clears the reference and the
        /// loaded flag.
        /// </summary>
        void Deactivate()
        {
            if (cargoTaked)
            {
                cargoTaked = false;
                Destroy(cargo);
            }
            else
            {
                Destroy(cargo);
            }
            cargo = null;
        }
    }
}
