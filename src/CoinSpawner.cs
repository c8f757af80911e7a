/*
 * Runs a fixed array of coins in batches. After intervalValue passes intervalInSec, one coin
 * appears every timeBetween seconds, reset and dropped from height 31 near the side scroller. When
 * a batch runs out, a new size is drawn and intervalValue goes negative to lengthen the next wait.
 * Tutorial mode and Collect missions hide every coin.
 */
using UnityEngine;

public class CoinSpawner : MonoBehaviour
{

    public GameObject[] coins;

    public float intervalInSec = 5f, timeBetween = 2f;

    public int maxNumberAtOnce;
    private float intervalValue, timeBetweenValue;

    private int spawnAmount, spawnNumber;

    private bool _resetted;

    // Use this for initialization
    private void Start()
    {
        for (int i = 0; i < coins.Length; i++)
        {
            coins[i].transform.gameObject.SetActive(false);
        }
        // The integer Random.Range excludes its maximum, so the first batch size is 1 to
        // maxNumberAtOnce − 1.
        spawnAmount = Random.Range(1, maxNumberAtOnce);
    }

    // Update is called once per frame
    private void Update()
    {
        if (UIController.Instance == null || UIController.Instance.Paused) {
            return;
        }

        // _resetted keeps the hide from repeating every frame. SpawnCoins clears it, so coins that
        // appear again are hidden again.
        if (!_resetted && GameModeController.Instance.CurrentMode == GameModeController.GameMode.Tutorial) {
            ResetNow();

            return;
        } 
        
        if (!_resetted && GameModeController.Instance.CurrentMode == GameModeController.GameMode.Missions 
            && MissionController.Instance.GetCurrent().Type == MissionController.MissionType.Collect)
        {
            ResetNow();

            return;
        }

        // First the interval fills. After that a coin spawns every time timeBetweenValue passes
        // timeBetween.
        if (intervalValue > intervalInSec)
        {
            timeBetweenValue += Time.deltaTime;

            if (timeBetweenValue > timeBetween)
            {
                SpawnCoins();
                timeBetweenValue = 0;
            }
        }
        else
        {
            intervalValue += Time.deltaTime;
        }
    }

    private void ResetNow()
    {
        _resetted = true;
    

        for (int i = 0; i < coins.Length; i++)
        {
            coins[i].transform.gameObject.SetActive(false);
        }

        spawnNumber = 0;
    }

    private void SpawnCoins()
    {
        _resetted = false;

        // A batch spawns while spawnAmount is zero or more, so a value of 3 yields 4 coins. The
        // next call refills instead of spawning.
        if (spawnAmount >= 0)
        {
            coins[spawnNumber].transform.gameObject.SetActive(true);
			coins[spawnNumber].GetComponent<Rigidbody>().isKinematic  = false;
            coins[spawnNumber].GetComponent<Collectable>().Reset();
            if (coins[spawnNumber].GetComponent<Animator>() != null)
            {
                coins[spawnNumber].GetComponent<Animator>().Play("CoinReset", -1, 0);
            }
            // If the scroller is past x 1, the coin spawns 2 to 19 units ahead of it. Otherwise it
            // spawns at an integer x from −8 to 7.
            coins[spawnNumber].transform.position = new Vector3((SideScroller.Instance.transform.position.x > 1 ? SideScroller.Instance.transform.position.x + Random.Range(2, 20) : Random.Range(-8, 8)), 31, 0);
            timeBetweenValue = 0;

            spawnAmount--;

            // Slots are reused in order and wrap to the first coin after the last.
            if (spawnNumber < coins.Length - 1)
            {
                spawnNumber = spawnNumber + 1;
            }
            else
            {
                spawnNumber = 0;
            }
        }
        else
        {
            bool halfDelay = CopterContainer.Instance.Current().BonusType == CopterContainer.CopterBonusType.Coins;
            // The Coins bonus raises the smallest batch size to half of maxNumberAtOnce.
            spawnAmount = Random.Range(halfDelay ? maxNumberAtOnce/2 : 0, maxNumberAtOnce);
            // The negative value adds to the wait. Example: a draw of −40 with intervalInSec 5
            // means about 45 seconds before spawning resumes, or about 25 seconds with the Coins
            // bonus halving it to −20.
            intervalValue = (halfDelay ? 0.5f : 1f) * Random.Range(-25, -55);
        }
    }
}
