/*
 * Serializable data for a helicopter battle mission: the helicopter, props, a point list, player
 * start and end transforms, and a money reward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MyTPS.Missions
{
    [Serializable]
    public class BattleHelic
    {
        public int ID;

        public GameObject helic;

        public GameObject props;
        public List<GameObject> points;

        public Transform player_pos;
        public Transform end_player_pos, end_car_pos;

        public int money;
    }
}
