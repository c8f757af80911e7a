// Part of the plugin stand-ins, no plugin of its own: a hidden MonoBehaviour that runs a service's
// callback on the next frame, as the ads and banner SDKs answer after the call that asked.
using System;
using System.Collections;
using UnityEngine;

internal class PluginRunner : MonoBehaviour
{
    static PluginRunner _instance;

    public static void NextFrame(Action action)
    {
        if (_instance == null)
        {
            var go = new GameObject("PluginRunner");
            _instance = go.AddComponent<PluginRunner>();
            DontDestroyOnLoad(go);
        }
        _instance.StartCoroutine(_instance.Run(action));
    }

    IEnumerator Run(Action action)
    {
        yield return null;
        action();
    }
}
