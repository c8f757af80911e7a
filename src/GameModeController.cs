/*
 * Holds the current game mode as a scene singleton. Switching to a different mode resets
 * ReviveUsed and tells the UI to refresh; setting the same mode does nothing.
 */
using UnityEngine;

public class GameModeController : MonoBehaviour {
	[System.Serializable]
	public enum GameMode {
		Normal,
		Missions,
		Battle,
		Tutorial
	}

	public static GameModeController Instance { get; private set; }

	public GameMode CurrentMode;

	public bool ReviveUsed { get; set; }

	/* Initialize values */
	protected void Awake () {
		Instance = this;
	}

	public void SetGameMode (GameMode mode) {
		if (CurrentMode == mode) {
			return;
		}

		ReviveUsed = false;

		CurrentMode = mode;

		UIController.Instance.UpdateGameMode ();
	}
}
