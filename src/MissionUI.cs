/*
 * Shows the current mission's level number, description and progress counter while the game is in
 * Missions mode, and replays the counter's "Enter" animation when the shown progress changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionUI : MonoBehaviour
{
    [System.Serializable]
    public class MissionUi
    {
        [HideInInspector]
        public int MissionId;

        public Animator CompleteAnimator;

        public Text MissionText;

        public Text CompletionText;
    }

    public MissionUi Mission;
    public Text LevelText;

    public void UpdateMission()
    {
        // Does nothing outside Missions mode, so the labels keep their last values.
        if (GameModeController.Instance.CurrentMode != GameModeController.GameMode.Missions)
        {
            return;
        }

        var current = MissionController.Instance.GetCurrent();
        if (current == null)
        {
            // With no current mission the text is cleared and the saved MissionsAvailable flag is
            // set to false.
            Mission.MissionText.text = string.Empty;
            SaveGame.Instance.MissionsAvailable = false;
            return;
        }

        var details = MissionController.Instance.GetDetails(current.Type);
        if (details == null)
        {
            Debug.LogWarning("Add details for mission " + current.Type);
            return;
        }

        // The zero-based mission number is shown one-based with two digits, e.g. number 4 shows as
        // "05".
        LevelText.text = string.Format("{0:00}", (MissionController.Instance.GetNumber(current) + 1));

        if (MissionController.Instance.IsCompleted)
        {
            LocalizationLoader.Instance.SetText(Mission.MissionText, "Locale.Completed");
            // A completed mission shows its target on both sides, e.g. "5/5", and the animation
            // always replays.
            Mission.CompletionText.text = string.Format("{0}/{1}", current.CompletionValue, current.CompletionValue);
            Mission.CompletionText.GetComponent<Animator>().Play("Enter", -1, 0);
            return;
        }

        LocalizationLoader.Instance.SetText(Mission.MissionText, details.Description);
        // The optional in-a-row suffix is appended and the whole line is upper-cased.
        Mission.MissionText.text = string.Format("{0} {1}", Mission.MissionText.text, current.InARow ? LocalizationLoader.Instance.GetText("Locale.InARow") : string.Empty).ToUpper();

        var prev = Mission.CompletionText.text;
        Mission.CompletionText.text = string.Format("{0}/{1}", current.Value, current.CompletionValue);

        // The previous counter text is compared by suffix, e.g. "2/5" becoming "3/5" replays the
        // animation, but an unchanged "3/5" does not.
        if (gameObject.activeSelf && !prev.EndsWith(Mission.CompletionText.text))
        {
            Mission.CompletionText.GetComponent<Animator>().Play("Enter", -1, 0);
        }
    }
}
