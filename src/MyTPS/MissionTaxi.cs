/*
 * Runs one taxi job. On enable it picks a random pickup zone and a different drop-off zone from
 * the children of containerCarGetPoints, puts the stop zone at a random spot inside the pickup
 * zone's collider bounds, and takes a passenger from the AI pool. OnBtnAction switches between two
 * steps on passengerSeated. On boarding, it moves the stop zone to the drop-off. On arrival, it
 * releases the passenger and sends the straight-line distance to the parent through
 * MissionComplete. Deactivate releases the passenger when the job ends early.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Analytics;

namespace MyTPS
{
    public class MissionTaxi : MonoBehaviour
    {
        public Transform containerCarGetPoints;         // Массив из точек куда нужно приехать на машине
        public Transform passengerGetPoint;             // Откуда появляется пассажир
        public GameObject stopPlace;                    // Стоп-зона рядом с пассажиром
        bool passengerSeated;                           // Сел ли пассажир в машину
        public GameObject passenger;                    // Сам пассажир

        VehicleControl playerCar;                       // Транспорт, на котором приехал игрок на старт
        Transform carGetPoint;                          // Выбранная точка карты, где пассажир закажет такси

        /// <summary>
        /// Child transforms of the container, filled only when the list is empty, so later enables
        /// reuse it.
        /// </summary>
        List<Transform> carGetPoints = new List<Transform>();

        Transform carSetPoint;                          // Выбранная точка карты, до куда доедет машина

        Vector3 carGetPos, carSetPos;                   // Координаты start и end

        public float distance;                          // Дистанция между start и end
        void OnEnable()
        {
            Reset();
        }
        /// <summary>
        /// GetCarSetPos reads carGetPoint and carGetPos, so GetCarGetPos must run first.
        /// </summary>
        void Reset()
        {
            passengerSeated = false;
            if (carGetPoints.Count == 0)
            {
                foreach (Transform item in containerCarGetPoints)
                {
                    carGetPoints.Add(item);
                }
            }
            GetCarGetPos();
            GetCarSetPos();
            InitPassenger();
        }
        void InitPassenger()
        {
            // The added Passenger component fails the mission if this passenger dies or starts
            // running.
            passenger = PoolerForAI.instance.TakeFromPool(PoolObjs.humans, passengerGetPoint.position, passengerGetPoint.rotation);
            passenger.GetComponent<AIManager>().InitTaxi();
            passenger.AddComponent<Passenger>();
        }
        void GetCarGetPos()
        {
            // Integer Random.Range excludes its upper bound, so any of the Count points can be
            // picked.
            carGetPoint = carGetPoints[UnityEngine.Random.Range(0, carGetPoints.Count)];
            // X and z are drawn uniformly within the point's collider world bounds, while y stays
            // at the transform's height.
            carGetPos = new Vector3(UnityEngine.Random.Range(carGetPoint.GetComponent<Collider>().bounds.min.x, carGetPoint.GetComponent<Collider>().bounds.max.x),
                                            carGetPoint.position.y, UnityEngine.Random.Range(carGetPoint.GetComponent<Collider>().bounds.min.z, carGetPoint.GetComponent<Collider>().bounds.max.z));
            stopPlace.transform.position = carGetPos;
            stopPlace.transform.rotation = carGetPoint.rotation;
            stopPlace.SetActive(true);
            NavigationArrow.inst.RotateOnOff(stopPlace.transform, true);
        }
        void GetCarSetPos()
        {
            // A wrapped offset from 1 to Count-1 always lands on a different point. For example,
            // with 4 points and pickup index 3, an offset of 2 gives (3+2)%4 = 1. With a single
            // point, Range(1,1) returns 1 and the drop-off is the pickup.
            carSetPoint = carGetPoints[(carGetPoints.IndexOf(carGetPoint) + UnityEngine.Random.Range(1, carGetPoints.Count)) % carGetPoints.Count];
            carSetPos = new Vector3(UnityEngine.Random.Range(carSetPoint.GetComponent<Collider>().bounds.min.x, carSetPoint.GetComponent<Collider>().bounds.max.x),
                                            carSetPoint.position.y, UnityEngine.Random.Range(carSetPoint.GetComponent<Collider>().bounds.min.z, carSetPoint.GetComponent<Collider>().bounds.max.z));
            // This is the straight-line distance between the two random spots, and it is the value
            // sent with MissionComplete.
            distance = (carSetPos - carGetPos).magnitude;
        }
        void Start()
        {
            // Если пассажир не заспавнился, инитим
            if (!passenger)
            {
                // OnEnable runs before Start, so this spawns a passenger only when none is held.
                InitPassenger();
            }
        }
        public void OnBtnAction() // Вызывается, если пассажир в запрошенной машине
        {
            if (!passengerSeated) // Если садится
            {
                // Boarding step: the stop zone becomes the drop-off marker, and the car under the
                // player's root is braked and handed to the passenger's AI.
                passengerSeated = true;
                stopPlace.transform.position = carSetPos;
                stopPlace.transform.rotation = carSetPoint.rotation;
                playerCar = GameManager.instance.player.transform.root.GetComponent<VehicleControl>();
                playerCar.LongBrake();
                passenger.GetComponent<AIManager>().TaxiComponent(playerCar.transform);
            }
            else // Если выходит
            {
                // Arrival step: the achievement is only attempted when a SocialInstance exists.
                if (SocialInstance.Instance)
                    SocialInstance.Instance.UnlockAchievement("ACHIEVEMENT_TAXI_ID");

                Analytics.CustomEvent("taxi_complete");
                passengerSeated = false;
                passenger.GetComponent<AIManager>().getOut = true;
                passenger.GetComponent<DestroyGameObject>().enabled = true;
                // Removing Passenger stops a later death or flight of the released passenger from
                // failing the finished mission.
                Destroy(passenger.GetComponent<Passenger>());
                // SendMessage logs an error if no component on the parent has a MissionComplete
                // method.
                transform.parent.SendMessage("MissionComplete", distance);
                playerCar.LongBrake();
            }
        }
        /// <summary>
        /// A seated passenger is told to get out. An unseated one that has neither got out nor fled
        /// is sent to walk away. In both cases the passenger is handed off and the reference
        /// cleared.
        /// </summary>
        void Deactivate()
        {
            if (passengerSeated)
            {
                passengerSeated = false;
                passenger.GetComponent<AIManager>().getOut = true;
            }
            else // Если бросил
            {
                if (!passenger.GetComponent<AIManager>().getOut && !passenger.GetComponent<AIManager>().fear) // Если ранее не вышел и не убежал в страхе - значит просто выходит
                    passenger.GetComponent<AIManager>().ChangeAIState(AIStates.walkAway); // Вышел из машины и ушел домой
            }
            // Passenger may already be gone, because it destroys itself on death or on running.
            if (passenger.GetComponent<Passenger>())
                Destroy(passenger.GetComponent<Passenger>());
            passenger.GetComponent<DestroyGameObject>().enabled = true;
            passenger = null;
        }
    }
}
