/*
 * Creates one instance of every copter prefab at a placeholder's pose, keeps them by list index,
 * and shows only the selected one. SetActive switches the visible model and gives its propeller
 * objects to the CopterController. SetCopterSize moves the visible model one step between small,
 * normal and big for a power-up, changing scale, local offset and landing trigger together and
 * copying the state into SaveGame flags. EnableCopter(true) returns the model to normal size.
 * Start reads CopterContainer.Instance, which that class sets in Awake.
 */
using UnityEngine;

public class CopterLoader : MonoBehaviour
{
    public GameObject DefaultCopter;
    public BoxCollider LandingTrigger;
    public Transform PowerCenter;

    /// <summary>
    /// Uniform scale for each size step. SetCopterSize recognises the current step from the x value
    /// of these vectors.
    /// </summary>
    private static readonly Vector3 Small = new Vector3(1.1f, 1.1f, 1.1f);
    private static readonly Vector3 Normal = new Vector3(1.9f, 1.9f, 1.9f);
    private static readonly Vector3 Big = new Vector3(2.4f, 2.4f, 2.4f);

    /// <summary>
    /// Landing trigger size for each step. Only the x width differs.
    /// </summary>
    private static readonly Vector3 SmallTrigger = new Vector3(1.2f, 1.24f, 1f);
    private static readonly Vector3 NormalTrigger = new Vector3(2.02f, 1.24f, 1f);
    private static readonly Vector3 BigTrigger = new Vector3(2.45f, 1.24f, 1f);

    /// <summary>
    /// Local offset of the model for each step.
    /// </summary>
    private static readonly Vector3 SmallCenter = new Vector3(0, -0.31f, -0.32f);
    private static readonly Vector3 NormalCenter = new Vector3(0, 0.11f, -0.32f);
    private static readonly Vector3 BigCenter = new Vector3(0, 0.17f, -0.32f);

    // Size 0 = small, 1 = normal, 2 = big
    public int Size { get; set; }

    private CopterController _copter;
    private int _currentIndex;

    /// <summary>
    /// Keys are indices into CopterContainer.Copters. Copters without a prefab get no entry.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, CopterObjects> _copterDetails;
    
    private void Start()
    {
        // First, instantiate all copters to memory
        int count = CopterContainer.Instance.Copters.Count;
        _copterDetails = new System.Collections.Generic.Dictionary<int, CopterObjects>(count);
        _copter = FindObjectOfType<CopterController>();

        for (int i = 0; i < count; i++)
        {
            if (CopterContainer.Instance.Copters[i].CopterPrefab != null)
            {
                GameObject copter = Instantiate(CopterContainer.Instance.Copters[i].CopterPrefab, DefaultCopter.transform.position, DefaultCopter.transform.rotation, transform);
                // Only the stored current copter starts visible.
                copter.SetActive(CopterContainer.Instance.CurrentId() == i);

                _copterDetails.Add(i, copter.GetComponent<CopterObjects>());
            }
        }

        DefaultCopter.SetActive(false);
        SetActive(CopterContainer.Instance.CurrentId());

        FindObjectOfType<CopterAudio>().SetAudio(CopterContainer.Instance.Current().Sound);
    }

    // Activates the given copter and deactivates others
    public void SetActive(int copterId)
    {
        for (int i = 0; i < CopterContainer.Instance.Copters.Count; i++)
        {
            if (i == copterId)
            {
                _copterDetails[i].gameObject.SetActive(true);

                // The blade references are swapped before FindTrails runs, so the search uses the
                // newly shown model.
                _copter.backBlades = _copterDetails[i].BackProbeller;
                _copter.copterBlades = _copterDetails[i].Probeller;

                _copter.FindTrails();

                // EnableCopter and SetCopterSize act on the copter at this index.
                _currentIndex = copterId;
            }
            else if (_copterDetails.ContainsKey(i) && _copterDetails[i] != null)
            {
                _copterDetails[i].gameObject.SetActive(false);
            }
        }
    }

    public void EnableCopter(bool enable)
    {
        _copterDetails[_currentIndex].gameObject.SetActive(enable);
        // Hiding leaves the size as it is. Showing resets it to normal and clears both power-up
        // flags and combos.
        if (enable)
        {
            ResetSize();
        }
    }

    private void ResetSize()
    {
        _copterDetails[_currentIndex].transform.localPosition = NormalCenter;
        LandingTrigger.size = NormalTrigger;
        _copterDetails[_currentIndex].transform.localScale = Normal;
        Size = 1;

        SaveGame.Instance.BigModeEnabled = false;
        SaveGame.Instance.MiniModeEnabled = false;
        SaveGame.Instance.BigModeCombo = 0;
        SaveGame.Instance.MiniModeCombo = 0;
    }

    // Method that handles the powerup
    public void SetCopterSize(bool bigger)
    {
        // The step is found from the current x scale within 0.1, not from Size. Abs also matches a
        // mirrored negative scale. Growing goes from 1.1 to 1.9 and from 1.9 to 2.4. Shrinking
        // goes from 2.4 to 1.9 and from 1.9 to 1.1. At an end, or at any other scale such as 1.5,
        // nothing changes.
        float scale = System.Math.Abs(_copterDetails[_currentIndex].transform.localScale.x);
        if (bigger)
        {
            if (System.Math.Abs(scale - Small.x) < 0.1f)
            {
                _copterDetails[_currentIndex].transform.localScale = Normal;
                LandingTrigger.size = NormalTrigger;
                _copterDetails[_currentIndex].transform.localPosition = NormalCenter;

                SaveGame.Instance.BigModeEnabled = false;
                SaveGame.Instance.MiniModeEnabled = false;
                
                Size = 1;
            }
            else if (System.Math.Abs(scale - Normal.x) < 0.1f)
            {
                LandingTrigger.size = BigTrigger;
                _copterDetails[_currentIndex].transform.localPosition = BigCenter;
                _copterDetails[_currentIndex].transform.localScale = Big;
                Size = 2;

                SaveGame.Instance.BigModeEnabled = true;
            }
        }
        else
        {
            if (System.Math.Abs(scale - Normal.x) < 0.1f)
            {
                LandingTrigger.size = SmallTrigger;
                _copterDetails[_currentIndex].transform.localScale = Small;
                _copterDetails[_currentIndex].transform.localPosition = SmallCenter;

                Size = 0;

                SaveGame.Instance.MiniModeEnabled = true;
            }
            else if (System.Math.Abs(scale - Big.x) < 0.1f)
            {
                LandingTrigger.size = NormalTrigger;
                _copterDetails[_currentIndex].transform.localScale = Normal;
                _copterDetails[_currentIndex].transform.localPosition = NormalCenter;
                Size = 1;

                SaveGame.Instance.BigModeEnabled = false;
                SaveGame.Instance.MiniModeEnabled = false;
            }
        }
    }
}
