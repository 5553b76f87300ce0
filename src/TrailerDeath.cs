/*
 * Kills the player when the trailer this sits on is destroyed, unless the mission manager reports
 * the mission stopped.
 */
using MyTPS;
using UnityEngine;

public class TrailerDeath : MonoBehaviour
{
    void OnDestroy()
    {
        if (!RepeatMissionManager.inst.missionStop)
        {
            PlayerManager.inst.Death();
        }
    }
}
