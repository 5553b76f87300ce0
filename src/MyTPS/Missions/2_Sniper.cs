/*
 * Serializable data for sniper missions: Way lists of path points and enemy spots, targets, a wave
 * count, and player start and end transforms. KillingBandits and RPG reuse Way, and TargetPos
 * pairs a car spot with bouncer spots.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MyTPS.Missions
{
    [Serializable]
    public class Sniper
    {
        public int ID;

        public List<Way> sniper_ways;
        public List<GameObject> sniper_targets;
        public int waves;
        public Transform sniper_player_pos;
        public Transform sniper_end_player_pos, sniper_end_car_pos;
    }
    [Serializable]
    public class Way
    {
        public List<GameObject> points, pos_enemies;
    }
    [Serializable]
    public class TargetPos
    {
        public GameObject car_pos;
        public List<GameObject> bouncers_pos;
    }

}
