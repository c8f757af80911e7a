/*
 * Switches in-game overlays: the mode-specific panel plus the failed, revive, description and
 * completed screens.
 */
using UnityEngine;

public class IngameLayoutController : MonoBehaviour
{
    public GameObject ComboModeObject;
    public GameObject NormalModeObject;
    public GameObject MissionModeObject;
    public GameObject TutorialModeObject;
    public GameObject LevelFailedObject;
    public GameObject LevelDescriptionObject;
    public GameObject LevelCompletedObject;
    public ReviveUI ReviveObject;
    public ScoreAreaController ScoreController;

    private void Start()
    {
        UpdateLayout();
    }

    public void UpdateLayout()
    {
        // For Normal, Battle or Missions, exactly one of these three objects is active. Any other
        // mode leaves all three off, and the tutorial object is not changed here.
        NormalModeObject.SetActive(GameModeController.Instance.CurrentMode == GameModeController.GameMode.Normal);
        ComboModeObject.SetActive(GameModeController.Instance.CurrentMode == GameModeController.GameMode.Battle);
        MissionModeObject.SetActive(GameModeController.Instance.CurrentMode == GameModeController.GameMode.Missions);
    }

    public void ShowFailed(bool enable, bool overrideRevive = false)
    {
        // When failing, the revive panel is shown instead of the failed screen if a revive is
        // available. overrideRevive forces the failed screen. Disabling hides only the failed
        // screen, not the revive panel.
        if (!overrideRevive && enable && ReviveObject.ReviveAvailable())
        {
            ReviveObject.gameObject.SetActive(true);
        }
        else
        {
            LevelFailedObject.SetActive(enable);
        }
    }

    public void ShowDescription(bool enable)
    {
        LevelDescriptionObject.SetActive(enable);
    }

    public void ShowCompleted(bool enable)
    {
        LevelCompletedObject.SetActive(enable);
    }
}
