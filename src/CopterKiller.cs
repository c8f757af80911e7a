/*
 * Tracks damage the copter takes from buildings and runs its death sequence. Collisions with
 * objects tagged Building drain a hit budget. When the budget runs out, Explode freezes the body,
 * hides the copter, plays effects and starts a short timer. Update ends that timer by resetting
 * the game through the shared CopterController, and ClearKiller undoes the death state.
 */
using Random = UnityEngine.Random;
using UnityEngine;
using TapticPlugin;

public class CopterKiller : MonoBehaviour
{
    public GameObject KillEffect;

    private CopterLoader _copterLoader;
    private Rigidbody _rigid;
    private bool _killed;
    private CopterAudio _copterAudio;
    private CopterController _copter;

    private float _killTimer;
    /// <summary>
    /// Remaining hit budget, refilled to 20 by ResetHits and lowered by the relative speed of each
    /// building collision.
    /// </summary>
    private float _killHitAmount;

    internal void Start()
    {
        _copter = FindObjectOfType<CopterController>();
        _copterAudio = FindObjectOfType<CopterAudio>();
        _copterLoader = GetComponent<CopterLoader>();
        _rigid = GetComponent<Rigidbody>();
        ResetHits();
    }

    private void Update()
    {
        if (_killTimer > 0f)
        {
            _killTimer -= Time.deltaTime;
            // When the 0.35-second countdown ends, physics is re-enabled and the game is reset
            // unless the controller reports it already was.
            if (_killTimer <= 0)
            {
                _rigid.isKinematic = false;
                if (!_copter.IsResetted)
                {
                    _copter.ClearBuildings();
                    _copter.ResetGame();
                }
            }
        }
    }

    public void ClearKiller()
    {
        _killed = false;
        _rigid.isKinematic = false;
        _copterLoader.EnableCopter(true);
        _copterAudio.Kill(false);
        ResetHits();
    }

    private void OnCollisionEnter(Collision other)
    {
        if (_killed || !other.collider.CompareTag("Building")) return;
        RaycastHit hit;
        // A building hit counts only when no surface on the controller's mask lies within 1.25
        // units below the copter.
        if (!Physics.Raycast(transform.position, Vector3.down, out hit, 1.25f, _copter.mask.value))
        {
            _killHitAmount -= other.relativeVelocity.magnitude;

            // Example: from 20, a hit at speed 8 leaves 12 and only spawns a spark effect; a later
            // hit at 12.5 leaves -0.5 and explodes.
            if (_killHitAmount <= 0)
            {
                Explode();
            }
            else if (other.relativeVelocity.magnitude > 5f)
            {
                var hit_effect = Instantiate(KillEffect);
                hit_effect.transform.position = _rigid.position;
                hit_effect.SetActive(true);
                hit_effect.GetComponent<KillEffectRandomizer>().MakeKillEffect(true);
            }
        }
    }

    public void Explode()
    {
        // This guard stops a second call from replaying the effects or restarting the timer while
        // the copter is already dead.
        if (_killed) return;
        if (SettingsController.Instance.Haptics)
            TapticManager.Impact(ImpactFeedback.Heavy);
        _killTimer = 0.35f;
        _killed = true;

        var effect = Instantiate(KillEffect);
        effect.transform.position = _rigid.position;
        effect.SetActive(true);
        _copterAudio.Kill(true);
        _rigid.isKinematic = true;
        _copterLoader.EnableCopter(false);
        effect.GetComponent<KillEffectRandomizer>().MakeKillEffect(false);

        CameraShake.Instance.StartShake(0.5f);
    }

    public void ResetHits()
    {
        _killHitAmount = 20;
    }
}
