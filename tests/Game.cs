// The tests' one helper: starts the player's scenes (GameScene.Start) on a PlayerPrefs folder of
// their own and drives them with the player's commands (Commands.Execute), as a user does.
using System;
using System.IO;
using System.Reflection;
using SA.Common.Pattern;

public static class Game
{
    // Drags that launch the copter (screen pixels): onto the next pad to the right, onto the next
    // pad to the left (missions, where the two pads take turns), the first mission's guided drag,
    // and a short steep hop that falls between the buildings (a crash: one life).
    public const string HopRight = "drag 540 960 360 690";
    public const string HopLeft = "drag 540 960 720 690";
    public const string GuidedHop = "drag 540 760 360 490";
    public const string Crash = "drag 540 960 460 670";

    /// <summary>
    /// What the game and its services printed since Start (Debug.Log, the ads, the billing...).
    /// </summary>
    public static StringWriter Log { get; private set; }

    static string _folder;
    static string _cloud;

    /// <summary>
    /// A fresh install: a new empty save folder, then the splash and the game. keepCloud keeps the
    /// cloud folder of the tests before (a second device of the same player), else it is new.
    /// </summary>
    public static void Start(bool keepCloud = false)
    {
        Log = new StringWriter();
        Console.SetOut(Log);
        _folder = NewFolder(_folder, "GAME_DATA_PATH", "");
        if (!keepCloud)
            NewCloud();
        ClearServices();
        // The same pickups, coins and buildings in every run of a test.
        UnityEngine.Random.InitState(1);
        GameScene.Start();
    }

    /// <summary>
    /// Quits the game and starts it again on the same save folder.
    /// </summary>
    public static void Restart()
    {
        Run("quit");
        ClearServices();
        UnityEngine.Random.InitState(2);
        GameScene.Start();
    }

    public static void Run(params string[] lines)
    {
        foreach (string line in lines)
            Commands.Execute(line);
    }

    /// <summary>
    /// Stores a save in a new cloud as the game names it ("Saved-Game"), with its played time in ms.
    /// </summary>
    public static void PutCloudSave(long playedMillis, string json)
    {
        NewCloud();
        ClearServices();
        Singleton<GooglePlaySavedGamesManager>.Instance.CreateNewSnapshot("Saved-Game", "test", null, json, playedMillis);
    }

    public static string Show()
    {
        return Commands.Show();
    }

    /// <summary>
    /// The ads and cloud services live as long as the process, as on a device, and the game lets go
    /// of them only when its objects are disabled or destroyed, which a new run's reset does not
    /// do. Each test is a new run: the listeners of the runs before are dropped.
    /// </summary>
    static void ClearServices()
    {
        foreach (Type type in new[] { typeof(IronSourceEvents), typeof(GooglePlaySavedGamesManager) })
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
                if (typeof(Delegate).IsAssignableFrom(field.FieldType))
                    field.SetValue(null, null);
    }

    /// <summary>
    /// A new empty cloud folder (GAME_CLOUD_PATH): another player's cloud account.
    /// </summary>
    static void NewCloud()
    {
        _cloud = NewFolder(_cloud, "GAME_CLOUD_PATH", "cloud-");
    }

    /// <summary>
    /// Deletes the old folder and points the variable at a new one under the temp folder.
    /// </summary>
    static string NewFolder(string old, string variable, string prefix)
    {
        if (old != null && Directory.Exists(old))
            Directory.Delete(old, true);
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", prefix + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable(variable, folder);
        return folder;
    }
}
