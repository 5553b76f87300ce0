// Stands in for the Unity engine: simulated time, 50 frames per game second, timeScale honoured.
using StandIn;

namespace UnityEngine
{
    public static class Time
    {
        static double scaled, unscaled, fixedClock, frameDelta;
        static bool inFixed;
        static float scale = 1;

        public static float time { get { return (float)(inFixed ? fixedClock : scaled); } }
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : (float)frameDelta; } }
        public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
        public static float realtimeSinceStartup { get { return (float)unscaled; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get { return scale; } set { scale = value < 0 ? 0 : value; } }
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            scaled = unscaled = fixedClock = frameDelta = 0;
            inFixed = false; scale = 1; fixedDeltaTime = 0.02f; frameCount = 0;
        }
        internal static void BeginFrame()
        {
            unscaled += Engine.FrameTime;
            frameDelta = Engine.FrameTime * scale;
            scaled += frameDelta;
        }
        internal static bool NextFixedStep()
        {
            if (fixedDeltaTime <= 0 || fixedClock + fixedDeltaTime > scaled + 1e-7) { inFixed = false; return false; }
            fixedClock += fixedDeltaTime;
            inFixed = true;
            return true;
        }
        internal static void EndFixed() { inFixed = false; if (scaled - fixedClock > 0.2) fixedClock = scaled; }
    }
}
