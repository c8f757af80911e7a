/*
 * Gathers the active children whose names contain "cloud" and remembers their start positions.
 * Each LateUpdate drifts them by the wind and wraps any that stray too far from the side scroller.
 * Reset puts them back and pauses drifting for half a second.
 */
using System.Collections.Generic;
using UnityEngine;

public class CloudMover : MonoBehaviour
{
    private List<Transform> _clouds;
    private List<Vector3> _positions;
    private float _resetting;
    private const float MoveSpeed = 0.015f;
    private const float XOffset = 20f;

    private void Start()
    {
        _clouds = new List<Transform>();

        _positions = new List<Vector3>();

        foreach (Transform c in transform)
        {
            if (c.name.Contains("cloud") && c.gameObject.activeSelf) {
                _clouds.Add(c);
                _positions.Add(c.position);
            }
        }
    }

    private void LateUpdate()
    {
        if (UIController.Instance == null || _clouds == null) {
            return;
        }

        // After Reset, drifting waits 0.5 seconds so the restored positions show unchanged.
        if (_resetting > 0) {
            _resetting -= Time.deltaTime;
            return;
        }
        
        for (int i = 0; i < _clouds.Count; i++) {

            // Per-frame X step = 0.015² × WindX × (10 − z). With WindX 1 and z 0 that is 0.00225,
            // so nearer (lower z) clouds move faster. The step is per frame, not scaled by
            // deltaTime.
            _clouds[i].Translate(Vector3.right*MoveSpeed*CopterController.WindX * (10f - _clouds[i].position.z) * MoveSpeed, Space.World);

            float diff = SideScroller.Instance.transform.position.x - _clouds[i].transform.position.x;
            // A cloud more than 20 units to one side of the scroller reappears 19.9 units to its
            // other side.
            if (Mathf.Abs(diff) > XOffset) {
                Vector3 position = _clouds[i].position;
                position.x = SideScroller.Instance.transform.position.x + (diff < 0 ? XOffset*-1 + 0.1f : XOffset - 0.1f);
                _clouds[i].position = position;
            }
        }
    }

    public void Reset()
    {
        _resetting = 0.5f;

        for (int i = 0; i < _clouds.Count; i++) {
            _clouds[i].position = _positions[i];
        }
    }
}
