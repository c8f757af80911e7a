/*
 * Runs a horizontal copter picker. Start clones one CopterItem per copter, sizes the content,
 * scrolls to the current copter and spaces items ObjWidth apart. ChangeCopter redraws the stat
 * pips, bonus icon, upgrade prices and buttons, and max labels for one copter, then hands the
 * copter to BuyButton. Update treats a press and release that move the content less than
 * ScrollTresshold as a tap, raycasts for a CopterItem, toggles the scroll arrows and plays scroll
 * ticks. ChangeIngameCopter pushes CopterContainer's current copter to the loader, audio and
 * controller, and AdUnlocking refreshes the copter last passed to ChangeCopter after an ad.
 */
using System;
using TapticPlugin;
using UnityEngine;
using UnityEngine.UI;

public class CopterChanger : MonoBehaviour
{
    public LayerMask ItemLayer;
    public GameObject ScrollContent;
    public GameObject ChopperObject;
    public GameObject ScrollArrowLeft;
    public GameObject ScrollArrowRight;
    public UpgdadeButton FirstUpgradeButton;
    public UpgdadeButton WindUpgradeButton;
    public UpgdadeButton StabilityUpgradeButton;
    public GameObject MaxFirstUpgrade;
    public GameObject MaxSecondUpgrade;
    public GameObject MaxThirdUpgrade;
    public GameObject BonusCoins;
    public GameObject BonusTreasure;
    public GameObject BonusItems;
    public GameObject BonusExperience;
    public GameObject BonusLife;

    public Text SelectedCounterText;
    private RootMenuController rootChanger;

    /// <summary>
    /// Upgrade prices indexed by the stat's current level, clamped to the last entry:
    /// AdjustmentForce 2 gives 250, and 7 clamps to index 5, giving 1.
    /// </summary>
    public static readonly int[] UpgradePrizeAdjustment = {50, 50, 250, 400, 850, 1};
    public static readonly int[] UpgradePrizeLives = {100, 250, 500, 750, 1, 1};
    public static readonly int[] UpgradePrizeWindResisitance = {50, 50, 150, 300, 750, 1};

    public Image[] WeightImages;
    public Image[] WindResistanceImages;
    public Image[] StabilityImages;

    public Color ColorOn;
    public Color ColorOff;

    CopterLoader copterLoader;
    CopterAudio _copterAudio;

    public BuyButton UsageButton;

    CopterItem[] Items;
    /// <summary>
    /// Item spacing, and the most the content may move between press and release for a tap to still
    /// count.
    /// </summary>
    const float ObjWidth = 235f;
    const float ScrollTresshold = 10f;

    private Camera UiCam;

    private float mouseDown;
    private Animator statAnim;
    private Animator stabilityStatAnim;
    private Animator windStatAnim;

    private Vector3 startPosition;

    private CopterController _copter;

    private int _currentCopterId;

    private void Start()
    {
        UiCam = UIController.Instance.UiCamera;
        rootChanger = GetComponentInParent<RootMenuController>();

        _copter = FindObjectOfType<CopterController>();
        copterLoader = FindObjectOfType<CopterLoader>();
        _copterAudio = FindObjectOfType<CopterAudio>();

        startPosition = ScrollContent.transform.localPosition;

        Vector3 tempPosition = ScrollContent.transform.localPosition;

        int copterCount = CopterContainer.Instance.Copters.Count;
        // Each stat row's Animator is found from its first pip, so all three image arrays must be
        // non-empty.
        statAnim = WeightImages[0].GetComponentInParent<Animator>();
        stabilityStatAnim = StabilityImages[0].GetComponentInParent<Animator>();
        windStatAnim = WindResistanceImages[0].GetComponentInParent<Animator>();

        Items = new CopterItem[copterCount];
        int current = CopterContainer.Instance.CurrentId();
        for (int i = 0; i < copterCount; i++)
        {
            GameObject temp = GameObject.Instantiate(ChopperObject, ScrollContent.transform);
            Items[i] = temp.GetComponent<CopterItem>();
            Items[i].SetCopterDetails(CopterContainer.Instance.Copters[i], i);

            // Scrolls so the current copter shows two slots in: current 5 moves x by -(235 × 3 +
            // 40) = -745, while current 0 moves it by +430.
            if (i == current)
            {
                // Scrolls so the current copter is in view, with the same 40 that OnEnable adds.
                tempPosition.x -= ObjWidth * (i - 2) + 40;
            }
        }

        // A fixed 2560 plus 235 per copter; 10 copters give 4910.
        float Width = 2560f + (copterCount * ObjWidth);

        RectTransform rect = ScrollContent.GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(Width, rect.sizeDelta.y);

        ScrollContent.transform.localPosition = tempPosition;

        // The template is hidden only after cloning, and it is still read below as the x origin.
        ChopperObject.SetActive(false);
        Items[current].ChangeCopter(false);
        Items[current].SetSelected(true);
        for (int i = 0; i < Items.Length; i++)
        {
            Vector3 tempItemPosition = Items[i].transform.localPosition;
            // Item i sits i × 235 right of the template: item 3 is at template x + 705.
            tempItemPosition.x = ChopperObject.GetComponent<RectTransform>().localPosition.x + i * ObjWidth;
            Items[i].transform.localPosition = tempItemPosition;
        }

    }

