/*
 * Builds and refreshes a vertical, scrolling list of achievements grouped under header rows. On
 * Awake, AchievementUIManager clones one header per change of group and one AchievementItem per
 * entry in AchievementController.Achievements, sizes the scroll content, then places everything in
 * a second pass. Each AchievementItem draws one of three states (collected, achieved but not
 * collected, in progress), and its CollectPrizes marks the entry collected through the controller
 * and redraws it from the controller's data. A language change reruns UpdateAchievements, which
 * redraws every item and header text. While the list scrolls after a press, Update plays a tick
 * sound and an optional haptic pulse.
 */
using Ricimi;
using SmartLocalization;
using TapticPlugin;
using UnityEngine;
using UnityEngine.UI;

public class AchievementItem : MonoBehaviour
{
    /// <summary>
    /// Index into AchievementController.Achievements, set by UpdateDetails; CollectPrizes uses it
    /// to mark and re-read the same entry.
    /// </summary>
    private int id;

    public Text title;
    public Text description1;
    public Text coinPrizeText2;
    public Text coinPrizeText;
    public Image BgFill;
    public Text FillText;

    public GameObject PrizeBox;

    public Image BgImage;
    public Image BadgeImage;

    public Color First;
    public Color Second;
    public Color CollectedColor;
    public Color NotReadyColor;

    public GameObject Collected;
    public AnimatedButton CollectButton;

    /// <summary>
    /// Shows one of three layouts, checked in order: collected, achieved but not collected, then in
    /// progress.
    /// </summary>
    public void UpdateDetails(AchievementController.LocalAchievement la, int counter)
    {
        id = counter;
        LocalizationLoader.Instance.SetText(description1, la.Description);
        coinPrizeText2.text = $"X {la.CoinPrize}";

        // Rows alternate background by index parity: counter 0 gets First, 1 gets Second, 2 gets
        // First again.
        BgImage.color = counter%2 == 0 ? First : Second;

        if (la.Achieved && la.Collected)
        {
            PrizeBox.SetActive(false);
            CollectButton.gameObject.SetActive(false);
            Collected.SetActive(true);
            BadgeImage.color = CollectedColor;
            BgFill.fillAmount = 1;
            FillText.text = $"{la.CompletionValue}/{la.CompletionValue}";
        }
        else if (la.Achieved)
        {
            // Achieved but not collected: the collect button shows the prize, and the bar is drawn
            // full whatever Value holds.
            PrizeBox.SetActive(false);
            CollectButton.gameObject.SetActive(true);
            coinPrizeText.text = $"X {la.CoinPrize}";
            Collected.SetActive(false);
            BadgeImage.color = CollectedColor;
            BgFill.fillAmount = 1;
            FillText.text = $"{la.CompletionValue}/{la.CompletionValue}";
        }
        else
        {
            // In progress: the prize box replaces the collect button.
            BadgeImage.color = NotReadyColor;
            Collected.SetActive(false);
            PrizeBox.SetActive(true);
            CollectButton.gameObject.SetActive(false);
            // Values above the goal give an amount above 1, which Image.fillAmount clamps to full.
            BgFill.fillAmount = (float)la.Value/la.CompletionValue;
            // The shown count is capped at the goal: Value 12 with CompletionValue 10 gives
            // "10/10", and Value 3 gives "3/10" with a 0.3 fill.
            FillText.text = $"{(la.Value > la.CompletionValue ? la.CompletionValue : la.Value)}/{la.CompletionValue}";
        }
    }


    /// <summary>
    /// SetCollected runs first because it returns the coin amount passed to the coin animation.
    /// UpdateDetails then reloads the entry so the row switches to the collected layout.
    /// </summary>
    public void CollectPrizes()
    {
        // The Animator is optional; without one the row skips the "Enter" animation.
        if (gameObject.GetComponent<Animator>() != null)
        {
            gameObject.GetComponent<Animator>().Play("Enter");
        }
        int val = AchievementController.Instance.SetCollected(id);
        AudioController.Instance.Play(AudioTag.AudioTagEffect.LevelComplete);

        AudioController.Instance.Play(AudioTag.AudioTagEffect.CoinFly);
        UIController.Instance.CollectCoinAnimate(val);

        UpdateDetails(AchievementController.Instance.GetAchievement(id), id);
    }
}

public class AchievementUIManager : MonoBehaviour
{
    public GameObject ScrollContent;
    public GameObject AchievementObject;
    public GameObject Splitter;
    public string[] SplitterTexts;

    /// <summary>
    /// Content position captured in Awake before any rows are added.
    /// </summary>
    private Vector3 startPosition;
    /// <summary>
    /// Row height; each group header adds another 100 on top of this in Generate.
    /// </summary>
    private const float ObjHeight = 240f;
    /// <summary>
    /// Parallel to AchievementController.Achievements by index, so that list must keep its order
    /// after Generate.
    /// </summary>
    private AchievementItem[] Items;
    /// <summary>
    /// Indexed by group number, so every Group value must lie within SplitterTexts; slots for group
    /// numbers that never appear stay null.
    /// </summary>
    private Text[] _splitters;

