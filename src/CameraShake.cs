using UnityEngine;

/// <summary>
/// Shakes the camera it sits on by offsetting its local position, fading out over the duration,
/// then puts it back. It should sit below the moving camera rig, since only the local position is
/// touched.
/// </summary>
public class CameraShake : MonoBehaviour
{
    public static CameraShake Instance { get; private set; }

    private Vector3 _startPosition;
    private Vector3 _direction;
    private float _duration;
    private float _timer;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Shakes on all axes by up to one unit.
    /// </summary>
    public void StartShake(float duration)
    {
        StartShake(duration, Vector3.one);
    }

    /// <summary>
    /// Each axis moves by up to the direction's value on that axis, so the direction also sets the
    /// strength. A new shake during one keeps the original rest position.
    /// </summary>
    public void StartShake(float duration, Vector3 direction)
    {
        if (_timer <= 0)
        {
            _startPosition = transform.localPosition;
        }
        _duration = duration;
        _timer = duration;
        _direction = direction;
    }

    private void LateUpdate()
    {
        if (_timer <= 0)
            return;

        _timer -= Time.deltaTime;
        if (_timer <= 0)
        {
            transform.localPosition = _startPosition;
            return;
        }

        float fade = _timer / _duration;
        transform.localPosition = _startPosition + new Vector3(
            _direction.x * Random.Range(-1f, 1f),
            _direction.y * Random.Range(-1f, 1f),
            _direction.z * Random.Range(-1f, 1f)) * fade;
    }
}
