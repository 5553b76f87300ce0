/*
 * Serializable data for tank missions: the tank, a list of TanksPos setups, end transforms for
 * player and car, and a reward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MyTPS.Missions
{
    [Serializable]
    public class TankVsTanks
    {
        public int ID;

        public GameObject tank;
        public List<TanksPos> tanks_pos;

        public Transform end_player_pos, end_car_pos;

        public int money;
    }
}
