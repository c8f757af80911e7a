/*
 * One slot in the copter selection list. It shows a copter's number, image and lock tint,
 * remembers its list index, and passes that index to CopterChanger when chosen.
 */
using UnityEngine;
using UnityEngine.UI;

public class CopterItem : MonoBehaviour
{
    public GameObject LockObject;
    public Image CopperImage;
    public Image Selected;
    public Text ItemNumber;
    public CopterChanger CopterChanger;
    public Color CopterLockedColor;
    public Color AvailableColor;
    public Color DisableColor;

    private int _id;

    public void SetCopterDetails(CopterContainer.CopterDetails details, int number)
    {
        // _id keeps the zero-based index, and the label shows it one-based with two digits.
        // Example: index 4 displays "05".
        _id = number;
        number++;
        ItemNumber.text = number.ToString("00");
        if (details.IsLocked)
        {
            CopperImage.color = CopterLockedColor;
            LockObject.SetActive(true);
        }
        else
        {
            CopperImage.color = Color.white;
            LockObject.SetActive(false);
        }
        CopperImage.sprite = details.CopterImage;
    }

    public void ChangeCopter(bool playAudio = false)
    {
        // Only this item's highlight is turned on. Other items' highlights are not changed here.
        SetSelected(true);
        CopterChanger.ChangeCopter(_id);
        if (playAudio)
        {
            AudioController.Instance.Play(AudioTag.AudioTagEffect.Select);
        }
    }

    public void SetSelected(bool selected)
    {
        Selected.enabled = selected;
    }

    public void SetOpen()
    {

    }
}
