/*
 * Serializable setup for one tank round: the player's tank object plus enemy tanks, each with a
 * spawn object and a vision value.
 */
using System;
using UnityEngine;

namespace MyTPS.Missions
{
    [Serializable]
    public class TanksPos
    {
        [Serializable]
        public class EnemyTank
        {
            public GameObject enemy_pos;
            public float vision;
        }

        public GameObject plTank;
        public System.Collections.Generic.List<EnemyTank> enemyTanks;
    }
}
