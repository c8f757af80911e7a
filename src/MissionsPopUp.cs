/*
 * Builds the missions list pop-up one page of five at a time. The page starts at the saved mission
 * progress, and the left and right buttons move it by five. Each redraw destroys earlier rows,
 * instantiates four rows from the Item template, and fills BossItem with the fifth mission. It
 * also picks a background by the page's theme and chooses between the Close and Home buttons.
 * ButtonHome clears mission values, then after a short delay goes home and closes the pop-up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionsPopUp : MonoBehaviour
{
    /// <summary>
    /// Missions per page: four regular rows plus one boss entry.
    /// </summary>
    private const int Pagination = 5;

    [System.Serializable]
    public class TypeBg
    {
        public ThemeController.ThemeType Type;
        public GameObject Obj;
    }

    public TypeBg[] Backgrounds;

    public MissionItem Item;
    public MissionItem BossItem;

    public GameObject LeftButton;
    public GameObject RightButton;
    public GameObject CloseButtonObject;
    public GameObject HomeButtonObject;

    public Transform ItemRoot;

    public Text TriesLeftText;

    /// <summary>
    /// Vertical spacing between instantiated rows, in local units.
    /// </summary>
    public static float ObjHeight = 209f;
    /// <summary>
    /// Raw mission index; UpdateDetails rounds it down to a page start, so ButtonLeft and
    /// ButtonRight can change it freely.
    /// </summary>
    private int _page;

    private bool _closing;

    private void OnEnable()
    {
        _page = SaveGame.Instance.MissionProgress;
        UpdateDetails(_page);
    }

    public void ButtonLeft()
    {
        _page -= Pagination;
        UpdateDetails(_page);
    }

    public void ButtonRight()
    {
        _page += Pagination;
        UpdateDetails(_page);
    }

    public void ButtonHome()
    {
        // The _closing flag blocks repeated taps until WaitAndHome finishes.
        if (_closing || !gameObject.activeSelf)
        {
            return;
        }

        _closing = true;
        SaveGame.Instance.ClearMissionValues();
        StartCoroutine(WaitAndHome());
        // HideHome is later read by ResumeButton, which hides itself in Missions mode when it is
        // set.
        MissionGenerator.Instance.HideHome = true;
    }

    private void UpdateDetails(int progress)
    {
        // Rounds the index down to a multiple of five, e.g. progress 12 gives page 10.
        var page = (int)Mathf.Floor(progress/(float)Pagination) * Pagination;
        // Mission count rounded down to a multiple of five, e.g. 23 missions give 20; the right
        // button uses this bound.
        var minPage = (int) Mathf.Floor(MissionController.Instance.Missions.Count/(float) Pagination)*Pagination;

        if (page >= MissionController.Instance.Missions.Count)
        {
            // A page at or past the end is moved back so the last five missions are shown.
            page = MissionController.Instance.Missions.Count - Pagination;
        }

        var mission = MissionController.Instance.Missions[page];

        // Only the background whose theme matches the page's first mission stays active.
        for (var i = 0; i < Backgrounds.Length; i++)
        {
            Backgrounds[i].Obj.SetActive(Backgrounds[i].Type == mission.ThemeType);
        }

        // Iterates down to index 1, so child 0 of ItemRoot is kept while earlier rows are removed.
        for (var i = ItemRoot.childCount - 1; i > 0; i--)
        {
            Destroy(ItemRoot.GetChild(i).gameObject);
        }

        LocalizationLoader.Instance.SetText(TriesLeftText, "Locale.Attempts");
        // The format puts the localized label first and the attempt count after it.
        TriesLeftText.text = string.Format("{1} {0}", SaveGame.Instance.MissionTriesLeft, TriesLeftText.text);

        var faulted = false;
        var pos = Item.transform.localPosition;

        // Creates four rows for missions page to page+3, each placed ObjHeight below the previous
        // one, starting at the template's position.
        for (var i = page; i < page + (Pagination-1); i++)
        {
            var item = (GameObject) Instantiate(Item.gameObject, ItemRoot.transform);

            var missionItem = item.GetComponent<MissionItem>();
            
            // A true return from SetDetails marks the page as faulted, which hides the right
            // button.
            var incomplete = missionItem.SetDetails(MissionController.Instance.Missions[i]);

            if (incomplete)
            {
                faulted = true;
            }

            item.transform.localPosition = pos;
            item.SetActive(true);
            pos.y -= ObjHeight;
        }

        LeftButton.SetActive(page > 0);
        // E.g. with 23 missions, page 10 shows the right button (15 < 20) but page 15 does not.
        RightButton.SetActive(!faulted && page + Pagination < minPage);

        // The fifth mission of the page goes to the boss entry rather than to a row.
        BossItem.SetDetails(MissionController.Instance.Missions[page + Pagination - 1]);

        // Close is offered when the ultimate menu object is active; otherwise Home is shown.
        CloseButtonObject.SetActive(UIController.Instance.UltimateMenuObject.gameObject.activeSelf);
        HomeButtonObject.SetActive(!CloseButtonObject.activeSelf);

        // The template is hidden after cloning so only the copies appear.
        Item.gameObject.SetActive(false);
    }
    internal IEnumerator WaitAndHome()
    {
        var timer = 0f;

        // Waits about a quarter of a second before leaving.
        while (timer <= 0.25f)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        SaveGame.Instance.CurrentScore = 0;
        UIController.Instance.ButtonHome();
        GetComponent<Ricimi.Popup>().Close();
        _closing = false;
    }
}
