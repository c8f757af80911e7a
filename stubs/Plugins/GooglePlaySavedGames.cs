// Stand-in for the Android native plugin's Google Play saved games (GooglePlaySavedGamesManager and
// its result types), the cloud-save service. Snapshots are kept as files (name, description, played
// time and data) in a folder that stands for the player's cloud account: $GAME_CLOUD_PATH, default
// ~/game-cloud beside the default save folder, so two save folders (two devices) share one cloud.
// Every call answers at once through the manager's static events:
// CreateNewSnapshot stores and reports success; LoadAvailableSavedGames lists what is stored
// (success, possibly empty); LoadSpanshotByName returns the stored snapshot (or a failure when
// none has that name); ShowSavedGamesUI stands for the player tapping "new save" and raises
// ActionNewGameSaveRequest. No conflict is ever raised.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using SA.Common.Pattern;
using UnityEngine;

public class GooglePlaySavedGamesManager : Singleton<GooglePlaySavedGamesManager>
{
    static readonly JsonSerializerOptions FileFormat = new JsonSerializerOptions { IncludeFields = true };

    public static event Action ActionNewGameSaveRequest;
    public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded;
    public static event Action<GP_SnapshotConflict> ActionConflict;
    public static event Action<GooglePlayResult> ActionAvailableGameSavesLoaded;
    public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult;

    List<GP_SnapshotMeta> _availableGameSaves = new List<GP_SnapshotMeta>();

    public List<GP_SnapshotMeta> AvailableGameSaves
    {
        get { return _availableGameSaves; }
    }

    public void ShowSavedGamesUI(string title, int maxNumberOfSavedGamesToShow, bool allowAddButton = true, bool allowDelete = true)
    {
        Debug.Log("Saved games: '" + title + "' screen, new save requested");
        if (ActionNewGameSaveRequest != null)
            ActionNewGameSaveRequest();
    }

    public void CreateNewSnapshot(string name, string description, Texture2D coverImage, string spanshotData, long PlayedTime)
    {
        var snapshot = new GP_Snapshot();
        snapshot.meta = new GP_SnapshotMeta();
        snapshot.meta.Title = name;
        snapshot.meta.Description = description;
        snapshot.meta.TotalPlayedTime = PlayedTime;
        snapshot.stringData = spanshotData;
        Store(snapshot);

        Debug.Log("Saved games: snapshot '" + name + "' stored (" + spanshotData.Length + " chars)");
        if (ActionGameSaveResult != null)
            ActionGameSaveResult(new GP_SpanshotLoadResult(true, "Snapshot saved", snapshot));
    }

    public void LoadAvailableSavedGames()
    {
        _availableGameSaves = new List<GP_SnapshotMeta>();
        foreach (string file in Directory.GetFiles(CloudFolder(), "*.json"))
            _availableGameSaves.Add(Read(file).meta);

        if (ActionAvailableGameSavesLoaded != null)
            ActionAvailableGameSavesLoaded(new GooglePlayResult(true, _availableGameSaves.Count + " saved games"));
    }

    public void LoadSpanshotByName(string name)
    {
        GP_SpanshotLoadResult result;
        string file = SnapshotFile(name);
        if (File.Exists(file))
        {
            GP_Snapshot snapshot = Read(file);
            Debug.Log("Saved games: snapshot '" + name + "' loaded");
            result = new GP_SpanshotLoadResult(true, "Snapshot loaded", snapshot);
        }
        else
        {
            result = new GP_SpanshotLoadResult(false, "No snapshot named " + name, null);
        }

        if (ActionGameSaveLoaded != null)
            ActionGameSaveLoaded(result);
    }

    internal static void Store(GP_Snapshot snapshot)
    {
        File.WriteAllText(SnapshotFile(snapshot.meta.Title), JsonSerializer.Serialize(snapshot, FileFormat));
    }

    static string SnapshotFile(string name)
    {
        return Path.Combine(CloudFolder(), name + ".json");
    }

    static GP_Snapshot Read(string file)
    {
        return JsonSerializer.Deserialize<GP_Snapshot>(File.ReadAllText(file), FileFormat);
    }

    static string CloudFolder()
    {
        string path = Environment.GetEnvironmentVariable("GAME_CLOUD_PATH");
        if (string.IsNullOrEmpty(path))
            path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "game-cloud");
        Directory.CreateDirectory(path);
        return path;
    }
}

public class GooglePlayResult
{
    public bool IsSucceeded { get; private set; }
    public string Message { get; private set; }

    internal GooglePlayResult(bool isSucceeded, string message)
    {
        IsSucceeded = isSucceeded;
        Message = message;
    }
}

public class GP_SpanshotLoadResult : GooglePlayResult
{
    public GP_Snapshot Snapshot { get; private set; }

    internal GP_SpanshotLoadResult(bool isSucceeded, string message, GP_Snapshot snapshot) : base(isSucceeded, message)
    {
        Snapshot = snapshot;
    }
}

public class GP_Snapshot
{
    public GP_SnapshotMeta meta;
    public string stringData;
}

public class GP_SnapshotMeta
{
    public string Title;
    public string Description;
    public long TotalPlayedTime;
}

public class GP_SnapshotConflict
{
    public GP_Snapshot Snapshot { get; private set; }
    public GP_Snapshot ConflictingSnapshot { get; private set; }

    internal GP_SnapshotConflict(GP_Snapshot snapshot, GP_Snapshot conflictingSnapshot)
    {
        Snapshot = snapshot;
        ConflictingSnapshot = conflictingSnapshot;
    }

    /// <summary>Keeps the chosen snapshot as the stored one.</summary>
    public void Resolve(GP_Snapshot snapshot)
    {
        GooglePlaySavedGamesManager.Store(snapshot);
    }
}
