// Stand-in for UnityEngine's Time (Unity is not available here); the frame driver advances it.
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Seconds the current frame stands for.</summary>
        public static float deltaTime { get; internal set; }

        /// <summary>Seconds of game time at the start of this frame.</summary>
        public static float time => (float)Engine.Time;
    }
}
