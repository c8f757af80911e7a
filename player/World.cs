// The world part of scene 1, built in code: the game's managers and singletons, the camera rig,
// the copter and its helpers, the spawners and the fliers, in the order the scene needs them (a
// scene's scripts wake, and then start, in the order they were added; see GameScene).
using UnityEngine;

public static partial class World
{
    // Layers (the engine's layer table) and the copter's launch strength: a pull of 270 px up and
    // 180 px sideways (force 1.62) lands on the pad 10 units on.
    static readonly int HelipadLayer = LayerMask.NameToLayer("Helipad");
    static readonly int CopterLayer = LayerMask.NameToLayer("Copter");
    static readonly int PickupLayer = LayerMask.NameToLayer("Pickup");
    public const float EnginePowerMultiplier = 144f;

    /// <summary>
    /// A child object; parented before anything is added, so under an inactive root nothing wakes.
    /// </summary>
    static GameObject Go(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    static GameObject Go(string name, Transform parent, Vector3 position, bool active = true)
    {
        var go = Go(name, parent, active);
        go.transform.localPosition = position;
        return go;
    }

    static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    static AnimationClip Clip(string name, float length)
    {
        return new AnimationClip { name = name, length = length };
    }

    static AnimationCurve Linear()
    {
        return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
    }

    /// <summary>
    /// The game's own singletons and the save: audio, texts, analytics, leaderboards, achievements,
    /// the player's stats, the game mode and the settings. They come first: everything else reads
    /// them from its Awake or Start.
    /// </summary>
    public static void BuildServices(Transform world)
    {
        var go = Go("Services", world);
        var audio = go.AddComponent<AudioController>();
        foreach (AudioTag.AudioTagEffect tag in System.Enum.GetValues(typeof(AudioTag.AudioTagEffect)))
            audio.AudioItems.Add(new AudioController.AudioItem { tag = tag, clips = new[] { new AudioClip { name = tag.ToString(), length = 0.5f } } });
        audio.MusicClips = new[] { new AudioClip { name = "ComboMode", length = 60f }, new AudioClip { name = "MissionMode", length = 60f } };
        go.AddComponent<LocalizationLoader>();
        go.AddComponent<CustomAnalytics>();
        go.AddComponent<GameCenter>();
        go.AddComponent<AchievementController>().Achievements.AddRange(Achievements());
        go.AddComponent<SaveGame>();
        go.AddComponent<GameModeController>();
        go.AddComponent<SettingsController>();
    }

    /// <summary>
    /// The camera rig that SideScroller moves, its camera (tagged MainCamera) with CameraShake, and
    /// the level light. The camera looks along +z at the level plane (z = 0) from 28 units back.
    /// </summary>
    public static Camera BuildCamera(Transform world, out Light light)
    {
        var rig = Go("CameraRig", world, new Vector3(4f, 0f, 0f));
        rig.AddComponent<SideScroller>().MoveCurve = Linear();
        var camGo = Go("MainCamera", rig.transform, new Vector3(0f, 6f, -28f));
        camGo.tag = "MainCamera";
        var cam = camGo.AddComponent<Camera>();
        camGo.AddComponent<CameraShake>();
        light = Go("LevelLight", world).AddComponent<Light>();
        return cam;
    }

    /// <summary>
    /// The copter: the hull (Rigidbody, box, CopterKiller, CopterLoader, the default model with
    /// CopterRotator), the controller with CopterAudio on the same object, the sling
    /// (StringController), the trajectory line and the wind sign. The hull is added first, so
    /// CopterAudio's Awake finds its loader and rotator before ThemeController hides the hull.
    /// </summary>
    public static CopterController BuildCopter(Transform world, Camera cam)
    {
        var hull = Go("CopterHull", world, new Vector3(0f, 8.5f, 0f));
        hull.layer = CopterLayer;
        var body = hull.AddComponent<Rigidbody>();
        Box(hull, Vector3.zero, new Vector3(2f, 1f, 1f));
        var killer = hull.AddComponent<CopterKiller>();
        var loader = hull.AddComponent<CopterLoader>();
        loader.DefaultCopter = Go("DefaultCopter", hull.transform);
        loader.DefaultCopter.AddComponent<CopterRotator>();
        var trigger = Go("LandingTrigger", hull.transform);
        trigger.layer = CopterLayer;
        loader.LandingTrigger = Box(trigger, Vector3.zero, new Vector3(2.02f, 1.24f, 1f), true);
        loader.PowerCenter = Go("PowerCenter", hull.transform).transform;
        var killEffect = Go("KillEffect", world, false);
        var effects = killEffect.AddComponent<KillEffectRandomizer>();
        effects.HitEffects = new[] { Go("Hit", killEffect.transform, false) };
        effects.ExplosionEffects = new[] { Go("Explosion", killEffect.transform, false) };
        killer.KillEffect = killEffect;

        var go = Go("Copter", world);
        var copter = go.AddComponent<CopterController>();
        var copterAudio = go.AddComponent<CopterAudio>();
        copter.WindAudio = go.AddComponent<AudioSource>();
        copterAudio.ShootAudio = go.AddComponent<AudioSource>();
        copterAudio.CopterEngine = go.AddComponent<AudioSource>();
        copter.copterHull = body;
        copter.copterHull_object = hull;
        copter.forcePos = Go("ForcePos", hull.transform);
        copter.forcePosRight = Go("ForcePosRight", hull.transform, Vector3.right);
        copter.forcePosLeft = Go("ForcePosLeft", hull.transform, Vector3.left);
        copter.LandingTrigger = trigger.transform;
        copter.mask = 1 << HelipadLayer;
        copter.rootCamera = cam;
        copter.EnginePowerMultiplier = EnginePowerMultiplier;
        copter.pointer = Go("Sling", world).AddComponent<StringController>();
        copter.NoHopWarning = Go("NoHopWarning", go.transform).AddComponent<Animator>();

        var sign = Go("WindWarning", cam.transform, new Vector3(0f, 12f, 20f));
        copter.windwarnignSign = sign.AddComponent<WindWarnign>();
        copter.windwarnignSign.windWarnign = sign.AddComponent<Animator>();
        copter.windwarnignSign.symbol = Go("WindSymbol", sign.transform);
        copter.windwarnignSign.windDirection = Go("WindDirection", sign.transform).AddComponent<MeshRenderer>();
        copter.windwarnignSign.power1 = Go("WindPower1", sign.transform).AddComponent<MeshRenderer>();
        copter.windwarnignSign.power2 = Go("WindPower2", sign.transform).AddComponent<MeshRenderer>();
        copter.windwarnignSign.power3 = Go("WindPower3", sign.transform).AddComponent<MeshRenderer>();

        var line = Go("Trajectory", world).AddComponent<LineRenderer>();
        line.positionCount = 20;
        line.gameObject.AddComponent<Trajectory>();
        return copter;
    }

    /// <summary>
    /// Managers that wake on the save: copters, mission tries, the level present timer, the cloud
    /// save and the ads. Then the pickups: the collect-mission coin grid, the falling coins and the
    /// power-ups (spawned at height 31-32 and falling onto the roofs).
    /// </summary>
    public static void BuildManagers(Transform world)
    {
        // The project's physics settings: the Pickup layer (falling pickups, grid coins, present and
        // mission boxes) meets the Copter layer only, not the roofs nor itself.
        for (int layer = 0; layer < 32; layer++)
            Physics.IgnoreLayerCollision(PickupLayer, layer, layer != CopterLayer);

        var go = Go("Managers", world);
        go.AddComponent<CopterContainer>().Copters.AddRange(Copters(world));
        go.AddComponent<MissionGenerator>();
        // A present waits on a roof every 60 s of play.
        go.AddComponent<PresentGenerator>().GenerateTimeInMillis = 60000f;
        go.AddComponent<GPSSaveGame>();
        go.AddComponent<UnityAdsIntegration>();

        // A box left in the level; the copter's first reset collects it.
        Go("MissionBox", world).AddComponent<MissionBox>().gameObject.layer = PickupLayer;

        // Collect missions: a 3 x 6 grid (rows 13.4 to 9) over the gap between the two pads, above
        // the copter's re-seat 7.5 over a pad, so only flights reach it.
        var grid = Go("CoinGrid", world, new Vector3(-1.25f, 13.4f, 0f)).AddComponent<CoinGrid>();
        grid.CoinOnCorner = GridCoin(grid.transform);

        var spawner = Go("CoinSpawner", world).AddComponent<CoinSpawner>();
        spawner.maxNumberAtOnce = 4;
        spawner.coins = new GameObject[6];
        for (int i = 0; i < spawner.coins.Length; i++)
            spawner.coins[i] = Pickup("FallingCoin" + i, spawner.transform, Collectable.Type.Coin, true);

        var pickups = Go("CollectableSpawner", world).AddComponent<CollectableSpawner>();
        var prefabs = Go("PickupPrefabs", world, false).transform;
        AddPickup(pickups, prefabs, "ExtraLife", Collectable.Type.ExtraLife, 20f);
        AddPickup(pickups, prefabs, "Swipes", Collectable.Type.Swipes, 20f);
        AddPickup(pickups, prefabs, "NoWind", Collectable.Type.NoWind, 15f);
        AddPickup(pickups, prefabs, "ExpandCopter", Collectable.Type.ExpandCopter, 15f);
        AddPickup(pickups, prefabs, "SmallCopter", Collectable.Type.SmallCopter, 15f);
        AddPickup(pickups, prefabs, "Doubler", Collectable.Type.Doubler, 15f);
    }

    static GameObject GridCoin(Transform grid)
    {
        var go = Go("GridCoin", grid);
        go.layer = PickupLayer;
        var coin = go.AddComponent<GridCoin>();
        go.AddComponent<Animator>();
        go.AddComponent<SphereCollider>().isTrigger = true;
        coin.Coin = Go("CoinModel", go.transform).transform;
        return go;
    }

    /// <summary>
    /// A falling pickup: Collectable, Animator, Rigidbody and a trigger box. The name matters:
    /// "Swipe" and "Wind" are filtered by level.
    /// </summary>
    static GameObject Pickup(string name, Transform parent, Collectable.Type type, bool active)
    {
        var go = Go(name, parent, active);
        go.layer = PickupLayer;
        var pickup = go.AddComponent<Collectable>();
        pickup.collectableType = type;
        pickup.Visu = Go("Model", go.transform).AddComponent<MeshRenderer>();
        go.AddComponent<Animator>();
        go.AddComponent<Rigidbody>();
        Box(go, Vector3.zero, new Vector3(1.2f, 1.2f, 1.2f), true);
        return go;
    }

    static void AddPickup(CollectableSpawner spawner, Transform prefabs, string name, Collectable.Type type, float probability)
    {
        spawner.SpawnableObjects.Add(new CollectableSpawner.Spawnable
        {
            Prefab = Pickup(name, prefabs, type, true),
            Probability = probability,
            RandomPosition = true
        });
    }

    /// <summary>
    /// The missions and the levels. Their Awakes need the copter, the tutorial guides of the UI and
    /// the save; ThemeController then shows the first level and seats the copter on it.
    /// </summary>
    public static void BuildLevelManagers(Transform world, Light light)
    {
        var go = Go("LevelManagers", world);
        var missions = go.AddComponent<MissionController>();
        missions.Missions.AddRange(Missions());
        missions.MissionDetails.AddRange(MissionDetails());
        missions.LevelCompleteEffect = Go("LevelCompleteEffect", world, false);

        var themes = go.AddComponent<ThemeController>();
        themes.LightModified = light;
        Levels(themes, Go("Levels", world).transform);
    }

    /// <summary>
    /// Singletons that set Instance in Start: they come after the UI, whose UIController.Start
    /// must run first. The fliers send coins and diamonds to the HUD counters; the share image has
    /// its own camera and 3-D texts.
    /// </summary>
    public static void BuildLateManagers(Transform world, Camera cam, CopterController copter, UIController ui)
    {
        var go = Go("LateManagers", world);
        go.AddComponent<ScoreManager>();

        var coins = Go("CoinFlier", world).AddComponent<CoinFlier>();
        coins.CoinFlyPoint = ui.CoinCounter.gameObject;
        coins.FlyingCoinPrefab = Go("FlyingCoin", world, false);
        coins.FlyCurve = Linear();
        coins.FlyAudio = coins.gameObject.AddComponent<AudioSource>();

        var diamonds = Go("DiamondFlier", world).AddComponent<DiamondFlier>();
        diamonds.DiamondFlyPoint = ui.DiamondCounter.gameObject;
        diamonds.FlyingDiamondPrefab = Go("FlyingDiamond", world, false);
        diamonds.FlyCurve = Linear();
        diamonds.FlyAudio = diamonds.gameObject.AddComponent<AudioSource>();

        var share = Go("ShareImage", world).AddComponent<RenderShareImage>();
        var shotCamera = Go("ShotCamera", world).AddComponent<Camera>();
        shotCamera.enabled = false;
        share.ShotCamera = shotCamera;
        share.MainCamera = cam;
        share.CopterTransform = copter.copterHull_object.transform;
        share.FrontLayer = Go("ShareFrontLayer", shotCamera.transform);
        share.ScoreText = Go("ShareScore", share.FrontLayer.transform).AddComponent<TextMesh>();
        share.LevelText = Go("ShareLevel", share.FrontLayer.transform).AddComponent<TextMesh>();
        share.ComboText = Go("ShareCombo", share.FrontLayer.transform).AddComponent<TextMesh>();
        share.LevelNameText = Go("ShareLevelName", share.FrontLayer.transform).AddComponent<TextMesh>();

        go.AddComponent<UnityIAPManager>();
    }
}
