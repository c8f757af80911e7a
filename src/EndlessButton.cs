/*
 * Shows the lock overlay on the endless-mode button while mission progress is below 5. The check
 * runs each time the button is enabled.
 */
using UnityEngine;

public class EndlessButton : MonoBehaviour
{
    public GameObject LockedObject;

    private void OnEnable()
    {
        LockedObject.SetActive(SaveGame.Instance.MissionProgress < 5);
    }
}
