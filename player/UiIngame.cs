// The UI part of scene 1: the in-game layout (IngameLayoutController) with the run HUD, the mode
// boxes, the result screens, the bonus pop-ups and the mission tutorial guides.
using Ricimi;
using UnityEngine;
using UnityEngine.UI;

public static partial class GameUi
{
    static void BuildIngame(UIController ui, NotificationController notifications, Transform ingame)
    {
        // The layout component goes on the in-game root before anything else, so that the mode
        // objects, the score controller and the result screens built below can be stored in its
        // fields as each is created.
        var layout = ingame.gameObject.AddComponent<IngameLayoutController>();

        var scoreBox = Go("ScoreBox", ingame, 0f, 760f);
        ui.CurrentScore = Txt("CurrentScore", scoreBox.transform, "0");
        Anim(ui.CurrentScore.gameObject, "Enter");
        ui.BestCombo = Txt("BestCombo", scoreBox.transform, string.Empty);

        var hopsBox = Go("HopsBox", ingame, -400f, 760f);
        Txt(MenuPrefix + "Hops", hopsBox.transform, "HOPS");
        ui.AdjustmentCounterText = Txt("HopsCounter", hopsBox.transform, "00");
        // The hop counter reuses the coin idle and collect clips that BuildHud assigns;
        // GameUi.Build runs BuildHud before BuildIngame, and without that order these fields would
        // still be null here.
        ui.AdjustmentAnimator = Anim(ui.AdjustmentCounterText.gameObject, ui.CoinAnimationIdle, ui.CoinAnimationCollect);
        ui.HopRiserCountText = Txt("HopRiser", hopsBox.transform, string.Empty);
        // HopRiserAnimationClip is also created in BuildHud, so reading its name here throws a
        // NullReferenceException if BuildIngame ever runs first.
        ui.HopRiserAnimator = Anim(ui.HopRiserCountText.gameObject, "RiserHidden", ui.HopRiserAnimationClip.name);

        var warning = Go("NoHopsWarning", ingame, 0f, 600f);
        warning.AddComponent<MeshFilter>();
        var warningRenderer = warning.AddComponent<MeshRenderer>();
        // The warning is a mesh renderer with an additive particle material rather than a UI Text,
        // so UIController receives the renderer itself.
        warningRenderer.material = new Material(Shader.Find("Particles/Additive"));
        ui.NohopsWarnign = warningRenderer;

        ui.NoHopsAnimationCenter = Go("NoHopsAnimationCenter", ingame, 0f, 200f, false);
        Txt(MenuPrefix + "NoHops", ui.NoHopsAnimationCenter.transform, "NO HOPS LEFT");

        ui.MoreHopsButton = Button("MoreHopsButton", ingame, MenuPrefix + "MoreHops", false);
        // The button helper takes no position, so the button is placed afterwards in canvas units,
        // to the left of the score box at the height of the warning.
        ui.MoreHopsButton.transform.localPosition = new Vector3(-400f, 600f, 0f);
        ui.MoreHopsPrizeText = Txt("MoreHopsPrice", ui.MoreHopsButton.transform, "50");

        ui.TutorialText = Txt("TutorialText", ingame, string.Empty, false);
        ui.TutorialCounterText = Txt("TutorialCounter", ingame, string.Empty, false);

        var menuButton = Button("MenuButton", ingame, null);
        menuButton.transform.localPosition = new Vector3(440f, 760f, 0f);
        menuButton.AddComponent<MenuButtonIngame>();
        // The notification marker is parented under the menu button, so it moves and hides with
        // it; NotificationController receives it directly rather than searching for it.
        notifications.IngameMenuButtonNotification = Go("MenuButtonNotification", menuButton.transform, false);

        // The share button (UIController.ShowSharePopUp) sits on the run's HUD: the share pop-up
        // pauses the run and its Close unpauses it.
        var share = Button("ShareButton", ingame, MenuPrefix + "Share");
        share.transform.localPosition = new Vector3(300f, 760f, 0f);
        share.AddComponent<ShareButtonPositionX>();

        // The bonus controller is kept on UIController, not on the layout, and sits 300 units
        // above the canvas centre.
        ui.Bonuses = BuildBonuses(ingame);

        layout.ComboModeObject = Go("ComboMode", ingame);
        layout.NormalModeObject = BuildNormalMode(layout, ingame);
        layout.MissionModeObject = BuildMissionMode(ingame);
        // TutorialMode is the only mode object with no script of its own; the other three get
        // theirs from their builders.
        layout.TutorialModeObject = Go("TutorialMode", ingame, false);

        // The description is built as a component because BuildTutorials needs the
        // LevelDescriptionUI itself, while the layout only stores its GameObject.
        var description = BuildLevelDescription(ingame);
        layout.LevelDescriptionObject = description.gameObject;
        layout.LevelFailedObject = BuildLevelFailed(ingame);
        layout.LevelCompletedObject = BuildLevelCompleted(ingame);
        layout.ReviveObject = BuildRevive(ingame);

        // The tutorials are built last because every guide is linked to the description created a
        // few lines above.
        BuildTutorials(ingame, description);
    }

