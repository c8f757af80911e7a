/*
 * Holds the inspector-configured list of copters and keeps each copter's progress (lock state,
 * upgrade levels, remaining price) stored through GameDataController as one JSON string keyed by
 * UniqueName. Awake registers the static Instance, selects the saved copter (or, when no selection
 * is stored, unlocks and selects copter 0), and then merges saved progress into the list. The
 * unlock and upgrade methods change one entry by index and then write the whole list back through
 * SaveCopters. Current returns the cached CopterDetails object, while CurrentId reads the stored
 * index, so the two come from different sources.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

// Container for different copter abilities and features
public class CopterContainer : MonoBehaviour
{
    [Serializable]
    public enum CopterBonusType
    {
        None,
        Life,
        Coins,
        Treasure,
        Items,
        Experience
    }

    [Serializable]
    public enum CopterBuyType
    {
        Coins,
        Ad,
        RealMoney,
        Diamonds
    }

    [Serializable]
    public class CopterDetails
    {
        public GameObject CopterPrefab;
        public Mesh CopterMesh;
        public CopterBuyType BuyType;
        public string UniqueName;
        public float Price;
        public Sprite CopterImage;
        public int Weight;
        public int Lifes;
        public int LivesMax;
        public int Toughness;
        public int WindMax;
        public int AdjustmentForce;
        public int AdjustmentMax;
        public CopterBonusType BonusType;
        public int BonusCount;
        public bool IsLocked;
        public AudioTag.AudioTagEffect Sound;
    }

    public List<CopterDetails> Copters;

    #region Singleton thingimajigie

    public static CopterContainer Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
        // A missing selection key is treated as a first run.
        if (!GameDataController.Exists(CharacterPrefix))
        {
            UnlockCopter(0);
            SelectCopter(0);
        }
        else
        {
            SelectCopter(CurrentId());
        }

        // Loading after selecting still updates the selection, because CurrentCopter refers to the
        // same list object that FromJson changes in place.
        LoadCopters();
    }

    #endregion

    #region Copter Save and upgrade logic

    private const string CharacterPrefix = "Character";
    public const string CopterSavePrefix = "CopterSaveDetails";

    private void LoadCopters()
    {
        if (GameDataController.Exists(CopterSavePrefix))
        {
            FromJson(Json.Deserialize(GameDataController.Load<string>(CopterSavePrefix)) as Dictionary<string, object>);
        }
    }

    private void SaveCopters()
    {
        GameDataController.Save(Json.Serialize(ToJson()), CopterSavePrefix);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Only the fields that change at runtime are written. IsLocked is stored as 1 or 0.
    /// </summary>
    private static Dictionary<string, object> GetCopterSaveDetails(CopterDetails details)
    {
        var dictionary = new Dictionary<string, object>();
        dictionary.Add("IsLocked", details.IsLocked ? 1 : 0);
        dictionary.Add("AdjustmentForce", details.AdjustmentForce);
        dictionary.Add("Toughness", details.Toughness);
        dictionary.Add("Lifes", details.Lifes);
        dictionary.Add("Price", details.Price);
        return dictionary;
    }

    /// <summary>
    /// Saved data is merged with the inspector values rather than replacing them. A copter never
    /// becomes locked again, upgrades keep the larger value and Price keeps the smaller one, and a
    /// missing key keeps the inspector value. Example: inspector Lifes 3 with saved 5 gives 5,
    /// saved 2 gives 3, and inspector Price 10 with saved 4 gives 4.
    /// </summary>
    private static void SetCopterSaveDetails(CopterDetails details, Dictionary<string, object> json)
    {
        details.IsLocked = details.IsLocked && (!json.ContainsKey("IsLocked") || Convert.ToInt32(json["IsLocked"]) == 1);
        details.AdjustmentForce = Mathf.Max(json.ContainsKey("AdjustmentForce") ? Convert.ToInt32(json["AdjustmentForce"]) : details.AdjustmentForce, details.AdjustmentForce);
        details.Lifes = Mathf.Max(json.ContainsKey("Lifes") ? Convert.ToInt32(json["Lifes"]) : details.Lifes, details.Lifes);
        details.Toughness = Mathf.Max(json.ContainsKey("Toughness") ? Convert.ToInt32(json["Toughness"]) : details.Toughness, details.Toughness);
        details.Price = Mathf.Min(json.ContainsKey("Price") ? Convert.ToInt32(json["Price"]) : details.Price, details.Price);
    }

    // Serializes the copter details into a Dictionary
    public Dictionary<string, object> ToJson()
    {
        // Entries are keyed by UniqueName, so two copters with the same name make Dictionary.Add
        // throw.
        var dictionary = new Dictionary<string, object>();

        for (int i = 0; i < Copters.Count; i++)
        {
            dictionary.Add(Copters[i].UniqueName, GetCopterSaveDetails(Copters[i]));
        }

        return dictionary;
    }

    // Deserializes the copter details from a JSON dictionary object and updates the unlocked count
    public void FromJson(Dictionary<string, object> json)
    {
        // Only copters that have a saved entry and are unlocked are counted. Taking the maximum
        // means loading never lowers CoptersUnlocked.
        int unlockCount = 0;
        for (int i = 0; i < Copters.Count; i++)
        {
            if (json.ContainsKey(Copters[i].UniqueName))
            {
                SetCopterSaveDetails(Copters[i], json[Copters[i].UniqueName] as Dictionary<string, object>);
                unlockCount += Copters[i].IsLocked ? 0 : 1;
            }
        }
        SaveGame.Instance.CoptersUnlocked = Mathf.Max(unlockCount, SaveGame.Instance.CoptersUnlocked);
    }

    #endregion

    #region Getters

    // Returns the current copter details
    public CopterDetails Current()
    {
        return CurrentCopter;
    }

    public int GetCurrentWeight()
    {
        // While the current mission number is below 5, copter 0's weight is used whatever copter
        // is selected. Example: mission number 3 returns Copters[0].Weight.
        if (MissionController.Instance.GetNumber(MissionController.Instance.GetCurrent()) < 5)
        {
            return Copters[0].Weight;
        }

        return CurrentCopter.Weight;
    }

    // Returns the current copter ID
    public int CurrentId()
    {
        return GameDataController.Load<int>(CharacterPrefix);
    }

    #endregion

    #region Setters

    // Selects given copter
    public void SelectCopter(int id)
    {
        // If the stored index is out of range at Awake, CurrentCopter stays null.
        if (id < 0 || id >= Copters.Count)
        {
            return; // no!
        }

        CurrentCopter = Copters[id];
        GameDataController.Save(id, CharacterPrefix);
    }

    // Unlocks given copter
    public void UnlockCopter(int id)
    {
        // An already unlocked copter returns here, so CoptersUnlocked is incremented only once per
        // copter.
        if (id < 0 || id >= Copters.Count || !Copters[id].IsLocked)
        {
            return; // no!
        }

        Copters[id].IsLocked = false;
        SaveGame.Instance.CoptersUnlocked++;

        SaveCopters();
        // The cloud save is skipped for copter 0, which is also the copter unlocked on first run.
        if (id > 0)
        {
            GPSSaveGame.Instance.SaveNow();
        }
    }

    // Upgrades life for given copter
    public void UpgradeLives(int id)
    {
        if (id < 0 || id >= Copters.Count)
        {
            return;
        }

        Copters[id].Lifes++;
        SaveCopters();
    }

    // Reduces the required amount of ads to watch, and returns true if unlocked
    public bool RecudeAdCount(int id)
    {
        if (id < 0 || id >= Copters.Count)
        {
            return false;
        }

        Copters[id].Price--;
        if (Copters[id].Price <= 0)
        {
            UnlockCopter(id);
        }
        SaveCopters();
        return Copters[id].Price <= 0;
    }

    // Upgrades wind resistance for given copter
    public void UpgradeWindResistance(int id)
    {
        if (id < 0 || id >= Copters.Count)
        {
            return;
        }

        Copters[id].Toughness++;
        SaveCopters();
    }

    // Upgrades adjustment force for given copter
    public void UpgradeAdjustment(int id)
    {
        if (id < 0 || id >= Copters.Count)
        {
            return;
        }

        Copters[id].AdjustmentForce++;
        // The global Adjustments counter rises together with the per-copter value.
        SaveGame.Instance.Adjustments++;
        SaveCopters();
    }

    #endregion
    /// <summary>
    /// This is the cached selection and is set only by SelectCopter.
    /// </summary>
    private CopterDetails CurrentCopter;
}
