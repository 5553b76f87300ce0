/*
 * Dialogue end event that, like ShootRange, only opens the scene's MissionDialogManager panel when
 * fired.
 */
using UnityEngine;

namespace MyTPS.Events
{
    [CreateAssetMenu(menuName = "Mission/DialogeEvents/End_D_1")]
    public class WarningMis : EventSystem
    {
        public override void Something()
        {
            FindObjectOfType<MissionDialogManager>().OpenPanel();
        }
    }
}
