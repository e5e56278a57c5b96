// Stand-in for Unity's engine (UnityEngine.Time): simulated clock advanced by Engine.Step in fixed 0.02 s frames.
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD;
        internal static double unscaledD;
        internal static bool inFixedStep;
        static int frames;
        static float scale = 1f;
        static float frameScale = 1f;

        // Scaled; inside FixedUpdate it is fixedDeltaTime like Unity.
        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : Engine.FrameTime * frameScale; }
        }

        public static float unscaledDeltaTime
        {
            get { return Engine.FrameTime; }
        }

        // Physics step in scaled time: FixedUpdate runs once per 0.02 s of scaled time.
        public static float fixedDeltaTime
        {
            get { return Engine.FrameTime; }
        }

        public static float smoothDeltaTime
        {
            get { return deltaTime; }
        }

        public static float time
        {
            get { return (float)timeD; }
        }

        public static float unscaledTime
        {
            get { return (float)unscaledD; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)unscaledD; }
        }

        public static int frameCount
        {
            get { return frames; }
        }

        // Takes effect from the next frame's deltaTime.
        public static float timeScale
        {
            get { return scale; }
            set { scale = float.IsNaN(value) || value < 0f ? 0f : value; }
        }

        internal static void BeginFrame()
        {
            frames++;
            frameScale = scale;
            timeD += Engine.FrameTime * frameScale;
            unscaledD += Engine.FrameTime;
        }

        internal static void ResetClock()
        {
            timeD = 0;
            unscaledD = 0;
            frames = 0;
            scale = 1f;
            frameScale = 1f;
            inFixedStep = false;
        }
    }
}
