/// <summary>
/// Pages of the UltimateMenu.
/// </summary>
public enum MenuType
{
    Home,
    Copters
}