    private void OnEnable()
    {
        // Unity calls OnEnable before Start on the first activation, so Items is still null then
        // and Start handles the first scroll.
        if (Items != null && CopterContainer.Instance != null)
        {
            // move to correct position
            int current = CopterContainer.Instance.CurrentId();
            Vector3 tempPosition = startPosition;
            tempPosition.x -= ObjWidth * (current - 2) + 40;
            ScrollContent.transform.localPosition = tempPosition;

            // Two-digit display: current 4 shows "05".
            SelectedCounterText.text = $"{current + 1:00}";
        }
        // -1 means no press since enabling, which holds back scroll sounds in Update.
        mouseDown = -1f;
    }

    public void ChangeIngameCopter()
    {
        copterLoader.SetActive(CopterContainer.Instance.CurrentId());
        _copterAudio.SetAudio(CopterContainer.Instance.Current().Sound);
        _copter.ChangeCopter();
    }

    public void ChangeCopter(int copterId, bool unlock = false)
    {
        // Stored for AdUnlocking, which acts on the last copter shown here.
        _currentCopterId = copterId;
        CopterContainer.CopterDetails copterDetails = CopterContainer.Instance.Copters[copterId];
        if (unlock)
        {
            // After an unlock the item reloads its details so it stops showing as locked.
            Items[copterId].SetCopterDetails(copterDetails, copterId);
        }

        rootChanger.SetActive(copterId);

        SelectedCounterText.text = $"{copterId + 1:00}";

        // With no bonus the panel is hidden. Otherwise it is turned off, one icon is chosen, then
        // it is turned back on, so it is reactivated even if it was already active.
        if (copterDetails.BonusType == CopterContainer.CopterBonusType.None) {
            BonusCoins.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            BonusCoins.transform.parent.gameObject.SetActive(false);
            BonusCoins.SetActive(copterDetails.BonusType == CopterContainer.CopterBonusType.Coins);
            BonusExperience.SetActive(copterDetails.BonusType == CopterContainer.CopterBonusType.Experience);
            BonusItems.SetActive(copterDetails.BonusType == CopterContainer.CopterBonusType.Items);
            BonusLife.SetActive(copterDetails.BonusType == CopterContainer.CopterBonusType.Life);
            BonusTreasure.SetActive(copterDetails.BonusType == CopterContainer.CopterBonusType.Treasure);
            BonusCoins.transform.parent.gameObject.SetActive(true);
        }

        // Pips below the max are shown and lit below the current level: max 4 with force 2 lights
        // pips 0 and 1, dims 2 and 3, and hides the rest.
        for (int i = 0; i < WeightImages.Length; i++)
        {
            if (i < copterDetails.AdjustmentMax)
            {
                WeightImages[i].enabled = true;
                WeightImages[i].color = copterDetails.AdjustmentForce > i ? ColorOn : ColorOff;
            }
            else
            {
                WeightImages[i].enabled = false;
            }
        }
        statAnim.Play("StatChanged");

        for (int i = 0; i < WindResistanceImages.Length; i++)
        {
            if (i < copterDetails.WindMax)
            {
                WindResistanceImages[i].enabled = true;
                WindResistanceImages[i].color = copterDetails.Toughness > i ? ColorOn : ColorOff;
            }
            else
            {
                WindResistanceImages[i].enabled = false;
            }
        }
        windStatAnim.Play("StatChanged");

        for (int i = 0; i < StabilityImages.Length; i++)
        {
            if (i < copterDetails.LivesMax)
            {
                StabilityImages[i].enabled = true;
                StabilityImages[i].color = copterDetails.Lifes > i ? ColorOn : ColorOff;
            }
            else
            {
                StabilityImages[i].enabled = false;
            }
        }
        stabilityStatAnim.Play("StatChanged");

        // Each button is priced for its stat's current level, clamped to the last entry of its
        // table.
        FirstUpgradeButton.SetUpgradeDetails(UpgradePrizeAdjustment[Mathf.Min(UpgradePrizeAdjustment.Length - 1, copterDetails.AdjustmentForce)]);
        WindUpgradeButton.SetUpgradeDetails(UpgradePrizeWindResisitance[Mathf.Min(UpgradePrizeWindResisitance.Length - 1, copterDetails.Toughness)]);
        StabilityUpgradeButton.SetUpgradeDetails(UpgradePrizeLives[Mathf.Min(UpgradePrizeLives.Length - 1, copterDetails.Lifes)]);

        // Upgrade buttons show only for an unlocked copter whose stat is below its max.
        FirstUpgradeButton.gameObject.SetActive(!copterDetails.IsLocked && copterDetails.AdjustmentForce < copterDetails.AdjustmentMax);
        WindUpgradeButton.gameObject.SetActive(!copterDetails.IsLocked && copterDetails.Toughness < copterDetails.WindMax);
        StabilityUpgradeButton.gameObject.SetActive(!copterDetails.IsLocked && copterDetails.Lifes < copterDetails.LivesMax);

        // The max label shows only for an unlocked copter whose stat max exceeds 2 and whose level
        // has reached it.
        MaxFirstUpgrade.SetActive(!copterDetails.IsLocked && copterDetails.AdjustmentMax > 2 && !(copterDetails.AdjustmentForce < copterDetails.AdjustmentMax));
        MaxSecondUpgrade.SetActive(!copterDetails.IsLocked && copterDetails.WindMax > 2 && !(copterDetails.Toughness < copterDetails.WindMax));
        MaxThirdUpgrade.SetActive(!copterDetails.IsLocked && copterDetails.LivesMax > 2 && !(copterDetails.Lifes < copterDetails.LivesMax));

        // The chosen item is not touched here; it sets its own selected state.
        for (int i=0; i < Items.Length; i++)
        {
            if (i != copterId)
            {
                Items[i].SetSelected(false);
            }
        }

        UsageButton.SetupBuyButton(copterDetails, copterId);
    }

