// Stand-in for the iOS native plugin: iCloudManager and iCloudData are declared only (nothing
// subscribes to the iCloud event in the game); IOSNativeUtility.HidePreloader prints a line.
using System;
using UnityEngine;

public class iCloudManager
{
    public static event Action<iCloudData> OnCloudDataReceivedAction;
}

public class iCloudData
{
    public string Key { get; private set; }
    public string StringValue { get; private set; }
    public bool IsEmpty { get; private set; }
}

public class IOSNativeUtility
{
    public static void HidePreloader()
    {
        Debug.Log("iOS: preloader hidden");
    }
}
