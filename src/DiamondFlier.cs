/*
 * Animates diamond pickups flying from a world position to a fixed target point, using a pool of
 * ten hidden objects handed out round-robin. Each flight is a coroutine that waits for its start
 * delay, shows its pooled object, eases it along FlyCurve, hides it and reports one diamond to the
 * UI. Start must run before any shoot call, because it sets the static Instance, loads the fly
 * sound and fills the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DiamondFlier : MonoBehaviour
{
    private const int POOLSIZE = 10;

    public GameObject DiamondFlyPoint;
    public GameObject FlyingDiamondPrefab;
    public AnimationCurve FlyCurve;

    List<GameObject> _coinPool;
    int _diamondIndex = 0;
    public AudioSource FlyAudio;
    public static DiamondFlier Instance { get; private set; }

    private void Start()
    {
        Instance = this;
        AudioController.AudioItem flyItem = AudioController.Instance.GetAudioByTag(AudioTag.AudioTagEffect.DiamondFly);
        FlyAudio.volume = flyItem.volume;
        FlyAudio.clip = AudioController.Instance.GetClip(flyItem);

        _coinPool = new List<GameObject>(POOLSIZE);
        for (int i = 0; i < POOLSIZE; i++)
        {
            GameObject coin = Instantiate(FlyingDiamondPrefab, transform);
            coin.SetActive(false);
            _coinPool.Add(coin);
        }
    }

    IEnumerator Move(Vector3 pos1, AnimationCurve ac, float time, float waitTime, int index)
    {
        float timer = 0;
        while (timer <= waitTime)
        {
            timer += Time.deltaTime;
            yield return null;
        }
        _coinPool[index].SetActive(true);

        // Later diamonds in a burst sound higher: the one delayed by 0.5 seconds plays at pitch
        // 1.1.
        FlyAudio.pitch = 1f + 0.05f * (waitTime * 4);
        FlyAudio.Play();

        timer = 0f;
        while (timer <= time)
        {
            _coinPool[index].transform.position = Vector3.Lerp(pos1, DiamondFlyPoint.transform.position, ac.Evaluate(timer / time));
            timer += Time.deltaTime;
            yield return null;
        }
        _coinPool[index].SetActive(false);
        UIController.Instance.CollectDiamondAnimate(1);
    }

    public void ShootDiamond(Vector3 startPosition)
    {
        StartCoroutine(Move(startPosition, FlyCurve, 0.5f, 0, _diamondIndex));
        UpdateIndex();
    }

    public void ShootDiamonds(Vector3 startPosition, int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Staggers the burst by 0.25 seconds per diamond, with each diamond taking the next
            // pool slot.
            StartCoroutine(Move(startPosition, FlyCurve, 0.5f, i * 0.25f, _diamondIndex));
            UpdateIndex();
        }
    }

    /// <summary>
    /// Wraps the pool index from 9 back to 0.
    /// </summary>
    void UpdateIndex()
    {
        _diamondIndex++;
        if (_diamondIndex >= POOLSIZE)
            _diamondIndex = 0;
    }
}
