/*
 * Setup data for one helicopter-points mission. mis_helic_points holds a reached flag for each
 * point, which HeliPoint sets through pointID.
 */
using System.Collections.Generic;
using UnityEngine;


namespace MyTPS.Missions
{
    [System.Serializable]
    public class HeliPoints
    {
        public int ID;
        public GameObject helic;
        public Transform helic_pos;
        public Transform helic_player_pos;
        public Transform helic_our_car_pos;
        public GameObject[] helic_points;
        [HideInInspector]
        public List<bool> mis_helic_points;
        public int money;
    }
}
