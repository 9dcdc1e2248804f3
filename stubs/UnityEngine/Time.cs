// Stand-in for the Unity engine's Time: advanced by EngineLoop, one step a frame.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup
        {
            // Moves only when a frame advances, unlike Unity, where it tracks wall-clock time.
            get { return unscaledTime; }
        }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;

        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale;
            unscaledTime += dt;
            time += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            time = unscaledTime = deltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
