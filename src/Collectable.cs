/*
 * A pickup that falls under its Rigidbody, reacts when a trigger touches it, and can be reset for
 * reuse. Update freezes the body while the game is paused and thaws it when play resumes. After a
 * coin lands, Update runs a five-second countdown; otherwise it casts a ray downward to detect
 * landing, which it passes to HitGround. OnTriggerEnter applies the item's effect. The Used,
 * _collected and _dropped flags are shared by all of these paths. Start must run first, because it
 * fetches the Animator, Rigidbody and CopterLoader that the other methods use.
 */
using System;
using UnityEngine;


public class Collectable : MonoBehaviour
{
    public enum Type
    {
        Coin,
        ExtraLife,
        ExpandCopter,
        SmallCopter,
        NoWind,
        Doubler,
        Swipes
    }
    public MeshRenderer Visu = default(MeshRenderer);
    public bool spawnedActive;
    private Rigidbody collectableRB = default(Rigidbody);
    private Animator collectableAnimator = default(Animator);
    private RaycastHit _groundhit;
    /// <summary>
    /// Set on pickup, on an extra life landing, or when a landed coin's countdown ends. Once set,
    /// it stops the body being thawed and stops ground detection.
    /// </summary>
    private bool _collected;
    private bool _dropped;

    /// <summary>
    /// Set once the item is consumed, and cleared only by Reset. While it is true, OnTriggerEnter
    /// ignores every contact.
    /// </summary>
    public bool Used;
    /// <summary>
    /// Seconds left before a landed coin is consumed. It only counts down while _dropped is set.
    /// </summary>
    private float _droppedTimer;
    private CopterLoader _copterLoader;

    public Type collectableType;

    private void Start()
    {
        collectableAnimator = GetComponent<Animator>();
        collectableRB = transform.GetComponent<Rigidbody>();
        _copterLoader = FindObjectOfType<CopterLoader>();
    }

    private void Update()
    {
        if (UIController.Instance.Paused)
        {
            if (collectableRB != null)
            {
                // While paused, only an item still falling is frozen. Items that are used or
                // landed keep their current physics state.
                if (!Used && !_dropped)
                {
                    collectableRB.isKinematic = true;
                }
            }

            return;
        }

        if (collectableRB != null)
        {
            if (!_collected)
            {
                // On resume, the body becomes dynamic again only if nothing has collected, used or
                // landed it.
                if (!Used && !_dropped && collectableRB.isKinematic)
                {
                    collectableRB.isKinematic = false;
                }
            }
        }

        // A landed coin counts down from 5. In its last second it blinks: sin(time*20) < 0 hides
        // the mesh for about half of each 0.31 s cycle (2π/20). The return skips the raycast while
        // the countdown runs.
        if (_droppedTimer > 0 && _dropped)
        {
            _droppedTimer -= Time.deltaTime;
            if (_droppedTimer <= 0)
            {
                collectableAnimator.Play("CoinHitsPlatformCollect");
                _collected = true;
                Used = true;
            }
            else if (_droppedTimer < 1)
            {
                Visu.enabled = Mathf.Sin(Time.time*20) < 0;
            }

            return;
        }

        // Landing means the downward ray hits something closer than 0.5 units whose object is not
        // on layer 11 or 12.
        if (Physics.Raycast(transform.position, Vector3.down, out _groundhit))
        {
            if (!_collected && !_dropped && _groundhit.distance < 0.5f)
            {
                if (_groundhit.transform.gameObject.layer != 11 &&
                    _groundhit.transform.gameObject.layer != 12)
                {
                    HitGround();
                }
            }
        }
    }

    public void Reset()
    {
        // This does nothing for an item not yet used, so a fresh instance keeps its state. For an
        // extra life, "ItemReset" is played after "CoinReset" and replaces it.
        if (!Used)
        {
            return;
        }
        Used = false;
        Visu.enabled = true;
        _dropped = false;
        _collected = false;
        collectableAnimator.Play("CoinReset");
        if (collectableType == Type.ExtraLife)
        {
            collectableAnimator.Play("ItemReset");
        }
        collectableRB.isKinematic = false;
        _droppedTimer = 0;
    }

    private void HitGround()
    {
        if (_dropped) return;
        // An extra life is consumed at once on landing, with no countdown, and its body is left
        // dynamic.
        if (collectableType == Type.ExtraLife)
        {
            collectableAnimator.Play("ItemHitPlatform");
            _collected = true;
            Used = true;
            _dropped = true;
            return;
        }
        collectableAnimator.Play("CoinHitsPlatform");
        // A coin is frozen where it landed, and has 5 seconds left to be picked up.
        collectableRB.isKinematic = true;
        _droppedTimer = 5;
        _dropped = true;
    }


    private void OnTriggerEnter(Collider other)
    {
        if (Used)
        {
            return;
        }

        switch (collectableType)
        {
            case Type.ExtraLife:
                collectableAnimator.Play("CollectItem");
                // A life is granted only below 10 lives. Swipes grant 3 to 6 adjustments (the int
                // Range upper bound is exclusive) and only below 30. The sound plays either way.
                if (SaveGame.Instance.LifeCount < 10)
                {
                    UIController.Instance.CollectLife(1);
                }
                break;
            case Type.Swipes:
                collectableAnimator.Play("CollectItem");
                if (SaveGame.Instance.Adjustments < 30)
                {
                    UIController.Instance.CollectAdjustmentAnimate(UnityEngine.Random.Range(3, 7));
                }
                AudioController.Instance.Play(AudioTag.AudioTagEffect.Warning2);
                break;
            case Type.NoWind:
                collectableAnimator.Play("CollectItem");
                AudioController.Instance.Play(AudioTag.AudioTagEffect.WindWarnign);
                CopterController.NoWind = true;
                break;
            case Type.ExpandCopter:
                collectableAnimator.Play("CollectItem");
                _copterLoader.SetCopterSize(true);
                AudioController.Instance.Play(AudioTag.AudioTagEffect.WindWarnign);
                collectableRB.isKinematic = true;
                break;
            case Type.SmallCopter:
                collectableAnimator.Play("CollectItem");
                _copterLoader.SetCopterSize(false);
                AudioController.Instance.Play(AudioTag.AudioTagEffect.WindWarnign);
                collectableRB.isKinematic = true;
                break;
            case Type.Doubler:
                collectableAnimator.Play("CollectItem");
                CoinFlier.Instance.CoinDoubler = true;
                AudioController.Instance.Play(AudioTag.AudioTagEffect.WindWarnign);
                collectableRB.isKinematic = true;
                break;
            case Type.Coin:
                CoinFlier.Instance.ShootCoin(transform.position);
                SaveGame.Instance.MissionCollectables ++;
                // A coin picked up after landing plays the landed-collect animation instead of the
                // normal one.
                collectableAnimator.Play(_dropped ? "CoinHitsPlatformCollect" : "collect");
                break;
        }

        // Every type ends here marked as used, so it takes no further contacts until Reset.
        _collected = true;
        Used = true;
    }
}
