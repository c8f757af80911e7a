/*
 * Shows one theme as a selectable card with its number, small image, lock state and earned stars.
 * A highlight image also serves as its selection state, and choosing the card pushes its theme to
 * the ThemeUI details view.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThemeItem : MonoBehaviour
{
    public Image CopperImage;
    public Image Selected;
    public GameObject LockGameObject;
    public Text ItemNumber;
    public GameObject StarBox;
    public GameObject[] ThreeStars;
    public ThemeUI ThemeUi;
    public Color CopterLockedColor;
    public Color AvailableColor;
    public Color DisableColor;

    private ThemeController.Theme _itemTheme;
    private int _id;

    public void SetThemeDetails(ThemeController.Theme details, int number)
    {
        _id = number;
        _itemTheme = details;
        // The shown number is 1-based and two digits wide: index 0 displays as 01.
        number += 1;
        ItemNumber.text = number.ToString("00");
        CopperImage.color = details.IsLocked ? CopterLockedColor : AvailableColor;
        LockGameObject.SetActive(details.IsLocked);
        CopperImage.sprite = details.ThemeSmallImage;
        StarBox.SetActive(!details.IsLocked);
        // Star i lights when the high score reaches ComboStarLimits[i], so the limits need an
        // entry for each of ThreeStars.
        if (!details.IsLocked && details.ComboStarLimits != null)
            for (int i = 0; i < ThreeStars.Length; i++)
                ThreeStars[i].SetActive(details.HighScore >= details.ComboStarLimits[i]);
    }

    public void ChangeTheme(bool playAudio = false)
    {
        SetSelected(true);
        ThemeUi.ChangeObject(_itemTheme);
        if (playAudio)
            AudioController.Instance.Play(AudioTag.AudioTagEffect.Select);
    }

    public void SetSelected(bool selected)
    {
        Selected.enabled = selected;
    }

    public bool IsSelected()
    {
        return Selected.enabled;
    }

    /// <summary>
    /// Re-applies the stored theme so that unlocks and new scores show.
    /// </summary>
    public void UpdateThemeDetails()
    {
        SetThemeDetails(_itemTheme, _id);
    }
}
