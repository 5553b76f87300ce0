/*
 * Replaces the CnControls asset's joystick: it writes its two virtual axes, and letting go without a
 * touch event puts the stick back at rest.
 */
using UnityEngine;

namespace CnControls
{
    public class SimpleJoystick : MonoBehaviour
    {
        public string HorizontalAxisName = "Horizontal";
        public string VerticalAxisName = "Vertical";

        public void PointerUpWithoutEvent()
        {
            CnInputManager.SetAxis(HorizontalAxisName, 0);
            CnInputManager.SetAxis(VerticalAxisName, 0);
        }
    }
}
