// The engine host: what the Unity player does around the scripts (reset, frames, pause, quit, input).
// Not a Unity type; the player and the tests call it.
namespace UnityEngine
{
    public static class EngineHost
    {
        internal static bool _quitRequested;

        public static bool QuitRequested { get { return _quitRequested; } }

        // destroys everything at once (no messages), drops registrations, time, input and the PlayerPrefs cache
        public static void Reset() { Engine.Reset(); }

        public static void Frame() { Engine.Frame(); }

        // frames until that much unscaled game time has passed (at least one); stops early on Application.Quit
        public static void Run(float seconds)
        {
            double end = Time._unscaledTime + seconds - 1e-6;
            do
            {
                Frame();
            } while (!_quitRequested && Time._unscaledTime < end);
        }

        public static void ApplicationPause(bool paused) { Engine.SendToActive("OnApplicationPause", paused); }

        public static void ApplicationQuit()
        {
            Engine.SendToActive("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        public static void SetMouse(Vector3 screenPosition, bool held) { Input.SetMouse(screenPosition, held); }

        public static void PressKey(KeyCode key) { Input.PressKey(key); }
    }
}
