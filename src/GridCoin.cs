/*
 * A collectable coin that is picked up once by any trigger entry. Pickup plays its collect
 * animation, launches a flying coin and counts a mission collectable. Reset and Activate return it
 * to the idle animation; Reset hides it and Activate shows it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GridCoin : MonoBehaviour
{
    public Transform Coin;

    private bool _used = false;
    private Animator _collectableAnimator;

    internal void Awake()
    {
        _collectableAnimator = GetComponent<Animator>();
        _collectableAnimator.Play("CoinHitsPlatformIdle", -1, 0f);
    }

    private void OnTriggerEnter(Collider other)
    {
        // The _used flag stops repeat triggers from counting the same coin until Reset or Activate
        // clears it.
        if (_used) return;

        _collectableAnimator.Play("CoinHitsPlatformCollect");
        CoinFlier.Instance.ShootCoin(transform.position);
        _used = true;

        SaveGame.Instance.MissionCollectables++;
    }

    private IEnumerator DisableAfter()
    {
        float timer = 0f;
        while (timer <= 0.5f)
        {
            timer += Time.deltaTime;
            yield return null;
        }
        gameObject.SetActive(false);
    }

    public void Reset(bool disableNow = false)
    {
        _used = false;
        if (gameObject.activeSelf)
        {
            _collectableAnimator.Play("CoinHitsPlatformIdle", -1, 0f);
            if (disableNow)
            {
                gameObject.SetActive(false);
            }
            else
            {
                // Hides the coin half a second later instead of at once.
                StartCoroutine(DisableAfter());
            }
        }

    }
    public void Activate()
    {
        _used = false;
        Coin.localScale = Vector3.one * 1.83f;
        GetComponent<SphereCollider>().enabled = true;
        gameObject.SetActive(true);
        _collectableAnimator.Play("CoinHitsPlatformIdle", -1, 0f);
    }
}
