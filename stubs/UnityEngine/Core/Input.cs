// Stand-in for UnityEngine's Input: mouse button 0, mouse position and keys, as the engine host sets them.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        Backspace,
        Tab,
        Return,
        Escape,
        Space,
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow,
        Mouse0,
        Mouse1,
        Mouse2
    }

    public static class Input
    {
        // what the host asked for; taken over at the start of each frame
        static Vector3 _nextMousePosition;
        static bool _nextHeld;
        static readonly HashSet<KeyCode> _nextKeys = new HashSet<KeyCode>();

        static Vector3 _mousePosition;
        static bool _held;
        static bool _down;
        static bool _up;
        static HashSet<KeyCode> _keys = new HashSet<KeyCode>();
        static HashSet<KeyCode> _lastKeys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get { return _mousePosition; } }

        /// <summary>
        /// Buttons other than 0 always give false here, while Unity also reports the right and
        /// middle mouse buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && _held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && _down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && _up; }

        public static bool GetKey(KeyCode key) { return key == KeyCode.Mouse0 ? _held : _keys.Contains(key); }
        /// <summary>
        /// For keyboard keys this is true on every frame the key is in the current set, not only on
        /// the first frame of a press as in Unity.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Mouse0 ? _down : _keys.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return key == KeyCode.Mouse0 ? _up : _lastKeys.Contains(key) && !_keys.Contains(key); }

        internal static void SetMouse(Vector3 screenPosition, bool held)
        {
            _nextMousePosition = screenPosition;
            _nextHeld = held;
        }

        internal static void PressKey(KeyCode key) { _nextKeys.Add(key); }

        internal static void BeginFrame()
        {
            _mousePosition = _nextMousePosition;
            _down = _nextHeld && !_held;
            _up = !_nextHeld && _held;
            _held = _nextHeld;
            _lastKeys = _keys;
            _keys = new HashSet<KeyCode>(_nextKeys);
            _nextKeys.Clear();
        }

        internal static void Reset()
        {
            _nextMousePosition = Vector3.zero;
            _nextHeld = false;
            _nextKeys.Clear();
            _mousePosition = Vector3.zero;
            _held = _down = _up = false;
            _keys = new HashSet<KeyCode>();
            _lastKeys = new HashSet<KeyCode>();
        }
    }
}
