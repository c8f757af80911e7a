// The start: registers scene 0 (the splash) and scene 1 (the game, built in code from World and
// GameUi), loads scene 0 as the Unity player does at boot and runs frames until the splash is gone.
// Tests call the same Start and then drive the game through Commands.
using UnityEngine;
using UnityEngine.SceneManagement;

public static class GameScene
{
    /// <summary>
    /// Game seconds the splash may take before Start gives up waiting (it needs about 2.7).
    /// </summary>
    const float SplashTimeout = 30f;

    /// <summary>
    /// True once scene 1 has been built.
    /// </summary>
    public static bool Loaded { get; private set; }

    /// <summary>
    /// Resets the engine (the save folder is read again from GAME_DATA_PATH), registers both
    /// scenes, loads scene 0 and runs frames until scene 1 is loaded and the splash has removed
    /// itself.
    /// </summary>
    public static void Start()
    {
        EngineHost.Reset();
        Loaded = false;
        SceneManager.Register(0, "Splash", BuildSplash);
        SceneManager.Register(1, "Game", Build);
        SceneManager.LoadSceneAsync(0);
        EngineHost.Frame();
        float waited = 0f;
        while (waited < SplashTimeout && !EngineHost.QuitRequested && (!Loaded || Object.FindObjectOfType<Splash>() != null))
        {
            EngineHost.Frame();
            waited += Time.unscaledDeltaTime;
        }
    }

    /// <summary>
    /// Scene 0: Splash and the copter sound it fades.
    /// </summary>
    static void BuildSplash()
    {
        var go = new GameObject("Splash");
        var sound = go.AddComponent<AudioSource>();
        sound.clip = new AudioClip { name = "SplashCopter", length = 3f };
        go.AddComponent<Splash>().CopterAudioSource = sound;
    }

    /// <summary>
    /// Scene 1. While a scene is built its scripts do not wake; then they wake (Awake, OnEnable)
    /// and later start in the order they were added, so the order below is the scene's execution
    /// order: the singletons and the save first, then the camera, the copter (before
    /// ThemeController hides the hull for a moment), the managers that read the save, the UI
    /// (UIController.Start before ScoreManager.Start), the missions and the levels (their Awakes
    /// need the copter and the UI's tutorial guides), and the singletons that set Instance in
    /// Start.
    /// </summary>
    static void Build()
    {
        var world = new GameObject("World").transform;
        World.RegisterMarkers(world);
        World.BuildServices(world);
        Light light;
        var cam = World.BuildCamera(world, out light);
        var copter = World.BuildCopter(world, cam);
        World.BuildManagers(world);
        var ui = GameUi.Build(world.gameObject);
        ui.SetActive(true);
        World.BuildLevelManagers(world, light);
        World.BuildLateManagers(world, cam, copter, ui.GetComponent<UIController>());
        Loaded = true;
    }
}
