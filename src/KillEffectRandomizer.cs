using UnityEngine;

/// <summary>
/// On a spawned crash effect: shows one randomly picked hit or explosion variant, then removes the
/// effect once it has played.
/// </summary>
public class KillEffectRandomizer : MonoBehaviour
{
    public GameObject[] HitEffects;
    public GameObject[] ExplosionEffects;
    public float LifeTime = 3f;

    /// <summary>
    /// hitOnly picks a hit variant (the copter survives); otherwise an explosion variant.
    /// </summary>
    public void MakeKillEffect(bool hitOnly)
    {
        for (int i = 0; i < HitEffects.Length; i++)
            HitEffects[i].SetActive(false);
        for (int i = 0; i < ExplosionEffects.Length; i++)
            ExplosionEffects[i].SetActive(false);

        GameObject[] effects = hitOnly ? HitEffects : ExplosionEffects;
        if (effects.Length > 0)
        {
            effects[Random.Range(0, effects.Length)].SetActive(true);
        }

        Destroy(gameObject, LifeTime);
    }
}
