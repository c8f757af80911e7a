/*
 * Moves the game's saved state to and from Google Play saved games as one JSON string. GetSaveData
 * builds that string from four scene singletons, and ReadSaveData hands each section back to its
 * owner. Awake subscribes to the saved-games manager's events and OnDestroy removes them. To load,
 * LoadSavedGames asks for the list of saves and then loads the first one by name; to save,
 * ActionNewGameSaveRequest captures the data, asks for a screenshot, waits about 0.2 seconds and
 * creates a snapshot. When two snapshots conflict, the one with more played time is kept.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using SA.Common.Pattern;


public class GPSSaveGame : MonoBehaviour {

	/// <summary>
	/// Gates every log call in this class; while false nothing is logged.
	/// </summary>
	private bool DEBUG = false;

	/// <summary>
	/// Top-level keys of the save JSON; writing and reading use the same strings, so renaming one
	/// makes existing saves skip that section.
	/// </summary>
	static string CHARACTER_DATA        = "Character";
	static string CHECKPOINT_OBJECTS    = "Themes";
	static string GAME_STATS            = "GameStats";
	static string MISSION_DATA			= "MissionStats";

	public static GPSSaveGame Instance { get; private set;}
    public bool SaveFound { get; private set; }

	/// <summary>
	/// Returns an empty string unless all four singletons exist, so a save never holds only some of
	/// the sections.
	/// </summary>
	public string GetSaveData() {
		if(SaveGame.Instance != null && CopterContainer.Instance != null && ThemeController.Instance != null && MissionController.Instance != null)
		{
			Dictionary<string, object> jsonData = new Dictionary<string, object>();
			jsonData.Add(CHARACTER_DATA, CopterContainer.Instance.ToJson());
			jsonData.Add(GAME_STATS, SaveGame.Instance.ToJson());
			jsonData.Add(CHECKPOINT_OBJECTS, ThemeController.Instance.ToJson());
			jsonData.Add(MISSION_DATA, MissionController.Instance.ToJson());

			return MiniJSON.Json.Serialize(jsonData);
		}
		return string.Empty;
	}

	/// <summary>
	/// Sections are applied in the order game stats, character, themes, missions, each only if its
	/// key is present and its singleton exists. Exceptions are swallowed, so a failure partway
	/// leaves the sections already applied in place.
	/// </summary>
	private void ReadSaveData(string saveData) {
		
		if(DEBUG) 
			Debug.Log("ReadSaveData called " + saveData);
		
		try {
			var dict = MiniJSON.Json.Deserialize(saveData) as Dictionary<string, object>;

			if(dict != null) {		
				if((dict.ContainsKey(GAME_STATS)) && SaveGame.Instance != null) {
					SaveGame.Instance.FromJson(dict[GAME_STATS] as Dictionary<string, object>, true);
				}
				if((dict.ContainsKey(CHARACTER_DATA)) && CopterContainer.Instance != null) {
					CopterContainer.Instance.FromJson(dict[CHARACTER_DATA] as Dictionary<string, object>);
				}
				if((dict.ContainsKey(CHECKPOINT_OBJECTS)) && ThemeController.Instance != null) {
					ThemeController.Instance.FromJson(dict[CHECKPOINT_OBJECTS] as Dictionary<string, object>);
				}

				if((dict.ContainsKey(MISSION_DATA)) && MissionController.Instance != null) {
					MissionController.Instance.FromJson(dict[MISSION_DATA] as Dictionary<string, object>);
				}
			}
		} catch(Exception e) {
			if(DEBUG)
				Debug.Log("ReadSaveData failed " + e.Message);
		}
		if(DEBUG)
			Debug.Log("ReadSaveData completed");
	}
		

	private bool _cloudInitialized = false;

	// Use this for initialization
	void Awake () {
		// Set in Awake, so if several instances exist the last one to wake wins.
		Instance = this;
        
		// The manager's events are static; removing the handlers in OnDestroy stops callbacks to a
		// destroyed component.
		GooglePlaySavedGamesManager.ActionNewGameSaveRequest += ActionNewGameSaveRequest;
		GooglePlaySavedGamesManager.ActionGameSaveLoaded     += ActionGameSaveLoaded;
		GooglePlaySavedGamesManager.ActionConflict           += ActionConflict;
        
		           
		_cloudInitialized = true;
		

	}

	void OnDestroy() {
		GooglePlaySavedGamesManager.ActionNewGameSaveRequest -= ActionNewGameSaveRequest;
		GooglePlaySavedGamesManager.ActionGameSaveLoaded     -= ActionGameSaveLoaded;
		GooglePlaySavedGamesManager.ActionConflict           -= ActionConflict;
	}

	private void OnCloudDataReceivedAction(iCloudData data) {
		
		
		if(DEBUG)
			Debug.Log("OnCloudDataReceivedAction");
		
		// Unsubscribes before doing anything else, so each subscription handles one delivery.
		iCloudManager.OnCloudDataReceivedAction -= OnCloudDataReceivedAction;

		// Empty data returns without touching game state.
		if (data.IsEmpty || data.StringValue.Length == 0)
		{
			
			if(DEBUG)
				Debug.Log(data.Key + " data is empty");
			return;
		}
		
		if(DEBUG)
			Debug.Log(data.Key + " size = " + data.StringValue.Length);

		ReadSaveData(data.StringValue);

	}
	
	
	private void HandleOnStoreDidChangeExternally(List<iCloudData> changedData) {
		
		foreach(iCloudData data in changedData) {
			if(DEBUG)
				Debug.Log("Cloud data with key:  " + data.Key + " was chnaged");
			// Reacts only to the "Saved-Game" key, the same name ActionNewGameSaveRequest uses for
			// snapshots.
			if(data.Key.Equals("Saved-Game") && data.StringValue != null) {
				ReadSaveData(data.StringValue);
			}
		}
      
		
	}

	/// <summary>
	/// Returns true only when SaveGame exists and a stored "ICloudOn" flag is present and false; a
	/// missing flag or a missing SaveGame counts as enabled.
	/// </summary>
	private bool iCloudDisabled() {
		if(SaveGame.Instance != null) {
			if(GameDataController.Exists("ICloudOn") && !GameDataController.Load<bool>("ICloudOn"))
				return true;
			else
				return false;
		}
		return false;
	}

	public void LoadSavedGames () {
		if(DEBUG)
			Debug.Log ("LoadSavedGames() loading saved games.. ");
		if(iCloudDisabled())
			return;
		if(DEBUG)
			Debug.Log ("LoadSavedGames() not disabled");
		autoLoad = true;
		// Subscribed on each call and removed by the handler, so each request gets one callback.
		GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded += ActionAvailableGameSavesLoaded;
		
		Singleton<GooglePlaySavedGamesManager>.Instance.LoadAvailableSavedGames();
		
	}

	void ActionAvailableGameSavesLoaded (GooglePlayResult res) {
		
		GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded -= ActionAvailableGameSavesLoaded;

		if(DEBUG)
			Debug.Log ("ActionAvailableGameSavesLoaded result " + res.IsSucceeded);
		
		if( res.IsSucceeded) {
			
			// Only the first save in the list is loaded, and SaveFound is set only on this path.
			if(Singleton<GooglePlaySavedGamesManager>.Instance.AvailableGameSaves.Count > 0) {
				//receive game save info
				SaveFound = true;
				GP_SnapshotMeta s = Singleton<GooglePlaySavedGamesManager>.Instance.AvailableGameSaves[0];
				
				Singleton<GooglePlaySavedGamesManager>.Instance.LoadSpanshotByName (s.Title);
			} 
			
			
		} else {
			if(DEBUG)
				Debug.Log ("Available Game Saves Load failed");
		}
		
		
	}

	public void SaveNow() {
		if(DEBUG)
			Debug.Log ("SaveNow called");
		
	
	}


	/// <summary>
	/// Passing false does nothing; passing true saves the current state before loading.
	/// </summary>
	public void SetICloud(bool activate) {
		if(activate) {
			ActionNewGameSaveRequest();
			LoadSavedGames();
		}
	}

	public void ActionNewGameSaveRequest () {
		if(DEBUG)
			Debug.Log("New  Game Save Requested, Creating new save..");
		
		
		// This played time goes into the snapshot metadata, and ActionConflict compares it.
		long totalPlayedTime = SaveGame.Instance.GetPlayedTime();
		
		string currentSaveName	= "Saved-Game";

		// Produces "Saved - " followed by today's date as month/day/year.
		string saveDetails = String.Format("{0} - {1:MM/dd/yyyy}", "Saved", System.DateTime.Now);
		
		string data = GetSaveData();
		
		GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
		// Requests a screenshot; CreateAfter reads the texture after the delay.
		RenderShareImage.Instance.TakeShot = true;

		StartCoroutine(CreateAfter(currentSaveName, saveDetails, data, totalPlayedTime));
		
	}

	/// <summary>
	/// The data string is captured before the wait, so changes made during the delay are not saved.
	/// </summary>
	private IEnumerator CreateAfter(string currentSaveName, string description, string data, long totalPlayedTime) {
		float timer = 0f;
		// Counts frame time until it passes 0.2 seconds, so the wait is always at least one frame.
		while(timer <= 0.2f) {
			timer += Time.deltaTime;
			yield return null;
		}
		Singleton<GooglePlaySavedGamesManager>.Instance.CreateNewSnapshot (currentSaveName, description, RenderShareImage.Instance.GetTexture(), data, totalPlayedTime);
	}
	
	void ActionGameSaveResult (GP_SpanshotLoadResult result) {
		GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;
		
		if(DEBUG)
			Debug.Log("ActionGameSaveResult: " + result.Message);
		
		if( result.IsSucceeded ) {
			if(DEBUG)
				Debug.Log("Games Saved: " + result.Snapshot.meta.Title);

		} else {
			if(DEBUG)
				Debug.Log("Games Save Failed");
		}
	}
	
	void ActionGameSaveLoaded (GP_SpanshotLoadResult result) {
		
		if(DEBUG)
			Debug.Log("ActionGameSaveLoaded: " + result.IsSucceeded + " message = " + result.Message);
		
		if( result.IsSucceeded ) {
			// Only successful loads reach ReadSaveData; failures leave game state unchanged.
			ReadSaveData(result.Snapshot.stringData);
		}
		
		autoLoad = false;
	}
	
	void ActionConflict (GP_SnapshotConflict result) {
		
		if(DEBUG == true)
			Debug.Log("Conflict Detected: ");
		
		//resolving conflict by rewritting snapshot with biggest playing time
		 
		
		GP_Snapshot original = result.Snapshot;
		GP_Snapshot conflicting = result.ConflictingSnapshot;
		
		GP_Snapshot snp = original;
		// On a tie the original snapshot is kept.
		if(original.meta.TotalPlayedTime < conflicting.meta.TotalPlayedTime) {
			snp = conflicting;
		}
		
		
		result.Resolve(snp);
	}

    private bool autoLoad;
}
