/*
 * Replaces the CnControls asset's input manager: virtual axes and buttons of the on-screen joysticks
 * and buttons. The host sets them as a touch would (`axis`, `button`); the scripts read them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<string, int> pressedAt = new Dictionary<string, int>();

        // A new run of the app starts with every stick at rest and no button held.
        static CnInputManager() { StandIn.Engine.Resetting += () => { axes.Clear(); pressedAt.Clear(); }; }

        public static float GetAxis(string axisName)
        {
            float v;
            return axes.TryGetValue(axisName, out v) ? v : 0;
        }

        public static bool GetButton(string buttonName) { return pressedAt.ContainsKey(buttonName); }

        /// <summary>True during the first frame after the button went down.</summary>
        public static bool GetButtonDown(string buttonName)
        {
            int frame;
            return pressedAt.TryGetValue(buttonName, out frame) && frame == Time.frameCount;
        }

        /// <summary>A joystick moved or released (value 0).</summary>
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        /// <summary>A button touched (down) or let go.</summary>
        public static void SetButton(string buttonName, bool down)
        {
            if (!down) pressedAt.Remove(buttonName);
            else if (!pressedAt.ContainsKey(buttonName)) pressedAt[buttonName] = Time.frameCount;
        }
    }
}
