/*
 * Offsets an in-game menu button on iPhone X and disables it while a completed mission is on
 * screen.
 */
using Ricimi;
using UnityEngine;

public class MenuButtonIngame : MonoBehaviour
{

    private AnimatedButton _button;

    // Use this for initialization
	void Start ()
	{
		_button = GetComponent<AnimatedButton>();
	    // Raised by 75 local units on iPhone X layouts.
	    if (DeviceSettings.IsIphoneX)
	        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 75, transform.localPosition.z);
	}

    void LateUpdate()
    {
        // Disabled only in Missions mode once the current mission is completed; on any other
        // frame, a disabled button is re-enabled.
        if (_button != null && MissionController.Instance != null && GameModeController.Instance != null && GameModeController.Instance.CurrentMode == GameModeController.GameMode.Missions && MissionController.Instance.IsCompleted)
        {
            _button.interactable = false;
        }
        else if (_button != null && !_button.interactable)
        {
            _button.interactable = true;
        }
    }

}
