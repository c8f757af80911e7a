/*
 * Builds a row of ThemeItem cards for a fixed list of leaderboard ids, each 258 units right of the
 * previous one, and can redraw them all after an unlock.
 */
using UnityEngine;

public class ThemeRowSelectors : MonoBehaviour
{
    public GameObject ThemeItemObject;
    public string[] Themes;
    private ThemeItem[] _items;

    private const float ObjWidth = 258.0F;

    private void Start()
    {
        _items = new ThemeItem[Themes.Length];
        for (int i = 0; i < Themes.Length; i++)
        {
            var instat = Instantiate(ThemeItemObject, transform);
            _items[i] = instat.GetComponent<ThemeItem>();
            // An unknown id falls back to the first ordered theme.
            var theme = ThemeController.Instance.GetThemeForLeaderboard(Themes[i]);
            _items[i].SetThemeDetails(theme, i);
            var pos = instat.transform.localPosition;
            pos.x += i*ObjWidth;
            instat.transform.localPosition = pos;

        }
        ThemeItemObject.SetActive(false);
    }

    public void UnlockUpdateItem()
    {
        for (int i = 0; i < _items.Length; i++)
            _items[i].UpdateThemeDetails();
    }
}
