/*
 * Spawns one prefab, chosen at random by weight from a list, at intervals. It only runs in Battle
 * mode while the game is not paused. Start sums the weights. Update counts down the spawn timer
 * and each entry's cooldown. Spawn picks an entry by walking the running total of weights,
 * skipping entries still cooling down or ruled out by the current theme.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CollectableSpawner : MonoBehaviour
{
    [Serializable]
    public class Spawnable
    {
        public GameObject Prefab;
        [Range(0, 100)]
        public float Probability;
        public bool RandomPosition;
        [HideInInspector]
        public float InUseTimer;
    }
    public List<Spawnable> SpawnableObjects;

    /// <summary>
    /// The sum of all Probability values. It is computed once in Start, so later edits to the list
    /// are not reflected.
    /// </summary>
    private float _totalProbability;
    private int _objectsInUse;

    private float _spawnTimer;


    internal void Start()
    {
        foreach (Spawnable s in SpawnableObjects)
        {
            _totalProbability += s.Probability;
        }
        // The first spawn happens 0.1 s into unpaused battle time.
        _spawnTimer = 0.1f;
    }

    internal void Update()
    {
        if (UIController.Instance == null || UIController.Instance.Paused ||
            GameModeController.Instance.CurrentMode != GameModeController.GameMode.Battle)
        {
            return;
        }
	    if (_spawnTimer > 0)
	    {
	        _spawnTimer -= Time.deltaTime;
	        if (_spawnTimer <= 0)
	        {
	            Spawn();
                // The next delay is 10 to 50 s, halved when the current copter's bonus type is
                // Items. For example, a roll of 30 gives 15 s.
                _spawnTimer = (CopterContainer.Instance.Current().BonusType == CopterContainer.CopterBonusType.Items?0.5f:1f) * UnityEngine.Random.Range(10f, 50f);
	        }
	    }
        // Cooldowns tick only in unpaused battle frames, because of the early return above.
        for (int i = 0; i < SpawnableObjects.Count; i++)
	    {
	        Spawnable spawn = SpawnableObjects[i];
	        if (spawn.InUseTimer > 0)
	        {
	            spawn.InUseTimer -= Time.deltaTime;
	        }
	    }
	}

    public void Spawn()
    {
        // Weighted pick. For example, with weights 50, 30, 20 and a roll of 65, add reaches 50 and
        // then 80, so the second entry is chosen. Skipped entries still add their weight, so a
        // roll that falls in a skipped span goes to the next eligible entry. If no eligible entry
        // follows, nothing spawns this round.
        float setRandom = UnityEngine.Random.Range(0, _totalProbability);
        float add = 0;
        foreach (Spawnable s in SpawnableObjects)
        {
            add += s.Probability;
            
            if (s.InUseTimer > 0)
            {
                continue;
            }
            // Prefabs named with "Swipe" are skipped in battle when the theme has no swipes or
            // unlimited swipes. Prefabs named with "Wind" are skipped when the theme's WindMax is
            // 0.
            if ((GameModeController.Instance.CurrentMode == GameModeController.GameMode.Battle && ((ThemeController.Instance.GetCurrent().NoSwipes ||
                ThemeController.Instance.GetCurrent().UnlimitedSwipes) && 
                s.Prefab.name.Contains("Swipe"))) ||
                (ThemeController.Instance.GetCurrent().WindMax == 0 && s.Prefab.name.Contains("Wind")))
            {
                continue;
            }

            if (setRandom <= add)
            {
                GameObject spawned = Instantiate(s.Prefab, transform);

                Collectable col = spawned.GetComponent<Collectable>();
                if (col != null)
                {
                    col.Reset();
                }
                // A random spawn lands 4 to 19 units ahead of the scroller when its x is above 1,
                // and otherwise at x -8 to 7. A fixed spawn uses the scroller's x. Every spawn is
                // at y 32, z 0.
                spawned.transform.position = s.RandomPosition ? new Vector3(SideScroller.Instance.transform.position.x > 1 ? SideScroller.Instance.transform.position.x + UnityEngine.Random.Range(4, 20) : UnityEngine.Random.Range(-8, 8), 32f, 0f) : new Vector3(SideScroller.Instance.transform.position.x, 32f, 0f);

                // The same entry cannot be picked again for 60 seconds.
                s.InUseTimer = 60f;
                return;
            }
        }
    }
}
