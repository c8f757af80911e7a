/*
 * Slides this object toward a target along an easing curve in FixedUpdate. Move aims it 4 units
 * right of the copter hull on x, and Reset sends it back to its start faster and clears every
 * helipad.
 */
using UnityEngine;

public class SideScroller : MonoBehaviour
{
    public AnimationCurve MoveCurve;

    private CopterController _copter;

    private bool _activeRandomizer1;

    private Vector3 _target;

    private float _moveCamTimer;
    private Vector3 _startPosition;
    private bool _resetting;
    private float _speed = 0.22f;

    public static SideScroller Instance
    {
        get;
        private set;
    }

    void Start()
    {
        _copter = FindObjectOfType<CopterController>();

        _startPosition = transform.position;

        Instance = this;
    }

    void FixedUpdate()
    {
        if (_moveCamTimer > 0)
        {
            // The timer falls from 1 by speed per second, so a move takes about 4.5 seconds and a
            // reset about 1.4.
            _moveCamTimer -= Time.fixedDeltaTime * _speed;
            // Lerping from the current position makes each step cover a growing share of the
            // remaining way.
            transform.position = Vector3.Lerp(transform.position, _target, MoveCurve.Evaluate(1-_moveCamTimer));

            // Within 0.1 units of the start, the theme's cloud mover and background reset once,
            // because _resetting is cleared first.
            if (_resetting && Vector3.Distance(transform.position, _target) < 0.1f)
            {
                _resetting = false;
                var cloudMover = ThemeController.Instance.GetCurrent().ThemeRoot.GetComponentInChildren<CloudMover>();
                if (cloudMover != null)
                {
                    cloudMover.Reset();
                }
                var background = ThemeController.Instance.GetCurrent().ThemeRoot.GetComponentInChildren<SideScrollerBackground>();
                if (background != null)
                {
                    background.Reset();
                }
                
            }
        }
    }

    public void Move(BuildingRandomizer buildingRandomizer)
    {
        _target = _copter.copterHull.position;
        _target.x += 4;
        // Only x follows the copter, while y and z stay as they are.
        _target.y = transform.position.y;
        _target.z = transform.position.z;

        _moveCamTimer = 1;

        _speed = 0.22f;
    }

    public void Reset()
    {
        _target = _startPosition;
        _moveCamTimer = 1;
        _speed = 0.7f;
        _resetting = true;

        // Passing true includes inactive helipads.
        foreach (var helipad in ThemeController.Instance.GetCurrent().ThemeRoot.GetComponentsInChildren<Helipad> (true))
            helipad.SetHelipad (false, false);
    }
}