    /// <summary>
    /// The bonus boxes are built in the order of the types array, so Bonuses[i] always describes
    /// types[i].
    /// </summary>
    static BonusController BuildBonuses(Transform ingame)
    {
        var go = Go("Bonuses", ingame, 0f, 300f);
        var bonuses = go.AddComponent<BonusController>();
        var types = new[] { BonusType.PowerShot, BonusType.Teleported, BonusType.NoAdjusting, BonusType.Perfect, BonusType.TooLowFlying };
        bonuses.Bonuses = new BonusController.Bonus[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            // Names come from the enum name: for BonusType.Perfect this creates PerfectBonus with
            // the children PerfectText and PerfectImage.
            var box = Go(types[i] + "Bonus", go.transform, false);
            var bonus = new BonusController.Bonus();
            bonus.type = types[i];
            // The praise key lives on the Bonus record, not in an object name, because these names
            // do not start with MenuPrefix and MenuLocalization does not pick them up.
            bonus.praiseText = PraiseKey(types[i]);
            bonus.TextObject = Txt(types[i] + "Text", box.transform, string.Empty);
            Anim(bonus.TextObject.gameObject, "BonusHidden", "BonusOn", "BonusFade");
            bonus.ImageObject = Img(types[i] + "Image", box.transform).gameObject;
            bonuses.Bonuses[i] = bonus;
        }
        return bonuses;
    }

    /// <summary>
    /// Builds the praise key from the enum name: BonusType.TooLowFlying gives
    /// "Praise.TooLowFlying". It is public, so other code can build the same key from a bonus type.
    /// </summary>
    public static string PraiseKey(BonusType type)
    {
        return "Praise." + type;
    }

    /// <summary>
    /// The Normal-mode score box (ScoreUI) with the pull-down score panel (ScoreAreaController
    /// moves its parent).
    /// </summary>
    static GameObject BuildNormalMode(IngameLayoutController layout, Transform ingame)
    {
        var go = Go("NormalMode", ingame, false);
        var score = go.AddComponent<ScoreUI>();
        score.Score = Txt("TotalScore", go.transform, "0000");
        score.HighScore = Txt("Record", go.transform, string.Empty);
        score.Landed = Txt("Landed", go.transform, string.Empty);
        score.Collected = Txt("Collected", go.transform, string.Empty);
        score.Specials = Txt("Specials", go.transform, string.Empty);

        // The panel sits 500 units above the mode box, and the controller lives on its child
        // ScoreArea, so moving the parent slides the whole area.
        var panel = Go("ScorePanel", go.transform, 0f, 500f);
        var area = Go("ScoreArea", panel.transform);
        var controller = area.AddComponent<ScoreAreaController>();
        controller.Background = Img("ScoreBackground", area.transform);
        // The background image starts disabled, so the score panel shows no backdrop until
        // ScoreAreaController turns it on.
        controller.Background.enabled = false;
        controller.ArrowImage = Img("ScoreArrow", area.transform);
        controller.CloseButton = Button("ScoreCloseButton", area.transform, null, false);
        // The layout reaches the score panel through this field, not through the NormalMode
        // object.
        layout.ScoreController = controller;
        return go;
    }

