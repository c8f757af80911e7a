using UnityEngine;

/// <summary>
/// The main menu. It is open while its GameObject is active and shows one page at a time.
/// </summary>
public class UltimateMenu : MonoBehaviour
{
    public GameObject HomePage;
    public GameObject CoptersPage;

    private MenuType _current;

    public void OpenMenu(MenuType menu)
    {
        gameObject.SetActive(true);
        _current = menu;
        HomePage.SetActive(menu == MenuType.Home);
        CoptersPage.SetActive(menu == MenuType.Copters);
    }

    /// <summary>
    /// True while the menu is open on its Home page.
    /// </summary>
    public bool IsInHome()
    {
        return gameObject.activeSelf && _current == MenuType.Home;
    }

    /// <summary>
    /// Closing the menu resumes a run that the menu paused (ButtonMenu and ButtonHome hide the
    /// in-game layout): UIController.Resume only closes it, so that pause is cleared here. A run
    /// paused by its own panel (a mission's description) stays paused until that panel's button.
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);
        if (!UIController.Instance.IngameLayout.activeSelf)
            UIController.Instance.UnPause();
    }
}
