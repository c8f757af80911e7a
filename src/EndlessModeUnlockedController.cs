/*
 * Button handler for the endless-unlocked popup. It clears mission state, leaves the
 * level-completed screen and returns home, then closes the popup and forces endless mode open.
 */
using Ricimi;
using UnityEngine;

public class EndlessModeUnlockedController : MonoBehaviour
{
    public void ButtonOpenEndlessMode()
    {
        SaveGame.Instance.ClearMissionValues();
        MissionController.Instance.IsCompleted = false;
        UIController.Instance.ShowLevelCompleted(false);
        UIController.Instance.UpdateScores();
        UIController.Instance.ButtonHome();

        // The popup is closed before endless mode is forced open.
        GetComponent<Popup>().Close();
        UIController.Instance.ForceOpenEndlessMode();
    }
}
