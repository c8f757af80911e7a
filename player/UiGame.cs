// The UI part of scene 1, built in code: the canvas with UIController, its HUD (CommonLayout), the
// in-game layout and its screens, the menu (UltimateMenu) and every pop-up prefab UIController
// creates. It is returned inactive; the scene activates it.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static partial class GameUi
{
    /// <summary>
    /// Object names starting with this are localized by MenuLocalization, the name being the key.
    /// </summary>
    public const string MenuPrefix = "Menu.";

    public static GameObject Build(GameObject worldRoot)
    {
        _uiLayer = LayerMask.NameToLayer("UI");
        _itemLayer = LayerMask.NameToLayer("Item");
        _splitterCount = SplitterCount(worldRoot);

        var root = new GameObject("UICanvas");
        root.SetActive(false);
        root.layer = _uiLayer;
        root.transform.position = CanvasOrigin;

        var ui = root.AddComponent<UIController>();
        var notifications = root.AddComponent<NotificationController>();
        root.AddComponent<CanvasScaler>();
        // One localizer for the whole canvas: menus, HUD, screens and the pop-up prefabs (whose
        // clones are parented back under the canvas).
        root.AddComponent<MenuLocalization>().StartsWithString = MenuPrefix;

        ui.UiCamera = UiCamera(root.transform);

        ui.Mixer = new AudioMixer();
        ui.NormalSnapShot = Snapshot("Normal");
        ui.MenuSnapShot = Snapshot("Menu");
        ui.IngameMenuSnapShot = Snapshot("IngameMenu");
        ui.AdSnapShot = Snapshot("Ad");

        var common = Go("CommonLayout", root.transform);
        ui.CommonLayout = common;
        BuildHud(ui, common.transform);

        var ingame = Go("IngameLayout", root.transform);
        ui.IngameLayout = ingame;
        BuildIngame(ui, notifications, ingame.transform);

        ui.UltimateMenuObject = BuildMenu(ui, notifications, root.transform);

        // A scene root at the origin, like a prefab asset: a pop-up copy then lands on the canvas.
        var prefabs = Go("PopUpPrefabs", null, false);
        BuildPopUps(ui, prefabs.transform);

        return root;
    }

    static Camera UiCamera(Transform root)
    {
        var go = Go("UICamera", root);
        go.transform.localPosition = new Vector3(0f, 0f, -UiCameraDistance);
        var camera = go.AddComponent<Camera>();
        camera.fieldOfView = 60f;
        return camera;
    }

    static AudioMixerSnapshot Snapshot(string name)
    {
        var snapshot = new AudioMixerSnapshot();
        snapshot.name = name;
        return snapshot;
    }

    /// <summary>
    /// Counters shown over menus and play: coins, diamonds, lives, player level, and the achievement
    /// banner. Each counter sits in a box (its parent), which ShowDiamondsUI toggles.
    /// </summary>
    static void BuildHud(UIController ui, Transform common)
    {
        ui.CoinAnimationCollect = Clip("CoinCollect", 0.5f);
        ui.CoinAnimationIdle = Clip("CoinIdle", 1f);
        ui.LifeAnimationCollect = Clip("LifeCollect", 0.5f);
        ui.HopRiserAnimationClip = Clip("HopRiser", 1f);
        ui.LifeRiserAnimationClip = Clip("LifeRiser", 1f);

        var coinBox = Go("CoinBox", common, -380f, 900f);
        ui.CoinCounter = Txt("CoinCounter", coinBox.transform, "000");
        ui.CoinAnimator = Anim(ui.CoinCounter.gameObject, ui.CoinAnimationIdle, ui.CoinAnimationCollect);

        var diamondBox = Go("DiamondBox", common, -130f, 900f);
        ui.DiamondCounter = Txt("DiamondCounter", diamondBox.transform, "000");
        ui.DiamondAnimator = Anim(ui.DiamondCounter.gameObject, ui.CoinAnimationIdle, ui.CoinAnimationCollect);

        var levelBox = Go("PlayerLevelBox", common, 130f, 900f);
        Txt(MenuPrefix + "Level", levelBox.transform, "LEVEL");
        ui.PlayerLevelText = Txt("PlayerLevel", levelBox.transform, "1");

        var lifeBox = Go("LifeBox", common, 380f, 900f);
        ui.LifeCounter = Txt("LifeCounter", lifeBox.transform, "0");
        ui.LifeAnimator = Anim(ui.LifeCounter.gameObject, "LifeIdle", ui.LifeAnimationCollect.name);
        ui.LifeRiserCountText = Txt("LifeRiser", lifeBox.transform, string.Empty);
        ui.LifeRiserAnimator = Anim(ui.LifeRiserCountText.gameObject, "RiserHidden", ui.LifeRiserAnimationClip.name);

        var achievement = Go("AchievementNotification", common, 0f, 700f);
        ui.AchievementAnimator = Anim(achievement, "AchievementHidden", "AchievementNotification");
        ui.AchievementText = Txt("AchievementText", achievement.transform, string.Empty);
    }
}
