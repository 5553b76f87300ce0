/*
 * Serializable data for shooting range missions: each ShootingRange holds a weapon, its UI, a
 * money reward and TargetCreate entries with each target's motion, lifetime and delay to the next.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MyTPS.Missions
{
    [Serializable]
    public class ShootingRange
    {
        public int ID;

        public int weaponID;
        public GameObject weaponUI;

        public List<TargetCreate> targets;

        public int money;
    }

    [Serializable]
    public class TargetCreate
    {
        public int ID;
        public float speedMove;
        public float direction;

        public float lifeTime;
        public float timeToNext;
    }
}
