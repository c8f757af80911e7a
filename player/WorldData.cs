// The world part of scene 1: the data the inspector would hold. Four copters (the first free, then
// one for coins, one for diamonds, one for ads), five missions and the details of every mission
// type, and the achievements the code gives (AchievementController's ids).
using System.Collections.Generic;
using UnityEngine;

public static partial class World
{
    static List<CopterContainer.CopterDetails> Copters(Transform world)
    {
        var prefabs = Go("CopterPrefabs", world, false).transform;
        return new List<CopterContainer.CopterDetails>
        {
            Copter(prefabs, "Copter1", CopterContainer.CopterBuyType.Coins, 0f, 0, 2, 3, CopterContainer.CopterBonusType.None),
            Copter(prefabs, "Copter2", CopterContainer.CopterBuyType.Coins, 50f, 1, 3, 4, CopterContainer.CopterBonusType.Coins),
            Copter(prefabs, "Copter3", CopterContainer.CopterBuyType.Diamonds, 2f, 2, 3, 5, CopterContainer.CopterBonusType.Experience),
            Copter(prefabs, "Copter4", CopterContainer.CopterBuyType.Ad, 2f, 1, 2, 4, CopterContainer.CopterBonusType.Treasure)
        };
    }

    /// <summary>
    /// A copter and its model prefab (CopterObjects with both rotors, CopterRotator; no collider,
    /// as the hull's box is the copter's). All start locked: the first is unlocked on a first run.
    /// </summary>
    static CopterContainer.CopterDetails Copter(Transform prefabs, string name, CopterContainer.CopterBuyType buyType, float price,
        int weight, int lifes, int hops, CopterContainer.CopterBonusType bonus)
    {
        var model = Go(name + "Model", prefabs);
        var rotors = model.AddComponent<CopterObjects>();
        rotors.Probeller = Go("Rotor", model.transform, new Vector3(0f, 0.5f, 0f));
        rotors.BackProbeller = Go("BackRotor", model.transform, new Vector3(-1f, 0.2f, 0f));
        model.AddComponent<CopterRotator>();
        return new CopterContainer.CopterDetails
        {
            CopterPrefab = model,
            BuyType = buyType,
            UniqueName = name,
            Price = price,
            Weight = weight,
            Lifes = lifes,
            LivesMax = lifes + 2,
            Toughness = 1,
            WindMax = 3,
            AdjustmentForce = hops,
            AdjustmentMax = hops + 3,
            BonusType = bonus,
            BonusCount = 1,
            IsLocked = true,
            Sound = AudioTag.AudioTagEffect.Copter
        };
    }

    /// <summary>
    /// Five missions in the first level; each is met by landings (a plain landing also earns
    /// NoAdjusting, a centred one Perfect, a pull of 600 px or more PowerShot).
    /// </summary>
    static List<MissionController.Mission> Missions()
    {
        return new List<MissionController.Mission>
        {
            Mission("M1", MissionController.MissionType.Landing, 2, 60),
            Mission("M2", MissionController.MissionType.NoAdjustment, 2, 60),
            Mission("M3", MissionController.MissionType.Perfect, 1, 80),
            Mission("M4", MissionController.MissionType.Powershot, 1, 80),
            Mission("M5", MissionController.MissionType.Collect, 5, 100)
        };
    }

    static MissionController.Mission Mission(string name, MissionController.MissionType type, int count, int experience)
    {
        return new MissionController.Mission
        {
            UniqueName = name,
            Type = type,
            CompletionValue = count,
            CoinPrize = 10,
            Experience = experience,
            ThemeType = ThemeController.ThemeType.City,
            IsTrajectoryEnabled = true
        };
    }

    static List<MissionController.MissionDetail> MissionDetails()
    {
        var details = new List<MissionController.MissionDetail>();
        foreach (MissionController.MissionType type in System.Enum.GetValues(typeof(MissionController.MissionType)))
            details.Add(new MissionController.MissionDetail { Type = type, Description = "Mission." + type });
        return details;
    }

    /// <summary>
    /// Indexed by AchievementController's ids: the tutorial (group 0), then Twitter and Facebook
    /// (group 1).
    /// </summary>
    static List<AchievementController.LocalAchievement> Achievements()
    {
        return new List<AchievementController.LocalAchievement>
        {
            new AchievementController.LocalAchievement { Description = "Achievement.Tutorial", CoinPrize = 50, CompletionValue = 1, Group = 0 },
            new AchievementController.LocalAchievement { Description = "Achievement.Twitter", CoinPrize = 20, CompletionValue = 1, Group = 1 },
            new AchievementController.LocalAchievement { Description = "Achievement.Facebook", CoinPrize = 20, CompletionValue = 1, Group = 1 }
        };
    }
}
