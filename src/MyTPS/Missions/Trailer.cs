/*
 * Serializable data for trailer missions: player and own-car start transforms, trailer and car
 * objects, a trailer start transform, possible end transforms and a reward.
 */
using System;
using UnityEngine;

namespace MyTPS.Missions
{
    [Serializable]
    public class Trailer
    {
        public int ID;

        public Transform trailer_player_pos;
        public Transform trailer_our_car_pos;

        public GameObject trailer, trailer_car;
        public Transform trailer_pos_start;
        public Transform[] trailer_pos_end;

        public int money;
    }
}
