/*
 * One interactive tutorial prompt whose completion rule is chosen by `VisibleInMission`.
 * `EnableTutorialObject` shows or hides it, sets its localized text and blocks swiping while it is
 * shown; for some modes it also sets stall flags or blocks controls. `Update` then waits for its
 * mode's condition: an active trajectory for 2, pointer force above 1 for 3, 4 and 7, or the stall
 * flag clearing for -3, -5 and -6. Any other mode waits for a drag that starts on a "Target1"
 * collider and is released on "Target2". On success it may chain to another tutorial through
 * `MissionController.ActivateTutorial` and then hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialObject : MonoBehaviour
{
    public int VisibleInMission;
    /// <summary>
    /// -1 means no follow-up tutorial. Any other value is passed to `ActivateTutorial` together
    /// with `WaitTime`.
    /// </summary>
    public int ActivateAfterComplete;
    public string TutorialText;
    public float ForcePointerForce;
    /// <summary>
    /// Used only when `ForcePointerForce` is above zero, in which case the drag success forces this
    /// shot on the pointer.
    /// </summary>
    public Vector3 ForcePointerDirection = Vector3.zero;
    public Vector3 ForceStringPosition;
    public Text TutorialTextObject;
    public bool BlockSideHops;
    public float WaitTime = 3f;

    public SpriteRenderer FromTarget;
    public SpriteRenderer ToTarget;
    public Color ApproveColor;
    public Color WrongColor;

    public GameObject RopeObject;
    public GameObject hideonTwoConnect;
    public GameObject HideInApprove;
    public GameObject HideInApprove1;
    public GameObject ShowInApprove;

    public LayerMask ItemLayer;

    /// <summary>
    /// While this description is active, `Update` ignores all input.
    /// </summary>
    public LevelDescriptionUI _description;

    private Camera _uiCam;
    /// <summary>
    /// Set when the press starts on "Target1"; required at release.
    /// </summary>
    private bool _startTargetOk;
    /// <summary>
    /// True only while the held pointer is over "Target2". It is cleared as soon as the pointer
    /// leaves.
    /// </summary>
    private bool _endTargetOk;

    private bool _enabled;
    private CopterController _copter;
    /// <summary>
    /// Set on enable in the stall modes. It marks that this object is waiting for
    /// `SaveGame.TutorialStall` to be cleared elsewhere.
    /// </summary>
    private bool _stallOn;
    private Trajectory _trajectory;

    private void Start()
    {
        _trajectory = FindObjectOfType<Trajectory>();
        _copter = FindObjectOfType<CopterController>();
        // Raycasts in `Update` go through this UI camera, so the targets must lie in its view on
        // `ItemLayer`.
        _uiCam = UIController.Instance.UiCamera;
        if (RopeObject != null)
        {
            RopeObject.SetActive(false);
        }

        if (hideonTwoConnect != null)
        {
            hideonTwoConnect.SetActive(true);
        }
    }

    private void Update()
    {
        // `_enabled` stays false until `EnableTutorialObject(true)` is called.
        if (!_enabled || UIController.Instance.Paused || _description.gameObject.activeSelf)
            return;

        if (VisibleInMission == 2)
        {
            if (_trajectory.IsActive)
            {
                // Releases the control block that `EnableTutorialObject` set for mode 2.
                SaveGame.Instance.TutorialControlBlocked = false;
                EnableTutorialObject(false);
            }
        }
        else if (VisibleInMission == 3 || VisibleInMission == 7 || VisibleInMission == 4)
        {
            if (_copter.pointer.forceMultiplier > 1f)
            {
                EnableTutorialObject(false);
            }
        }
        else if (VisibleInMission == -3 || VisibleInMission == -5 || VisibleInMission == -6)
        {
            // Fires once: `_stallOn` is cleared first, and the object then disables itself.
            if (_stallOn && !SaveGame.Instance.TutorialStall)
            {
                _stallOn = false;
                AudioController.Instance.Play(AudioTag.AudioTagEffect.Present);
                if (ActivateAfterComplete != -1)
                {
                    MissionController.Instance.ActivateTutorial(ActivateAfterComplete, WaitTime);
                }
                EnableTutorialObject(false);
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            // The three mouse branches form an else-if chain: the press frame is handled only
            // here, held frames below and the release frame last. Names are matched by substring,
            // so any `ItemLayer` object whose name contains "Target1" counts.
            if (Physics.Raycast(_uiCam.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, ItemLayer.value))
            {
                if (hit.collider.gameObject.name.Contains("Target1"))
                {
                    if (HideInApprove != null)
                    {
                        HideInApprove.SetActive(false);
                    }
                    if (HideInApprove1 != null)
                    {
                        HideInApprove1.SetActive(false);
                    }
                    if (ShowInApprove != null)
                    {
                        ShowInApprove.SetActive(true);
                    }
                    FromTarget.color = ApproveColor;
                    _startTargetOk = true;
                    AudioController.Instance.Play(AudioTag.AudioTagEffect.BonusYeah);

                    if (SettingsController.Instance.Haptics)
                        TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Light);
                }
            }
        }
        else if (Input.GetMouseButton(0) && _startTargetOk)
        {
            RaycastHit hit;
            if (Physics.Raycast(_uiCam.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, ItemLayer.value))
            {
                if (hit.collider.gameObject.name.Contains("Target2"))
                {
                    if (ShowInApprove != null)
                    {
                        ShowInApprove.SetActive(false);
                    }
                    // This block runs on every held frame over "Target2". The early return below
                    // only stops the colour, sound and haptic from repeating.
                    _copter.pointer.TutorialForcePosition = true;
                    RopeObject.SetActive(true);
                    if (hideonTwoConnect != null)
                    {
                        hideonTwoConnect.SetActive(false);
                    }
                    if (_endTargetOk)
                        return;

                    ToTarget.color = ApproveColor;
                    _endTargetOk = true;
                    AudioController.Instance.Play(AudioTag.AudioTagEffect.BonusYeah);

                    if (SettingsController.Instance.Haptics)
                        TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Light);
                }
                else if (_endTargetOk)
                {
                    // The pointer moved from "Target2" onto another `ItemLayer` object, so the
                    // connection is undone.
                    _copter.pointer.TutorialForcePosition = false;
                    _endTargetOk = false;
                    ToTarget.color = WrongColor;
                    RopeObject.SetActive(false);

                    if (hideonTwoConnect != null)
                    {
                        hideonTwoConnect.SetActive(true);
                    }
                }
            }
            else if (_endTargetOk)
            {
                // The pointer is over no `ItemLayer` object, so the connection is undone in the
                // same way.
                _copter.pointer.TutorialForcePosition = false;
                ToTarget.color = WrongColor;
                _endTargetOk = false;
                RopeObject.SetActive(false);

                if (hideonTwoConnect != null)
                {
                    hideonTwoConnect.SetActive(true);
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // Succeeds only if the press began on "Target1" and the pointer is still on "Target2"
            // at release, because leaving it clears `_endTargetOk`.
            if (_startTargetOk && _endTargetOk)
            {
                SaveGame.Instance.TutorialSwipeBlocked = false;
                if (ForcePointerForce > 0f)
                {
                    _copter.pointer.ForceShootValues(ForcePointerDirection, ForcePointerForce);
                    _copter.pointer.TutorialForcePosition = false;
                }
                AudioController.Instance.Play(AudioTag.AudioTagEffect.Present);
                if (SettingsController.Instance.Haptics)
                    TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Medium);
                if (ActivateAfterComplete != -1)
                {
                    MissionController.Instance.ActivateTutorial(ActivateAfterComplete, WaitTime);
                }
                EnableTutorialObject(false);
            }
            else
            {
                // Any other release resets both targets and the approval visuals, so the whole
                // drag must be repeated.
                _startTargetOk = _endTargetOk = false;
                FromTarget.color = WrongColor;
                ToTarget.color = WrongColor;
                if (HideInApprove != null)
                {
                    HideInApprove.SetActive(true);
                }
                if (HideInApprove1 != null)
                {
                    HideInApprove1.SetActive(true);
                }
                if (ShowInApprove != null)
                {
                    ShowInApprove.SetActive(false);
                }
                AudioController.Instance.Play(AudioTag.AudioTagEffect.Error);
                if (SettingsController.Instance.Haptics)
                    TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Light);
            }
        }
    }

    public void EnableTutorialObject(bool enable)
    {
        // Deactivating the GameObject also stops `Update` from running on it.
        _enabled = enable;

        gameObject.SetActive(enable);

        // The localized text is set on disable too, even though its object is then hidden.
        LocalizationLoader.Instance.SetText(TutorialTextObject, TutorialText);

        TutorialTextObject.gameObject.SetActive(enable);

        // Swiping is blocked exactly while the prompt is shown.
        SaveGame.Instance.TutorialSwipeBlocked = enable;

        if (!enable && FromTarget != null && ToTarget != null)
        {
            FromTarget.color = WrongColor;
            ToTarget.color = WrongColor;
            if (RopeObject != null)
            {
                RopeObject.SetActive(false);
            }
            if (hideonTwoConnect != null)
            {
                hideonTwoConnect.SetActive(true);
            }
        }

        if (enable)
        {
            if (VisibleInMission == -3 || VisibleInMission == -5 || VisibleInMission == -6)
            {
                _stallOn = true;
                SaveGame.Instance.TutorialStall = true;
                // -5 selects a rightward side hop; -3 and -6 store false.
                SaveGame.Instance.TutorialSideHopDirectionRight = VisibleInMission == -5;
            }
            else if (VisibleInMission == 2)
            {
                SaveGame.Instance.TutorialControlBlocked = true;
            }
        }
    }
}
