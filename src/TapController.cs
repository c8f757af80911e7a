/*
 * Drives a tab bar: the pressed button becomes non-interactive and plays its selected animation,
 * and the unselected animation plays only on the previously current tab, or on every tab on the
 * first call. Enabling the bar selects tab 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class TapController : MonoBehaviour 
{
	public Button[] Buttons;

    /// <summary>
    /// Stays -1 until the first ButtonsSet call, which then plays the unselected animation on every
    /// other tab.
    /// </summary>
    private int current = -1;

	void OnEnable()
	{
		ButtonsSet();
	}

	public void ButtonsSet(int pressed = 0)
	{
        for (int i = 0; i < Buttons.Length; i ++)
        {
            Buttons[i].interactable = i != pressed;
            if (i == pressed)
            {
                Buttons[i].GetComponent<Animator>().Play("TabSelected", -1, 0);
            }
            else if(i == current || current == -1)
            {
                Buttons[i].GetComponent<Animator>().Play("TabUnselected", -1, 0);
            }
        }

        current = pressed;
	}
}
