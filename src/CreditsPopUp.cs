/*
 * Credits panel that hides the shared UI layout while it is open, restores it when closed, and has
 * two buttons that open external pages in the browser.
 */
using UnityEngine;

public class CreditsPopUp : MonoBehaviour
{
    private void OnEnable()
    {
        // The layout is toggled only when a UIController instance is set.
        if (UIController.Instance != null)
        {
            UIController.Instance.CommonLayout.SetActive(false);
        }
    }

    private void OnDisable()
    {
        if (UIController.Instance != null)
        {
            UIController.Instance.CommonLayout.SetActive(true);
        }
    }

    public void ButtonOpenGaldeto()
    {
        Application.OpenURL("http://studio.example");
    }

    public void ButtonOpenSoundCloud()
    {
        Application.OpenURL("http://soundcloud.com/example_composer");
    }

}
