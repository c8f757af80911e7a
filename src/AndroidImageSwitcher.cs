/*
 * Swaps the target Image's sprite for the assigned one, once, in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class AndroidImageSwitcher : MonoBehaviour
{
    public Image TargetImage;
    public Sprite AndroidSprite;

    private void Awake()
    {
        TargetImage.sprite = AndroidSprite;
    }
}
