/*
 * Builds a 3 by 6 grid of coins from a template and then destroys the template. In missions, when
 * an unfinished Collect mission starts, it activates as many coins as the mission's completion
 * value. One coin comes from each row first, then random extras. _currentType tracks whether
 * collect mode is running, so coins activate once rather than every frame, and leaving the mission
 * type or the mode resets them.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoinGrid : MonoBehaviour {

    public GameObject CoinOnCorner;
    
    private GridCoin[] _coins;

    private MissionController.MissionType _currentType;

    private bool collectModeOn;
    private bool _hidden;

	// Use this for initialization
	internal void Start ()
	{
        // Index = row × 6 + column. Example: row 1, column 2 is index 8, placed 5 units right and
        // 2.2 units down from the template.
        _coins = new GridCoin[3 * 6];

        int index = 0;
        for (int g = 0; g < 3; g++) {
            for (int c = 0; c < 6; c++) {
                GameObject coin = Instantiate(CoinOnCorner, transform);
                _coins[index] = coin.GetComponent<GridCoin>();

                Vector3 pos = CoinOnCorner.transform.localPosition;

                pos.x += c * 2.5f;
                pos.y -= g * 2.2f;
                _coins[index].transform.localPosition = pos;
                _coins[index].gameObject.SetActive(false);

                index++;
            }
        }

        Destroy(CoinOnCorner);
    }
	
    internal void Update()
    {
        if (GameModeController.Instance.CurrentMode != GameModeController.GameMode.Missions) {
            // collectModeOn makes the reset on leaving missions mode run only once.
            if (collectModeOn) {
                collectModeOn = false;
                EndCollectMode();
            }

            return;
        }

        if (!MissionController.Instance.IsCompleted 
            && MissionController.Instance.GetCurrent().Type == MissionController.MissionType.Collect
            && _currentType != MissionController.MissionType.Collect)
        {

            _currentType = MissionController.MissionType.Collect;

            int count = (int)MissionController.Instance.GetCurrent().CompletionValue;

            List<int> randoms = new List<int>();
            // One guaranteed coin per row, from index ranges 0–5, 6–11 and 12–17.
            randoms.Add(Random.Range(0, 6));
            randoms.Add(Random.Range(6, 12));
            randoms.Add(Random.Range(12, 18));


            // Keeps adding until count is reached; after 31 picks it stops, so a count above the 18
            // coins ends with all of them out.
            for (int i = 0; randoms.Count < count && i <= 30; i++) {
                int pick = Utils.GetRandomWithExclusion(0, _coins.Length - 1, randoms.ToArray());
                if (!randoms.Contains(pick)) {
                    randoms.Add(pick);
                }
            }

            for (int i = 0; i < randoms.Count; i++) {
                _coins[randoms[i]].Activate();
            }

            collectModeOn = true;
        }
        else if (_currentType == MissionController.MissionType.Collect
                 && MissionController.Instance.GetCurrent().Type != MissionController.MissionType.Collect)
        {
            EndCollectMode();
        }
    }

    public void ResetCollectMode()
    {
        EndCollectMode();
    }

    private void EndCollectMode()
    {
        // Landing serves as the "not collecting" marker, so a later Collect mission triggers
        // activation again.
        _currentType = MissionController.MissionType.Landing;

        foreach (GridCoin c in _coins) {
            c.Reset(true);
        }
    } 
}
