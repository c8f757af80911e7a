// Stand-in for UnityEngine.SceneManagement: scenes are built by code that the host registers under a build index.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        class SceneEntry
        {
            public string Name;
            public Action Build;
        }

        class PendingLoad
        {
            public int BuildIndex;
            public LoadSceneMode Mode;
            public AsyncOperation Operation;
        }

        static readonly Dictionary<int, SceneEntry> _scenes = new Dictionary<int, SceneEntry>();
        static readonly List<PendingLoad> _pending = new List<PendingLoad>();

        public static void Register(int buildIndex, string name, Action build)
        {
            _scenes[buildIndex] = new SceneEntry { Name = name, Build = build };
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!_scenes.ContainsKey(sceneBuildIndex))
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            _pending.Add(new PendingLoad { BuildIndex = sceneBuildIndex, Mode = mode, Operation = op });
            return op;
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            LoadSceneAsync(sceneBuildIndex, mode);
        }

        // at the start of a frame: build the scenes asked for (messages wait until a build is complete)
        internal static void BuildPending()
        {
            foreach (PendingLoad load in _pending.ToArray())
            {
                if (!load.Operation.allowSceneActivation) continue;
                _pending.Remove(load);
                if (load.Mode == LoadSceneMode.Single) Engine.UnloadScene();
                Engine.BeginDeferredMessages();
                try
                {
                    _scenes[load.BuildIndex].Build();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                finally
                {
                    Engine.EndDeferredMessages();
                }
                load.Operation._isDone = true;
            }
        }

        internal static void Reset()
        {
            _scenes.Clear();
            _pending.Clear();
        }
    }
}
