/*
 * Serializable data for a Carmageddon mission: props, cars and drivers, path and start points,
 * people objects, and end transforms for the player and car.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MyTPS.Missions
{
    [Serializable]
    public class Carmageddon
    {
        public int ID;

        public GameObject props;
        public List<GameObject> cars;
        public List<GameObject> drivers;
        public List<GameObject> points, startPoints;
        public List<GameObject> people;
        public Transform end_player_pos, end_car_pos;
    }
}
