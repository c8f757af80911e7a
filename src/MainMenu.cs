/*
 * Main menu buttons: arcade hands off to the theme picker, missions closes the menu before
 * starting mission mode, and the remaining modes only log a message.
 */
using System.Collections;
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    void Start()
    {

    }

    public void ButtonArcade()
    {
        UIController.Instance.ButtonTheme();
    }

    public void ButtonMissions()
    {
        StartCoroutine(CloseMenu(GameModeController.GameMode.Missions));
    }

    public void ButtonDaily()
    {
        Debug.Log("not yet here");
    }

    public void ButtonQuickMatch()
    {
        Debug.Log("not yet here");
    }

    public void ButtonHeyPlay()
    {
        Debug.Log("not yet here");
    }

    /// <summary>
    /// Waits 0.2 seconds and plays Close only if layer 0 is still in Open. It then waits another
    /// 0.2 seconds, giving the animation time to play, before starting the given mode.
    /// </summary>
    IEnumerator CloseMenu(GameModeController.GameMode mode)
    {
        var timer = 0f;
        while (timer <= 0.2f)
        {
            timer += Time.deltaTime;
            yield return null;
        }
        var animator = GetComponent<Animator>();
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Open"))
        {
            animator.Play("Close");
        }
        timer = 0f;
        while (timer <= 0.2f)
        {
            timer += Time.deltaTime;
            yield return null;
        }
        UIController.Instance.StartGame(mode);
    }
}
