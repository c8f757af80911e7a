/*
 * Simple message popup that sets its text and closes through the Ricimi Popup on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class GenericPopUp : MonoBehaviour
{
    public Text PopUpText;

    public void SetText(string text)
    {
        PopUpText.text = text;
    }

    public void CloseButton()
    {
         GetComponent<Ricimi.Popup>().Close();
    }
}
