/*
 * Keeps a round-robin pool of 15 hidden coin objects. Each shot runs a coroutine that waits, shows
 * a coin and flies it from the start point to CoinFlyPoint along FlyCurve in 0.5 seconds. It then
 * hides the coin and credits one coin through the UI. More than 15 coins in flight reuse objects
 * already moving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinFlier : MonoBehaviour {

    public GameObject CoinFlyPoint;

    public GameObject FlyingCoinPrefab;

    public AnimationCurve FlyCurve;
    public AudioSource FlyAudio;

    private List<GameObject> _coinPool;
    private int _coinIndex;

    private const int Poolsize = 15;
    public static CoinFlier Instance{ get; private set; }
    public bool CoinDoubler { get; set; }

    // Use this for initialization
    internal void Start ()
    {
        // Instance is set only here, so other code must not call through it before Start.
        Instance = this;

        AudioController.AudioItem audioItem = AudioController.Instance.GetAudioByTag(AudioTag.AudioTagEffect.CoinFly);
        FlyAudio.volume = audioItem.volume;
        FlyAudio.clip = AudioController.Instance.GetClip(audioItem);

        _coinPool = new List<GameObject>(Poolsize);
        for (int i = 0; i < Poolsize; i++) {
            GameObject obj = Instantiate(FlyingCoinPrefab, transform);
            obj.SetActive(false);
            _coinPool.Add(obj);
        }
    }
	
	IEnumerator Move(Vector3 pos1, AnimationCurve ac, float time, float waitTime, int index)
	{ 
        float timer = 0f;

        while (timer <= waitTime)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        _coinPool[index].SetActive(true);
        // The delay sets the pitch. Coins in a burst are 0.25 seconds apart, so the fourth (delay
        // 0.75) plays at 1.09.
        FlyAudio.pitch = 1f + 0.03f * (waitTime*4);
        FlyAudio.Play();

        timer = 0f;
        while (timer <= time)
        {
            // The curve is sampled at elapsed / duration. The loop exits once the timer passes the
            // duration, so the last frame drawn is near, not exactly at, the target.
            _coinPool[index].transform.position = Vector3.Lerp(pos1, CoinFlyPoint.transform.position, ac.Evaluate(timer / time));
            timer += Time.deltaTime;
            yield return null;
        }
        _coinPool[index].SetActive(false);
        UIController.Instance.CollectCoinAnimate(1);
	}

    public void ShootCoin(Vector3 startPosition)
    {
        // With the doubler on, a single shot goes through ShootCoins, which turns 1 into 2.
        if (CoinDoubler) {
            ShootCoins(startPosition, 1);
            return;
        }
        StartCoroutine(Move(startPosition, FlyCurve, 0.5f, 0f, _coinIndex));
        UpdateIndex();
    }

    public void ShootCoins(Vector3 startPosition, int count)
    {
        if (CoinDoubler) {
            count *= 2;
        }

        for (int i = 0; i < count; i++) {
            StartCoroutine(Move(startPosition, FlyCurve, 0.5f, i * 0.25f, _coinIndex));
            UpdateIndex();
        }
    }

    private void UpdateIndex()
    {
        _coinIndex++;
        if (_coinIndex >= Poolsize) {
            _coinIndex = 0;
        }
    }
}