    static GameObject BuildMissionMode(Transform ingame)
    {
        var go = Go("MissionMode", ingame, false);
        var mission = go.AddComponent<MissionUI>();
        mission.LevelText = Txt("MissionLevel", go.transform, "01");
        var box = Go("MissionBox", go.transform);
        mission.Mission = new MissionUI.MissionUi();
        // The completion animator is on the box, not on the mission text, so its two states apply
        // to the whole box.
        mission.Mission.CompleteAnimator = Anim(box, "CompleteOff", "CompleteOn");
        mission.Mission.MissionText = Txt("MissionText", box.transform, string.Empty);
        mission.Mission.CompletionText = Txt("MissionProgress", box.transform, string.Empty);
        Anim(mission.Mission.CompletionText.gameObject, "Enter");
        return go;
    }

    static LevelDescriptionUI BuildLevelDescription(Transform ingame)
    {
        var go = Go("LevelDescription", ingame, false);
        var description = go.AddComponent<LevelDescriptionUI>();
        description.LevelText = Txt("DescriptionLevel", go.transform, string.Empty);
        description.MissionText = Txt("DescriptionMission", go.transform, string.Empty);
        // The start button is not stored in any field; it only needs to exist in the description's
        // hierarchy.
        Button("StartButton", go.transform, MenuPrefix + "Start");
        return description;
    }

    static GameObject BuildLevelFailed(Transform ingame)
    {
        var go = Go("LevelFailed", ingame, false);
        var failed = go.AddComponent<LevelFailedUI>();
        Txt(MenuPrefix + "GameOver", go.transform, "GAME OVER");
        failed.LevelNameText = Txt("FailedLevelName", go.transform, string.Empty);
        // The filler is named FailedExperience here and CompletedExperience on the other screen;
        // BuildLevelFiller prefixes every child with that name, so the two bars never share object
        // names.
        failed.LevelFiller = BuildLevelFiller("FailedExperience", go.transform);

        // The failed screen holds two alternative detail groups: the combo box, built without the
        // trailing false, and the mission details and retry box, built with it.
        failed.ComboModeBox = Go("ComboModeBox", go.transform);
        var combo = failed.ComboModeBox.transform;
        failed.ComboText = Txt("FailedScore", combo, string.Empty);
        failed.ComboBestText = Txt("FailedBest", combo, string.Empty);
        failed.NewRecordObject = Go("NewRecord", combo);
        Txt(MenuPrefix + "NewRecord", failed.NewRecordObject.transform, "NEW RECORD!");
        failed.HsRankText = Txt("FailedRank", combo, string.Empty);
        Button("LeaderboardButton", combo, null);
        var stars = Go("Stars", combo);
        // Three stars and three limit texts are created, so each star has a text at the same
        // index.
        failed.ThreeStars = Objects("FailedStar", stars.transform, 3);
        failed.StarLimitTexts = Texts("FailedStarLimit", stars.transform, 3);

        failed.MissionModeDetailsBox = Go("MissionDetailsBox", go.transform, false);
        failed.LevelFailedDetails = Txt("FailedMissionProgress", failed.MissionModeDetailsBox.transform, string.Empty);
        failed.TriesLeftText = Txt("FailedTriesLeft", failed.MissionModeDetailsBox.transform, string.Empty, false);
        failed.TimerText = Txt("FailedTimer", failed.MissionModeDetailsBox.transform, string.Empty, false);

        // Play again is the screen's continue button, which is why LevelFailedUI keeps it, while
        // retry and home are only parented.
        failed.ContinueButton = Button("PlayAgainButton", go.transform, MenuPrefix + "PlayAgain", false);
        failed.MissionModeBox = Go("MissionModeBox", go.transform, false);
        Button("RetryButton", failed.MissionModeBox.transform, MenuPrefix + "Retry");
        Button("FailedHomeButton", go.transform, MenuPrefix + "Home");
        return go;
    }

    static GameObject BuildLevelCompleted(Transform ingame)
    {
        var go = Go("LevelCompleted", ingame, false);
        var completed = go.AddComponent<LevelCompletedUI>();
        completed.LevelText = Txt("CompletedTitle", go.transform, string.Empty);
        completed.LevelFiller = BuildLevelFiller("CompletedExperience", go.transform);
        completed.LevelNextText = Txt("NextLevel", go.transform, string.Empty);
        completed.MissionNextText = Txt("NextMission", go.transform, string.Empty);
        completed.LevelNextExperience = Txt("NextExperience", go.transform, string.Empty);
        completed.ContinueButton = Button("ContinueButton", go.transform, MenuPrefix + "Continue", false);
        Button("ReplayButton", go.transform, MenuPrefix + "Replay");
        Button("CompletedHomeButton", go.transform, MenuPrefix + "Home");
        return go;
    }

