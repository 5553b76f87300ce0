/*
 * Dialogue end event that either asks the scene's MissionDialogManager to show a warning for
 * mission mis with ID, or starts that repeat mission straight away.
 */
using UnityEngine;

namespace MyTPS.Events
{
    [CreateAssetMenu(menuName = "Mission/DialogeEvents/End_D_2")]
    public class EndDialoge_2 : EventSystem
    {
        public RepeatMissions mis;
        public bool warning;
        public int ID = -1;
        public override void Something()
        {
            if (warning)
                FindObjectOfType<MissionDialogManager>().WarningPanel(mis, ID);
            else
                RepeatMissionManager.inst.StartMission(mis, ID);
        }
    }
}
