using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Price tag of a copter upgrade button. Prices above 10 are paid in coins and 10 or less in
/// diamonds (RootMenuController), so the matching icon is shown.
/// </summary>
public class UpgdadeButton : MonoBehaviour
{
    public Text PriceText;
    public GameObject CoinIcon;
    public GameObject DiamondIcon;

    public void SetUpgradeDetails(int price)
    {
        PriceText.text = string.Format("X {0}", price);
        CoinIcon.SetActive(price > 10);
        DiamondIcon.SetActive(price <= 10);
    }
}
