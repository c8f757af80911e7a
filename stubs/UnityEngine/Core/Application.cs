// Stand-in for UnityEngine's Application: an Android player whose data folder comes from GAME_DATA_PATH.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor,
        WindowsEditor,
        IPhonePlayer,
        Android
    }

    public static class Application
    {
        static string _persistentDataPath;

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }

        public static string persistentDataPath
        {
            get
            {
                if (_persistentDataPath == null)
                {
                    string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                    if (string.IsNullOrEmpty(path))
                        path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "game-data");
                    Directory.CreateDirectory(path);
                    _persistentDataPath = path;
                }
                return _persistentDataPath;
            }
        }

        /// <summary>
        /// Only sets EngineHost's flag; a Unity player would quit.
        /// </summary>
        public static void Quit() { EngineHost._quitRequested = true; }

        /// <summary>
        /// Prints the address; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }

        internal static void Reset() { _persistentDataPath = null; }
    }
}
