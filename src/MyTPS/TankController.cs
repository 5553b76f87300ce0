/*
 * Feeds CnControls input into TargetTank each physics step: the fire and weapon-switch buttons
 * first, then the aim and move axes; nothing happens without a tank or while timeScale is 0.
 */
using UnityEngine;
using CnControls;
// This class is responsible for controlling a particular tank 

namespace MyTPS
{
    public class TankController : MonoBehaviour
    {
        [HideInInspector]
        public Tank TargetTank;

        private void FixedUpdate()
        {
            if (TargetTank == null || Time.timeScale == 0)
                return;
            if (CnInputManager.GetButton("FireTank"))
            {
                TargetTank.FireWeapon(300);
            }
            if (CnInputManager.GetButtonDown("SwitchGunTank"))
            {
                TargetTank.SwitchWeapon();
            }

            // x is throttle and y is turn, matching Tank.Move.
            Vector2 moveVector = new Vector2(CnInputManager.GetAxis("TankVer"), CnInputManager.GetAxis("TankHor"));
            // Aim input is scaled to a tenth, then halved again to 0.05 while Zoom is held.
            Vector2 aimVector = new Vector2(CnInputManager.GetAxis("TankHor2"), CnInputManager.GetAxis("TankVer2")) * 0.1f;
            if (CnInputManager.GetButton("Zoom"))
                aimVector *= 0.5f;
            TargetTank.Aim(aimVector);
            TargetTank.Move(moveVector);
        }
    }
}
