/*
 * Grants 5 diamonds and plays a level-up sound on the first enable only, recording that with the
 * saved "MI1Completed" key.
 */
using UnityEngine;

public class MissionsCompleted : MonoBehaviour
{
    private void OnEnable()
    {
        if (GameDataController.Exists("MI1Completed"))
        {
            return;
        }

        GameDataController.Save(true, "MI1Completed");
        UIController.Instance.CollectDiamondAnimate(5);
        AudioController.Instance.Play(AudioTag.AudioTagEffect.LevelUp);
    }
}
