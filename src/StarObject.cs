using UnityEngine;

/// <summary>
/// The star shown on the building that reaches one of a level's star limits. Its Animator plays
/// "Collect" when it is landed on, or "Collected" when the limit was already passed before.
/// </summary>
public class StarObject : MonoBehaviour
{
    public void CollectStar()
    {
        GetComponent<Animator>().Play("Collect", -1, 0f);
    }

    public void PlayCollected()
    {
        GetComponent<Animator>().Play("Collected", -1, 0f);
    }
}