    private void Awake()
    {
        startPosition = ScrollContent.transform.localPosition;
        Generate();
    }

    private void Start()
    {
        LanguageManager.Instance.OnChangeLanguage += OnLanguageChanged;
    }

    private void OnDestroy()
    {
        LanguageManager.Instance.OnChangeLanguage -= OnLanguageChanged;
    }

    private void OnLanguageChanged(LanguageManager languagemanager)
    {
        UpdateAchievements();
    }

    private void OnEnable()
    {
        // -1 means no press since the panel was enabled, so Update plays no scroll sounds until
        // the next press.
        _mouseDown = -1f;
    }

    /// <summary>
    /// The first pass clones rows and counts 100 per header; the second places them. Example: 5
    /// achievements, group 0 at indices 0 to 2, group 1 from index 3. Height is 70 + 200 + 1200 =
    /// 1470. Header 0 sits at the template y, item 0 at y - 100, header 1 at y - 100 - 720, item 3
    /// at y - 200 - 720.
    /// </summary>
    private void Generate()
    {
        Vector3 tempPosition = startPosition;

        int achievementCount = AchievementController.Instance.Achievements.Count;

        Items = new AchievementItem[achievementCount];
        _splitters = new Text[SplitterTexts.Length];

        int currentGroup = -1;
        float additional = 0;
        for (int i = 0; i < achievementCount; i++)
        {
            // A header is added each time the group differs from the previous achievement's, so
            // each contiguous run of one group gets one header.
            if (currentGroup != AchievementController.Instance.Achievements[i].Group)
            {
                currentGroup = AchievementController.Instance.Achievements[i].Group;
                GameObject splitter = Instantiate(Splitter, ScrollContent.transform);
                _splitters[currentGroup] = splitter.GetComponentInChildren<Text>();
                LocalizationLoader.Instance.SetText(_splitters[currentGroup], SplitterTexts[currentGroup]);
                additional += 100;
            }

            GameObject temp = Instantiate(AchievementObject, ScrollContent.transform);

            Items[i] = temp.GetComponent<AchievementItem>();
            Items[i].UpdateDetails(AchievementController.Instance.Achievements[i], i);
        }
        tempPosition.y -= additional + ObjHeight*achievementCount;
        float Height = 70f + additional + achievementCount*ObjHeight;

        RectTransform rect = ScrollContent.GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, Height);

        // The templates are hidden only after cloning, so the clones keep their active state.
        AchievementObject.SetActive(false);
        Splitter.SetActive(false);

        additional = 0;
        currentGroup = -1;

        for (int i = 0; i < Items.Length; i++)
        {
            if (currentGroup != AchievementController.Instance.Achievements[i].Group)
            {
                currentGroup = AchievementController.Instance.Achievements[i].Group;
                // The offset counts only the headers before this one, so each header sits directly
                // above its group's first item.
                _splitters[currentGroup].transform.parent.localPosition = new Vector3(AchievementObject.transform.localPosition.x, AchievementObject.transform.localPosition.y - additional - i * ObjHeight, AchievementObject.transform.localPosition.z);
                additional += 100;
            }
            // By now the offset includes the current group's header, which pushes the item below
            // it.
            Items[i].transform.localPosition= new Vector3(AchievementObject.transform.localPosition.x, AchievementObject.transform.localPosition.y - additional - i*ObjHeight, AchievementObject.transform.localPosition.z);
           
            
        }
       
    }

    public void UpdateAchievements()
    {
        // Items is null until Generate has run, so a language change before Awake does nothing.
        if (Items == null) return;
        for (int i = 0; i < Items.Length; i++)
        {
            Items[i].UpdateDetails(AchievementController.Instance.Achievements[i], i);
        }

        for (int i = 0; i < _splitters.Length; i++)
        {
            LocalizationLoader.Instance.SetText(_splitters[i], SplitterTexts[i]);
        }
    }

    private float _mouseDown;
    private float _tempSoundPosition;
    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Only whether this stays at -1 matters below; the recorded x value is never read.
            _mouseDown = ScrollContent.transform.localPosition.x;
        }
        
        if (_mouseDown != -1f)
        {
            // A tick plays each time the content moves more than 2 world units vertically from the
            // last tick position.
            if (Mathf.Abs(_tempSoundPosition - ScrollContent.transform.position.y) > 2f)
            {
                _tempSoundPosition = ScrollContent.transform.position.y;
                AudioController.Instance.Play(AudioTag.AudioTagEffect.Scroller);
                if (SettingsController.Instance.Haptics)
                {
                    TapticManager.Impact(ImpactFeedback.Light);
                }
            }
        }

    }

}
