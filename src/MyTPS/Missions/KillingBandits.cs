/*
 * Serializable data for bandit missions: Way paths, bandit cars and drivers, a wave count, the
 * player start transform, player and car end transforms, and a reward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MyTPS.Missions
{
    [Serializable]
    public class KillingBandits
    {
        public int ID;

        public List<Way> bands_ways;
        public List<GameObject> bands_cars;
        public List<GameObject> bands_drivers;
        public int waves;
        public Transform bands_player_pos;
        public Transform bands_end_player_pos, bands_end_car_pos;

        public int money;
    }
}