    /// <summary>
    /// The experience bar of the result screens: fills from the old to the new experience and plays
    /// the level-up effect when it is full.
    /// </summary>
    static PlayerLevelFiller BuildLevelFiller(string name, Transform parent)
    {
        var go = Go(name, parent);
        var filler = go.AddComponent<PlayerLevelFiller>();
        filler.PlayerLevelText = Txt(name + "Level", go.transform, string.Empty);
        filler.PlayerNextLevelText = Txt(name + "NextLevel", go.transform, string.Empty);
        filler.LevelText = Txt(name + "Value", go.transform, string.Empty);
        filler.LevelTargetText = Txt(name + "Target", go.transform, string.Empty);
        filler.GainedExperienceText = Txt(name + "Gained", go.transform, string.Empty);
        filler.BgFill = Img(name + "BgFill", go.transform);
        filler.FgFill = Img(name + "FgFill", go.transform);
        // Both bars use Image.Type.Filled because Unity applies fillAmount only to filled images,
        // and this bar fills from the old to the new experience.
        filler.BgFill.type = Image.Type.Filled;
        filler.FgFill.type = Image.Type.Filled;
        filler.ShineObject = Go(name + "Shine", go.transform).GetComponent<RectTransform>();
        // Each filler makes its own LevelUp clip, whose name then becomes the effect animator's
        // second state.
        filler.LevelUpAnim = Clip("LevelUp", 1f);
        var effect = Go(name + "LevelUpEffect", go.transform, false);
        filler.LevelUpEffectAnimator = Anim(effect, "Idle", filler.LevelUpAnim.name);
        Txt(MenuPrefix + "LevelUp", effect.transform, "LEVEL UP!");
        // The fill sound is an AudioSource on the filler's own object.
        filler.FillAudio = go.AddComponent<AudioSource>();
        return filler;
    }

    static ReviveUI BuildRevive(Transform ingame)
    {
        var go = Go("Revive", ingame, false);
        var revive = go.AddComponent<ReviveUI>();
        Txt(MenuPrefix + "Revive", go.transform, "CONTINUE?");
        revive.CurrentScore = Txt("ReviveScore", go.transform, string.Empty);
        revive.AdFill = Img("ReviveTimer", go.transform);
        // The timer image is filled so that its fillAmount can show the time left.
        revive.AdFill.type = Image.Type.Filled;
        revive.AdsButton = Button("ReviveAdButton", go.transform, MenuPrefix + "WatchAd");
        // Each revive button comes as a pair, enabled and disabled, with the same localization
        // key; the disabled one is built with the trailing false.
        revive.AdsButtonDisabled = Button("ReviveAdButtonDisabled", go.transform, MenuPrefix + "WatchAd", false);
        revive.CoinsButton = Button("ReviveCoinsButton", go.transform, MenuPrefix + "Revive100");
        revive.CoinsButtonDisabled = Button("ReviveCoinsButtonDisabled", go.transform, MenuPrefix + "Revive100", false);
        revive.CloseButton = Button("ReviveCloseButton", go.transform, MenuPrefix + "NoThanks", false);
        return revive;
    }
}

public static partial class GameUi
{
    /// <summary>
    /// One guided gesture of the mission tutorials. Drag guides have two targets (screen pixels)
    /// that the UI camera raycast must hit; pull guides (missions 3, 4 and 7) close on a pull.
    /// </summary>
    class TutorialSpec
    {
        /// <summary>
        /// Mission is compared with the running mission index through VisibleInMission; TextKey is
        /// the guide's text key.
        /// </summary>
        public int Mission;
        public string TextKey;
        public bool Drag;
        /// <summary>
        /// From and To are screen pixels with the origin at bottom left; Target converts them to
        /// canvas positions.
        /// </summary>
        public Vector2 From;
        public Vector2 To;
    }

