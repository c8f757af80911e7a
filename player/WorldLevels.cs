// The world part of scene 1: the levels ("themes"). Each level root holds two buildings 10 units
// apart (BuildingRandomizer with its pivot, building slot, helipad, present box and counter box);
// the tutorial root also holds Tutorial. Roof tops (the helipad boxes' tops) are at y = 0.5.
using UnityEngine;

public static partial class World
{
    const float BuildingGap = 10f;

    /// <summary>
    /// City (open, side-scrolling: the two buildings leapfrog to the right), Desert (locked behind
    /// 1 diamond, player level 2 and 5 landings; windy) and the tutorial. All roots start inactive;
    /// ThemeController shows the first.
    /// </summary>
    static void Levels(ThemeController themes, Transform levels)
    {
        var prefabs = Go("BuildingPrefabs", levels, false).transform;
        var building = BuildingPrefab(prefabs);

        var city = Theme(Level(levels, "LevelCity", building), ThemeController.ThemeType.City, "Theme.City", "Downtown", "level_1");
        city.SideScrolling = true;
        Go("Background", city.ThemeRoot.transform).AddComponent<SideScrollerBackground>();
        city.Difficulty = 1;

        var desert = Theme(Level(levels, "LevelDesert", building), ThemeController.ThemeType.Desert, "Theme.Desert", "Dunes", "level_2");
        desert.IsLocked = true;
        desert.Prize = 1;
        desert.PlayerLevel = 2;
        desert.LandingLevel = 5;
        desert.ExperienceBonus = 25;
        desert.WindMax = 2;
        desert.WindComboChange = 5;
        desert.Difficulty = 2;

        var tutorialRoot = Level(levels, "LevelTutorial", building);
        var tutorial = tutorialRoot.AddComponent<Tutorial>();
        // States 0-7 with their texts; the welcome (0) and the closing text (7) end by time.
        for (int state = 0; state < 8; state++)
            tutorial.Rules.Add(new Tutorial.TutorialRules { State = state, TextId = state, TutoCountOnUi = Mathf.Min(state, 5), BreakByTime = state == 0 || state == 7 ? 2f : 0f });

        themes.Themes.Add(city);
        themes.Themes.Add(desert);
        themes.Tutorial = Theme(tutorialRoot, ThemeController.ThemeType.Tutorial, "Theme.Tutorial", "Training", "tutorial");
        themes.ThemeOrder = new[] { city.LeaderBoardId, desert.LeaderBoardId };
    }

    static ThemeController.Theme Theme(GameObject root, ThemeController.ThemeType type, string nameKey, string details, string leaderboard)
    {
        return new ThemeController.Theme
        {
            Type = type,
            ThemeRoot = root,
            ThemeName = nameKey,
            ThemeNameDetails = details,
            LeaderBoardId = leaderboard,
            UnlockWith = ThemeController.ThemeBuyType.Diamonds,
            FogColor = Color.gray,
            LightColor = Color.white,
            LightIntencity = 1f,
            LightRotationEuler = new Vector3(50f, -30f, 0f),
            Difficulty = 1,
            WindComboChange = 8,
            ComboStarLimits = new[] { 5, 10, 20 }
        };
    }

    /// <summary>
    /// The building model: BuildingSettings (no random colour, position or rotation, so the pads
    /// stay where the randomizers are) and a box tagged "Building" under the roof.
    /// </summary>
    static GameObject BuildingPrefab(Transform prefabs)
    {
        var go = Go("Building", prefabs);
        go.tag = "Building";
        var settings = go.AddComponent<BuildingSettings>();
        settings.randomizeColor = false;
        settings.randomizePosition = false;
        settings.randomizeRotation = false;
        settings.SpawnPosition = Vector3.zero;
        Box(go, new Vector3(0f, -10.25f, 0f), new Vector3(4f, 19.5f, 4f));
        return go;
    }

    static GameObject Level(Transform levels, string name, GameObject building)
    {
        var root = Go(name, levels, false);
        Building(root.transform, "BuildingA", 0f, building);
        Building(root.transform, "BuildingB", BuildingGap, building);
        return root;
    }

    /// <summary>
    /// A building slot: the pivot holds the building root, the helipad (a 4 x 1 box on the
    /// Helipad layer), the present box on the roof and the counter box that shows the landings.
    /// </summary>
    static void Building(Transform level, string name, float x, GameObject building)
    {
        var go = Go(name, level, new Vector3(x, 0f, 0f));
        var randomizer = go.AddComponent<BuildingRandomizer>();
        var pivot = Go("Pivot", go.transform);
        randomizer.BuildingPivot = pivot.transform;
        randomizer.BuildingRoot = Go("BuildingRoot", pivot.transform).transform;
        randomizer.BuildingAnimator = pivot.AddComponent<Animator>();
        randomizer.BuildingDisable = Clip("BuildingDisable", 0.5f);
        randomizer.BuildingEnable = Clip("BuildingEnable", 1f);
        randomizer.BuildingNumbersEnable = Clip("NumbersEnable", 0.5f);
        randomizer.BuildingNumbersDisable = Clip("NumbersDisable", 0.5f);
        randomizer.BuildingMoveCurve = Linear();
        randomizer.MaxMaterialOffsetCount = 4;
        randomizer.Buildings.Add(new BuildingRandomizer.BuildingRandomDetail { BuildinPrefab = building, Probability = 100f });

        var pad = Go("Helipad", pivot.transform);
        pad.layer = HelipadLayer;
        pad.tag = "Helipad";
        Box(pad, Vector3.zero, new Vector3(4f, 1f, 4f));
        var helipad = pad.AddComponent<Helipad>();
        helipad.buildingRandomizer = randomizer;
        helipad.HelipadAnimator = pad.AddComponent<Animator>();
        helipad.HelipadEnable = Clip("HelipadEnable", 0.5f);
        helipad.HelipadDisable = Clip("HelipadDisable", 0.5f);
        helipad.PerfectLandingEffect = Go("PerfectLandingEffect", pad.transform, false);
        randomizer.Helipad = pad;

        var present = Go("PresentBox", pivot.transform, new Vector3(0f, 1.2f, 0f), false);
        present.layer = PickupLayer;
        randomizer.PresentBox = present.AddComponent<PresentBox>();
        Box(present, Vector3.zero, Vector3.one, true);
        present.AddComponent<Animator>();

        var counter = Go("CounterBox", pivot.transform, new Vector3(0f, -2f, -2.5f));
        counter.AddComponent<Animator>();
        var number = Go("BuildingCounter", counter.transform);
        number.AddComponent<NumberCreator>();
        number.AddComponent<TextMesh>();
        randomizer.BuildingCounterBox = counter;
    }

    /// <summary>
    /// The score markers BuildingRandomizer loads from Resources: the star (StarObject with its
    /// Animator), the best and the average marker.
    /// </summary>
    public static void RegisterMarkers(Transform world)
    {
        var prefabs = Go("MarkerPrefabs", world, false).transform;
        var star = Marker(prefabs, "StarLimit", "STAR");
        star.AddComponent<Animator>();
        star.AddComponent<StarObject>();
        Resources.Register("StarLimit", star);
        Resources.Register("BestLimit", Marker(prefabs, "BestLimit", "BEST"));
        Resources.Register("AverageLimit", Marker(prefabs, "AverageLimit", "AVERAGE"));
    }

    static GameObject Marker(Transform prefabs, string name, string text)
    {
        var go = Go(name, prefabs, new Vector3(0f, 3f, 0f));
        go.AddComponent<TextMesh>().text = text;
        return go;
    }
}
