/*
 * Builds a horizontal strip of theme items from ThemeController's order list, selects the current
 * theme's item, and turns taps on the strip into theme selection. Start clones the ChopperObject
 * template once per ThemeOrder entry under ScrollContent, fills each clone through
 * ThemeItem.SetThemeDetails and sizes the scroll content to fit them. Update tells a tap from a
 * drag by how far the content moved between press and release. On a tap it raycasts from the UI
 * camera to find the item, whose ChangeTheme opens the details view. While the strip moves after a
 * press, it plays a scroll tick and a light haptic.
 */
using System;
using TapticPlugin;
using UnityEngine;
using UnityEngine.UI;

public class ThemeChanger : MonoBehaviour
{
    public LayerMask ItemLayer;
    public GameObject ScrollContent;
    public GameObject ChopperObject;
    public GameObject ScrollArrowLeft;
    public GameObject ScrollArrowRight;
    public BuyButton UsageButton;

    /// <summary>
    /// One entry per ThemeOrder position, indexed the same way as ThemeController.GetTheme.
    /// </summary>
    private ThemeItem[] Items;
    private ThemeUI rootChanger;
    private const float ObjWidth = 235.0F;
    /// <summary>
    /// Largest content movement, in local units, between press and release that still counts as a
    /// tap rather than a drag.
    /// </summary>
    private const float ScrollTresshold = 10;
    private Camera UiCam;
    /// <summary>
    /// Content x at the last press; -1 means no press since the object was enabled, which keeps the
    /// scroll sound silent until the first touch.
    /// </summary>
    private float mouseDown;
    private Animator statAnim;
    /// <summary>
    /// World x of the content when the last scroll tick played.
    /// </summary>
    private float _tempSoundPosition;

    private void Start()
    {
        UiCam = UIController.Instance.UiCamera;
        rootChanger = GetComponentInParent<ThemeUI>();

        var originalPosition = ScrollContent.transform.localPosition;
        var groupCount = ThemeController.Instance.ThemeOrder.Length;
        Items = new ThemeItem[groupCount];

        // The tutorial has no item in the strip, so while it is current the first ordered theme is
        // selected instead.
        var currentTheme = ThemeController.Instance.GetCurrent();
        if (currentTheme.Equals(ThemeController.Instance.Tutorial))
            currentTheme = ThemeController.Instance.GetFirst();
        var offsetX = 0.0F;
        int selectedIndex = 0;
        for (var i = 0; i < groupCount; i++)
        {
            // An extra 80-unit gap comes before every third item from index 3 on, so item 4 sits
            // 4*235 + 80 = 1020 units from the template position.
            if (i > 1 && i % 3 == 0)
                offsetX += 80.0F;
            var group = Instantiate(ChopperObject, ScrollContent.transform);
            Items[i] = group.GetComponent<ThemeItem>();
            var theme = ThemeController.Instance.GetTheme(i);
            Items[i].SetThemeDetails(theme, i);
            if (theme.Equals(currentTheme))
                selectedIndex = i;
            group.transform.localPosition = new Vector3(group.transform.localPosition.x + offsetX + i * ObjWidth,
                group.transform.localPosition.y, group.transform.localPosition.z);
        }
        // Width covers all items, the group gaps and a fixed 3100 margin; with 7 items the gaps
        // total 160 and the width is 3100 + 160 + 1645 = 4905.
        var scrollWidth = 3100.0F + offsetX + (groupCount * ObjWidth);
        var rt = ScrollContent.GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(scrollWidth, rt.sizeDelta.y);
        originalPosition.x -= 200.0F;
        ScrollContent.transform.localPosition = originalPosition;

        // The template is hidden only after cloning, so the clones stay active.
        ChopperObject.SetActive(false);
        // The current level's item is the one selected on open.
        Items[selectedIndex].ChangeTheme();
        Items[selectedIndex].SetSelected(true);
    }

    void OnEnable()
    {
        mouseDown = -1;
    }

    /// <summary>
    /// Sends the theme to the parent ThemeUI and deselects every item except orderIndex, whose
    /// highlight is left unchanged.
    /// </summary>
    public void ChangeTheme(ThemeController.Theme theme, int orderIndex)
    {
        rootChanger.ChangeObject(theme);
        for (int i = 0; i < Items.Length; i++)
        {
            if (i == orderIndex)
                continue;

            Items[i].SetSelected(false);
        }
    }

    /// <summary>
    /// Redraws the lock, colour and stars of each highlighted item from its theme's current data.
    /// </summary>
    public void UnlockUpdateItem()
    {
        for (int i = 0; i < Items.Length; i++)
        {
            if (Items[i].IsSelected())
            {
                Items[i].UpdateThemeDetails();
            }
        }
    }

    private void Update()
    {
        // Input is ignored while the MoreNeeded panel is open, so taps on it do not select items
        // behind it.
        if (rootChanger == null || rootChanger.MoreNeeded.gameObject.activeSelf)
            return;
        if (Input.GetMouseButtonDown(0))
        {
            mouseDown = ScrollContent.transform.localPosition.x;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            var mouseUp = ScrollContent.transform.localPosition.x;
            RaycastHit hit;
            // A release counts as a tap only when the content moved less than 10 units; a press at
            // x=-200 with release at -195 taps, a release at -260 does not.
            if (Mathf.Abs(mouseUp - mouseDown) < ScrollTresshold &&
                (Physics.Raycast(UiCam.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity,
                    ItemLayer.value)))
            {
                var item = hit.collider.GetComponent<ThemeItem>();
                if (item != null)
                {
                    item.ChangeTheme(true);
                }
            }
        }
        // mouseDown is not reset after a release, so from the first touch on, any later movement
        // of the content can trigger ticks.
        if (mouseDown != -1)
        {
            // One tick per 2.2 world units of travel, measured from where the last tick played.
            if (Mathf.Abs(_tempSoundPosition - ScrollContent.transform.position.x) > 2.2F)
            {
                _tempSoundPosition = ScrollContent.transform.position.x;
                AudioController.Instance.Play(AudioTag.AudioTagEffect.Scroller);
                if (SettingsController.Instance.Haptics)
                    TapticManager.Impact(ImpactFeedback.Light);
            }
        }
    }
}
