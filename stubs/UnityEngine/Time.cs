// Stand-in for UnityEngine.Time (advanced by StubEngine.Step).
namespace UnityEngine
{
    public static class Time
    {
        internal static double _time, _unscaledTime;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float unscaledTime => (float)_unscaledTime;
        public static float timeSinceLevelLoad => (float)_time;

        internal static void Reset()
        {
            _time = _unscaledTime = 0;
            deltaTime = unscaledDeltaTime = 0;
            timeScale = 1f;
        }
    }
}
