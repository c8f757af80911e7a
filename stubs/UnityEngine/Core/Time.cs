// Stand-in for UnityEngine's Time: fixed game-time steps set by the engine host, never the wall clock.
namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameStep = 1f / 60f;

        internal static double _time;
        internal static double _fixedTime;
        internal static double _unscaledTime;
        internal static float _deltaTime;
        internal static bool _inFixedStep;
        internal static int _frameCount;
        static float _timeScale = 1f;
        static float _fixedDeltaTime = 0.02f;

        public static float time { get { return (float)(_inFixedStep ? _fixedTime : _time); } }
        public static float deltaTime { get { return _inFixedStep ? _fixedDeltaTime : _deltaTime; } }
        public static float fixedDeltaTime { get { return _fixedDeltaTime; } set { _fixedDeltaTime = value; } }
        public static float fixedTime { get { return (float)_fixedTime; } }
        /// <summary>
        /// Always one sixtieth of a second in this stub, however long the step took; Unity reports
        /// the measured, unscaled length of the last frame.
        /// </summary>
        public static float unscaledDeltaTime { get { return FrameStep; } }
        public static float unscaledTime { get { return (float)_unscaledTime; } }
        /// <summary>
        /// In this stub this returns the same stepped counter as unscaledTime, while Unity reads
        /// the real clock since startup.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)_unscaledTime; } }
        public static float timeScale { get { return _timeScale; } set { _timeScale = value; } }
        public static int frameCount { get { return _frameCount; } }

        internal static void Reset()
        {
            _time = 0;
            _fixedTime = 0;
            _unscaledTime = 0;
            _deltaTime = 0f;
            _inFixedStep = false;
            _frameCount = 0;
            _timeScale = 1f;
            _fixedDeltaTime = 0.02f;
        }
    }
}
