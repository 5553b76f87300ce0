/*
 * Serializable data for RPG missions with the same shape as KillingBandits but no reward: Way
 * paths, targets, drivers, wave count, and start and end transforms.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MyTPS.Missions
{
    [Serializable]
    public class RPG
    {
        public int ID;

        public List<Way> rpg_ways;
        public List<GameObject> rpg_targets;
        public List<GameObject> rpg_drivers;
        public int waves;
        public Transform rpg_player_pos;
        public Transform rpg_end_player_pos, rpg_end_car_pos;
    }
}
