using UnityEngine;

/// <summary>
/// Background of a side-scrolling level. Reset puts it back where it started, once the side
/// scroller has returned to its start.
/// </summary>
public class SideScrollerBackground : MonoBehaviour
{
    private Vector3 _startPosition;

    private void Awake()
    {
        _startPosition = transform.localPosition;
    }

    public void Reset()
    {
        transform.localPosition = _startPosition;
    }
}
