//Stand-in for the Unity engine: Time, the clock that Engine.Step advances.
namespace UnityEngine {
    public static class Time {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }
}
