/*
 * Death hands a car back to the arena via RepeatMissionManager.
 */
using UnityEngine;

public class ArenaCar : MonoBehaviour
{

    public void Death()
    {
        MyTPS.RepeatMissionManager.inst.GiveCarToArena();
    }
}
