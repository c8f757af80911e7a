using UnityEngine;

/// <summary>
/// The copter's sling. While the copter is ready, a press and drag pulls the string: the launch
/// goes against the pull, and its strength grows with the pull's length in screen pixels. Release
/// fires through CopterController.Shoot when the pull is strong enough to launch.
/// </summary>
public class StringController : MonoBehaviour
{
    /// <summary>
    /// Pull length in pixels for each unit of force: 300 px gives 1.5, 600 px gives 3, which is a
    /// PowerShot.
    /// </summary>
    private const float PixelsPerForce = 200f;
    private const float MaxForce = 4f;
    /// <summary>
    /// CopterController launches only above this force, so a weaker release is dropped here.
    /// </summary>
    private const float LaunchForce = 1.45f;

    /// <summary>
    /// Pull strength, 0 when idle. After a release that fires, it keeps its value until
    /// CopterController consumes the shot and clears it.
    /// </summary>
    public float forceMultiplier;
    /// <summary>
    /// Unit launch direction in the x-y plane.
    /// </summary>
    public Vector3 forceDirection;
    /// <summary>
    /// Set by a tutorial while its rope is connected: the pull stops following the pointer and is
    /// held where it is. Cleared on release.
    /// </summary>
    public bool TutorialForcePosition;

    private CopterController _copter;
    private bool _pulling;
    private Vector3 _pullStart;

    private void Start()
    {
        _copter = FindObjectOfType<CopterController>();
    }

    private void Update()
    {
        // The same flags that stop CopterController's input, plus pause and the tutorial stall,
        // where a drag is a side hop. Losing readiness mid-pull drops the pull.
        if (UIController.Instance == null || UIController.Instance.Paused || SaveGame.Instance.TutorialControlBlocked
            || SaveGame.Instance.TutorialStall || MissionController.Instance.IsCompleted || !_copter.IsStringReady)
        {
            if (_pulling)
            {
                _pulling = false;
                forceMultiplier = 0;
            }
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            _pulling = true;
            _pullStart = Input.mousePosition;
        }

        if (!_pulling)
            return;

        if (!TutorialForcePosition)
        {
            Vector3 pull = _pullStart - Input.mousePosition;
            pull.z = 0;
            forceDirection = pull.normalized;
            forceMultiplier = Mathf.Min(MaxForce, pull.magnitude / PixelsPerForce);
        }

        if (Input.GetMouseButtonUp(0))
        {
            _pulling = false;
            TutorialForcePosition = false;
            if (forceMultiplier > LaunchForce)
            {
                _copter.Shoot = true;
            }
            else
            {
                forceMultiplier = 0;
            }
        }
    }

    /// <summary>
    /// Fires the tutorial's scripted shot in place of the player's pull.
    /// </summary>
    public void ForceShootValues(Vector3 direction, float force)
    {
        _pulling = false;
        forceDirection = direction;
        forceMultiplier = force;
        _copter.Shoot = true;
    }
}