    public void AdUnlocking()
    {
        // RecudeAdCount's result only picks the sound; the button and item are refreshed either
        // way.
        bool unlocked = CopterContainer.Instance.RecudeAdCount(_currentCopterId);
        AudioController.Instance.Play(unlocked ? AudioTag.AudioTagEffect.CopterUnlock : AudioTag.AudioTagEffect.Purchase);
        CopterContainer.CopterDetails copterDetails = CopterContainer.Instance.Copters[_currentCopterId];
        UsageButton.SetupBuyButton(copterDetails, _currentCopterId);
        Items[_currentCopterId].SetCopterDetails(copterDetails,_currentCopterId);


    }

    private float _tempSoundPosition;
    
    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Content x at press; release compares against it to tell a tap from a drag.
            mouseDown = ScrollContent.transform.localPosition.x;

        } else
        if (Input.GetMouseButtonUp(0))
        {
            float mouseUp = ScrollContent.transform.localPosition.x;
            RaycastHit hit;
            // Press at x = -300 and release at -305 moves 5, under 10, so it counts as a tap. The
            // ray uses 3D physics on ItemLayer, so items need colliders.
            if (Math.Abs(mouseUp - mouseDown) < ScrollTresshold && Physics.Raycast(UiCam.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, ItemLayer.value))
            {

                CopterItem item = hit.collider.GetComponent<CopterItem>();
                if (item != null)
                {
                    item.ChangeCopter(true);
                }
            }
        }

        // Left arrow shows once scrolled past -10; right arrow shows while x is above -1400.
        ScrollArrowLeft.SetActive(ScrollContent.transform.localPosition.x < -ScrollTresshold);
        ScrollArrowRight.SetActive(ScrollContent.transform.localPosition.x > -1400);



        if (mouseDown != -1f)
        {
            // A tick plays each time the content moves more than 2.2 world units horizontally from
            // the last tick position.
            if (Mathf.Abs(_tempSoundPosition - ScrollContent.transform.position.x) > 2.2f)
            {
                _tempSoundPosition = ScrollContent.transform.position.x;
                AudioController.Instance.Play(AudioTag.AudioTagEffect.Scroller);
                if (SettingsController.Instance.Haptics)
                {
                    TapticManager.Impact(ImpactFeedback.Light);
                }
            }
        }
        
    }
}
