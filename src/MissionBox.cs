using UnityEngine;

/// <summary>
/// A box left in the level during a mission; the copter's reset collects every one, which removes
/// it.
/// </summary>
public class MissionBox : MonoBehaviour
{
    public void Collect()
    {
        Destroy(gameObject);
    }
}
