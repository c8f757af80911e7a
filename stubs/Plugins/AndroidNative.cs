// Stand-in for the Android native plugin's device calls: the package check (AndroidNativeUtility,
// AN_PackageCheckResult) answers at once "not installed"; the share sheet (AndroidSocialGate) prints
// a line; the yes/no dialog (AndroidDialog) prints itself and stays open until the host answers it:
// AndroidDialog.Current is the open dialog (or null) and Answer(result) closes it and raises
// ActionComplete (the player's `answer yes|no` command); local notifications
// (AndroidNotificationManager) print `Notification: <text> in <seconds> s` and keep nothing else.
using System;
using SA.Common.Pattern;
using UnityEngine;

public class AndroidNativeUtility : Singleton<AndroidNativeUtility>
{
    public static event Action<AN_PackageCheckResult> OnPackageCheckResult;

    public void CheckIsPackageInstalled(string packageName)
    {
        if (OnPackageCheckResult != null)
            OnPackageCheckResult(new AN_PackageCheckResult(packageName, false));
    }
}

public class AN_PackageCheckResult
{
    public string packageName { get; private set; }
    public bool IsSucceeded { get; private set; }

    internal AN_PackageCheckResult(string packageName, bool isSucceeded)
    {
        this.packageName = packageName;
        IsSucceeded = isSucceeded;
    }
}

public class AndroidSocialGate
{
    public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern = "")
    {
        Debug.Log("Share sheet (" + (packageNamePattern.Length > 0 ? packageNamePattern : "any app") + "): " + caption + ": " + message);
    }
}

public class AndroidNotificationManager
{
    public static void ScheduleLocalNotification(string text, int seconds)
    {
        Debug.Log("Notification: " + text + " in " + seconds + " s");
    }
}

public enum AndroidDialogResult
{
    YES,
    NO
}

public class AndroidDialog
{
    /// <summary>The dialog on screen, or null.</summary>
    public static AndroidDialog Current { get; private set; }

    public event Action<AndroidDialogResult> ActionComplete;

    public static AndroidDialog Create(string title, string message, string yes, string no)
    {
        Debug.Log("Dialog: " + title + ": " + message + " [" + yes + "] [" + no + "]");
        Current = new AndroidDialog();
        return Current;
    }

    /// <summary>The player's answer: closes the dialog, then raises ActionComplete.</summary>
    public void Answer(AndroidDialogResult result)
    {
        if (Current == this)
            Current = null;

        if (ActionComplete != null)
            ActionComplete(result);
    }
}
