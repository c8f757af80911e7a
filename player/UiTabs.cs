// The UI part of scene 1: the menu's tab bar wiring. In the scene each tab Button's onClick opens
// its page and marks the tab (TapController.ButtonsSet); the game's UltimateMenu knows the Home
// and Copters pages, so the profile and settings pages are shown here over an open menu. The
// player presses these methods (`press MenuTabs.Settings`) as a finger would tap the tabs.
using UnityEngine;

public class MenuTabs : MonoBehaviour
{
    public UltimateMenu Menu;
    public TapController Tabs;
    public GameObject PlayerPage;
    public GameObject SettingsPage;

    public void Home()
    {
        Menu.OpenMenu(MenuType.Home);
        ShowPage(null, 0);
    }

    public void Copters()
    {
        Menu.OpenMenu(MenuType.Copters);
        ShowPage(null, 1);
    }

    public void Profile()
    {
        LeaveHome();
        ShowPage(PlayerPage, 2);
    }

    public void Settings()
    {
        LeaveHome();
        ShowPage(SettingsPage, 3);
    }

    /// <summary>
    /// The profile and settings pages are not Home: the menu is moved off its Home page (so the
    /// back key goes Home instead of asking to quit) and both of its pages are hidden.
    /// </summary>
    void LeaveHome()
    {
        if (Menu.IsInHome())
        {
            Menu.OpenMenu(MenuType.Copters);
        }
        Menu.HomePage.SetActive(false);
        Menu.CoptersPage.SetActive(false);
    }

    void ShowPage(GameObject page, int tab)
    {
        PlayerPage.SetActive(page == PlayerPage);
        SettingsPage.SetActive(page == SettingsPage);
        Tabs.ButtonsSet(tab);
    }

    /// <summary>
    /// When the game opens a menu page itself (UltimateMenu.OpenMenu from the back key or the
    /// in-game menu button), the profile or settings page gives way to it.
    /// </summary>
    void LateUpdate()
    {
        if ((PlayerPage.activeSelf || SettingsPage.activeSelf) && (Menu.HomePage.activeSelf || Menu.CoptersPage.activeSelf))
        {
            ShowPage(null, Menu.HomePage.activeSelf ? 0 : 1);
        }
    }

    void OnDisable()
    {
        PlayerPage.SetActive(false);
        SettingsPage.SetActive(false);
    }
}
