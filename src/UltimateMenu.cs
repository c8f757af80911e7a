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
    /// Closing the menu resumes the run: UIController.Resume only closes it, so the pause is
    /// cleared here.
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);
        UIController.Instance.UnPause();
    }
}
