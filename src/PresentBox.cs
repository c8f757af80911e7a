/*
 * Acts as a collectable present that picks a random size each time it is enabled. On its first
 * trigger contact it plays its open animation and a sound, deletes a stored key and shoots coins
 * scaled by its size.
 */
using UnityEngine;

public class PresentBox : MonoBehaviour
{
    private const string OpenAnimationName = "OpenPresent";
    private const string ClosedAnimationName = "PresentBoxDefault";

    private Animator _anim;

    private float _collectedTimer;
    private bool _collected;
    private int _size;
    private Vector3 _startSize;

    void Awake()
    {
        _startSize = transform.localScale;

        _anim = GetComponent<Animator>();
    }

    void OnEnable()
    {
        _collected = false;
        GetComponent<Animator>().Play(ClosedAnimationName, -1, 0f);
        _size = Random.Range(1, 3);
        // Size is 1 or 2, as the int upper bound is excluded. Size 1 keeps the start scale and
        // size 2 gives 1.25 times it.
        transform.localScale = _startSize * (_size == 1 ? 1 : (_size - 1) * 1.25f);
    }

    void Update()
    {
        if (_collectedTimer > 0)
        {
            _collectedTimer -= Time.deltaTime;
            if (_collectedTimer <= 0)
            {
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// _collected is cleared only in OnEnable, so each activation pays out once.
    /// </summary>
    public void Collect()
    {
        if (_collected)
            return;

        _collected = true;

        _anim.Play(OpenAnimationName, -1, 0f);

        AudioController.Instance.Play(AudioTag.AudioTagEffect.Present, -1f);
        GameDataController.Delete("LAvailable");

        // That gives 4 or 8 coins.
        CoinFlier.Instance.ShootCoins(transform.position, _size * 4);
    }

    void OnTriggerEnter(Collider coll)
    {
        Collect();
    }
}
