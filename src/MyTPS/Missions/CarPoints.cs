/*
 * Setup data for one car-points mission: the car and where it is placed, the player and own-car
 * positions, the checkpoints, the reward, and the reached flags that CarPoint sets by pointID.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MyTPS.Missions
{
    [System.Serializable]
    public class CarPoints
    {
        public int ID;
        public GameObject carpoints_car;
        public Transform carpoints_car_pos;
        public Transform carpoints_player_pos;
        public Transform carpoints_our_car_pos;
        public GameObject[] carpoints_points;
        [HideInInspector]
        public List<bool> mis_carpoints_points;
        public int money;
    }
}