    /// <summary>
    /// Drag guide of the first mission: a pull 270 px down and 180 px to the left (screen pixels,
    /// origin bottom left). Its approval fires the scripted shot of that same pull (force 1.62,
    /// against the pull), which lands on the next pad (World: the copter's launch strength).
    /// </summary>
    public static readonly Vector2 TutorialDragFrom = new Vector2(540f, 760f);
    /// <summary>
    /// Worked pull: From minus To is (180, 270), of length about 324.5, so BuildTutorials sets a
    /// force of 324.5 / 200 = 1.62 and a direction of about (0.55, 0.83), up and to the right.
    /// </summary>
    public static readonly Vector2 TutorialDragTo = new Vector2(360f, 490f);

    /// <summary>
    /// Only the mission 0 entry is a drag; the pull entries leave From and To at zero and have no
    /// force set.
    /// </summary>
    static readonly TutorialSpec[] Tutorials =
    {
        new TutorialSpec { Mission = 0, TextKey = "Guide.Drag", Drag = true, From = TutorialDragFrom, To = TutorialDragTo },
        new TutorialSpec { Mission = 3, TextKey = "Guide.Pull" },
        new TutorialSpec { Mission = 4, TextKey = "Guide.PullAgain" },
    };

    static void BuildTutorials(Transform ingame, LevelDescriptionUI description)
    {
        var go = Go("TutorialAnimations", ingame);
        go.AddComponent<TutorialAnimations>();
        foreach (var spec in Tutorials)
        {
            // One guide per spec, named after its mission (TutorialGuide0, TutorialGuide3,
            // TutorialGuide4), so the guides and their texts have distinct names.
            var guide = Go("TutorialGuide" + spec.Mission, go.transform, false);
            var tutorial = guide.AddComponent<TutorialObject>();
            tutorial.VisibleInMission = spec.Mission;
            tutorial.ActivateAfterComplete = -1;
            tutorial.TutorialText = spec.TextKey;
            tutorial.TutorialTextObject = Txt("TutorialGuideText" + spec.Mission, guide.transform, string.Empty, false);
            tutorial.ApproveColor = Color.green;
            tutorial.WrongColor = Color.white;
            tutorial.ItemLayer = ItemMask();
            if (spec.Drag)
            {
                // The pull runs from the start toward the end point, and the shot goes the
                // opposite way: From minus To points away from the drag.
                Vector2 pull = spec.From - spec.To;
                tutorial.ForcePointerDirection = new Vector3(pull.x, pull.y, 0f).normalized;
                // Dividing the pixel length by 200 turns the guide's pull into the scripted shot's
                // strength, 1.62 for the first mission.
                tutorial.ForcePointerForce = pull.magnitude / 200f;
            }
            tutorial._description = description;
            // Both targets are created for every guide, pull guides included, so TutorialObject
            // always has its two target references set.
            tutorial.FromTarget = Target("Target1", guide.transform, spec.From);
            tutorial.ToTarget = Target("Target2", guide.transform, spec.To);
            tutorial.RopeObject = Go("Rope", guide.transform, false);
            tutorial.hideonTwoConnect = Go("DragHand", guide.transform);
            tutorial.HideInApprove = Go("StartCircle", guide.transform);
            tutorial.HideInApprove1 = Go("StartArrow", guide.transform);
            tutorial.ShowInApprove = Go("EndCircle", guide.transform, false);
            // Targets are placed at their pixel positions first; for pull guides both are then
            // moved 5000 units below the canvas centre.
            if (!spec.Drag)
            {
                // Pull guides have no targets to hit: their targets sit off the screen.
                tutorial.FromTarget.transform.localPosition = new Vector3(0f, -5000f, 0f);
                tutorial.ToTarget.transform.localPosition = new Vector3(0f, -5000f, 0f);
            }
        }
    }

    /// <summary>
    /// A target sprite with a collider on the UI layer, at the given screen pixel.
    /// </summary>
    static SpriteRenderer Target(string name, Transform parent, Vector2 screen)
    {
        var go = Go(name, parent);
        var sprite = go.AddComponent<SpriteRenderer>();
        sprite.color = Color.white;
        // The collider makes the sprite hittable by the guide's raycast; its size is given in
        // canvas units.
        ItemCollider(go, 120f, 120f);
        // The guide objects sit at the canvas origin, so the local position is the canvas position.
        go.transform.localPosition = new Vector3(screen.x - Screen.width * 0.5f, screen.y - Screen.height * 0.5f, 0f);
        return sprite;
    }
}
