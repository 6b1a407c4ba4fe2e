// Stand-in for the Unity engine: the frame clock (set by EngineHost.Frame).
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => EngineHost.delta;
        public static float time => (float)EngineHost.now;
    }
}
