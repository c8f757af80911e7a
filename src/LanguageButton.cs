/*
 * One entry in the language list, showing a name, an optional flag and a selected marker.
 */
using Ricimi;
using UnityEngine;
using UnityEngine.UI;

public class LanguageButton : MonoBehaviour
{
    public Text LocaleText;
    public GameObject SelectedObject;
    public Image LangImage;

    public void SetTextAndSelection(string text, Sprite sprite, bool isSelected)
    {
        SetSelected(isSelected);
        LocaleText.text = text;
        // A null sprite hides the flag image instead of showing an empty one.
        if (sprite == null)
        {
            LangImage.enabled = false;
        }
        else
        {
            LangImage.enabled = true;
            LangImage.sprite = sprite;
        }
    }

    public void SetSelected(bool isSelected)
    {
        SelectedObject.SetActive(isSelected);
        // The selected button cannot be pressed, so the active language cannot be chosen again.
        GetComponent<AnimatedButton>().interactable = !isSelected;
    }
}
