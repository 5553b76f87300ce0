/*
 * Data holder pairing a repeat mission with a mission ID and the Transforms for the player and the
 * car.
 */
using UnityEngine;

namespace MyTPS.Missions
{
    public class CurrentMission
    {
        public RepeatMissions repeatMission;
        public int missionID;
        public Transform playerPos;
        public Transform carPos;
    }
}
