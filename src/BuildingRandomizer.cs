/*
 * Shows one building at a time, chosen by weighted random draw from three pools of prefab
 * instances that Start creates once, parks off screen and hides. DisableAndRandomNew plays the
 * disable clip and arms _disableTimer. When that timer runs out, Update calls MakeRandom, which
 * returns the old building to its pool and mounts a new one under BuildingRoot. It then places the
 * pivot, sets the best, average and star markers and the present box, and arms _enableTimer from
 * the enable clip. When that timer ends, Update shows the counter box with the total score and
 * asks the copter for an extra distance check.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildingRandomizer : MonoBehaviour {

	/// <summary>
	/// A prefab and its weight. The weight counts against the sum of its list, not as a percentage:
	/// with weights 20, 30 and 10 the draw runs over 0 to 60.
	/// </summary>
	[System.Serializable]
	public class BuildingRandomDetail
	{
		public GameObject BuildinPrefab;
		[Range(0, 100)]
		public float Probability;
	}

	private const string BuildingPrefix = "Building_";
	/// <summary>
	/// RandomizeBuilding draws from the first list when its pool value is below 3, from the second
	/// when it is below 5, and from the third otherwise.
	/// </summary>
	public List<BuildingRandomDetail> Buildings, Buildings2, Buildings3;
	public GameObject Helipad;
	
	public bool RandomAtStart;
	/// <summary>
	/// Bounds for the pivot's random local X and Y, used only when the chosen building's settings
	/// ask for a random position.
	/// </summary>
	public float RandomYMax, RandomYMin, RandomXMax, RandomXMin;
	/// <summary>
	/// Highest texture offset step, inclusive. Each step shifts the main texture by 0.03 in X.
	/// </summary>
	public int MaxMaterialOffsetCount;

	public Transform BuildingPivot;
	public Transform BuildingRoot;
	public Animator BuildingAnimator;
	public AnimationClip BuildingDisable, BuildingEnable;
	public AnimationClip BuildingNumbersEnable, BuildingNumbersDisable;

	public GameObject BuildingCounterBox;

    public PresentBox PresentBox;


	private NumberCreator _buildingCounter;
	private Quaternion _buildingCounterRotation;
	private Vector3 _buildingCounterPosition;

	/// <summary>
	/// The disable timer is served first. The enable timer counts down only while the disable timer
	/// is zero, so the two never finish in the same frame.
	/// </summary>
	private float _disableTimer = 0f, _enableTimer = 0f;

	/// <summary>
	/// Instances reused for the whole session. Hidden ones sit at _offScreenPosition as children of
	/// this transform.
	/// </summary>
	private GameObject[] _buildings1, _buildings2, _buildings3;

	private readonly Vector3 _offScreenPosition = new Vector3(0, 5000, 0);
	private bool _firstRunDone;

	/// <summary>
	/// Sums of each list's weights, built in Start. They are the upper bound of the weighted draw
	/// for that list.
	/// </summary>
	private float _maxProbability1, _maxProbability2, _maxProbability3;
	public AnimationCurve BuildingMoveCurve;

	/// <summary>
	/// The building now on show, parented to BuildingRoot. The next MakeRandom hands it back to its
	/// pool.
	/// </summary>
	private GameObject _lastRandomizedBuiding = null;

    private Vector3 _startPosition;

    /// <summary>
    /// Set by ResetPosition on a kill reset. It lets the next MakeRandom skip the 15-unit proximity
    /// nudge once, and MakeRandom clears it.
    /// </summary>
    private bool _resetted;
    private bool _isInitialized;

    private GameObject _starObject;
    private GameObject _bestObject;
    private GameObject _averageObject;

    private CopterController _copter;

    /// <summary>
    /// The best and average markers get these values while detached from any parent, so they are
    /// world scale and rotation. Reparenting afterwards keeps them.
    /// </summary>
    private readonly Vector3 _scoreObjectScale = new Vector3(0.04223318f, 0.04223318f, 0.04223318f);
    private readonly Vector3 _scoreObjectEulers = new Vector3(78.715f, -88.32401f, 3.088f);

    void Awake()
    {
        // Saved so ResetPosition can return here. _isInitialized makes ResetPosition a no-op
        // before this runs.
        _startPosition = transform.localPosition;

        _copter = FindObjectOfType<CopterController>();

        _isInitialized = true;

        PresentBox.GetComponent<BoxCollider>().size = 1.33f*Vector3.one;
    }

	private void Start () {
		BuildingPivot.transform.localRotation = Quaternion.identity;
		_buildingCounter = BuildingCounterBox.GetComponentInChildren<NumberCreator>();
		// The counter box's rotation and local position are captured once and restored each time
		// it is shown.
		_buildingCounterRotation = BuildingCounterBox.transform.rotation;
		_buildingCounterPosition = BuildingCounterBox.transform.localPosition;

        // The star, best and average markers are loaded from Resources, placed beside the present
        // box and hidden until MakeRandom finds a matching score.
        _starObject = Instantiate(Resources.Load("StarLimit"), PresentBox.transform.parent) as GameObject;
        _starObject.SetActive(false);

        _bestObject = Instantiate(Resources.Load("BestLimit"), PresentBox.transform.parent) as GameObject;
        _bestObject.SetActive(false);

        _averageObject = Instantiate(Resources.Load("AverageLimit"), PresentBox.transform.parent) as GameObject;
        _averageObject.SetActive(false);

        // Each of the three loops instantiates every prefab under this transform, parks it hidden
        // off screen and adds its weight to that list's total.
        _buildings1 = new GameObject[Buildings.Count];
        for (int i = 0; i < Buildings.Count; i++)
        {
            BuildingRandomDetail detail = Buildings[i];
            _maxProbability1 += detail.Probability;
            _buildings1[i] = Instantiate(detail.BuildinPrefab, Vector3.zero, Quaternion.identity, transform);
            _buildings1[i].transform.localPosition = _offScreenPosition;
            _buildings1[i].transform.localScale = Vector3.one;
            _buildings1[i].SetActive(false);
        }

        _buildings2 = new GameObject[Buildings2.Count];
        for (int i = 0; i < Buildings2.Count; i++)
        {
            BuildingRandomDetail detail = Buildings2[i];
            _maxProbability2 += detail.Probability;
            _buildings2[i] = Instantiate(detail.BuildinPrefab, Vector3.zero, Quaternion.identity, transform);
            _buildings2[i].transform.localPosition = _offScreenPosition;
            _buildings2[i].transform.localScale = Vector3.one;
            _buildings2[i].SetActive(false);
        }

        _buildings3 = new GameObject[Buildings3.Count];
        for (int i = 0; i < Buildings3.Count; i++)
        {
            BuildingRandomDetail detail = Buildings3[i];
            _maxProbability3 += detail.Probability;
            _buildings3[i] = Instantiate(detail.BuildinPrefab, Vector3.zero, Quaternion.identity, transform);
            _buildings3[i].transform.localPosition = _offScreenPosition;
            _buildings3[i].transform.localScale = Vector3.one;
            _buildings3[i].SetActive(false);
        }

        // LoadBuilding indexes _buildings1, so it must come after the pools exist.
        LoadBuilding();
    }

    private void OnDisable()
    {
        if (BuildingCounterBox != null)
        {
            BuildingCounterBox.SetActive(false);
        }
    }

    private void Update()
	{
		// On the very first frame the counter box is hidden, whatever state the scene started in.
		if (!_firstRunDone) {
			_firstRunDone = true;
			BuildingCounterBox.SetActive (false);
		}

		if (_disableTimer > 0f) {
			_disableTimer -= Time.deltaTime;
			if (_disableTimer <= 0f)
			{
				_disableTimer = 0f;
				BuildingCounterBox.SetActive(false);
				// The old building has finished its disable clip, so the swap happens now.
				MakeRandom();
			}
		}
		else if (_enableTimer > 0f) {
			_enableTimer -= Time.deltaTime;
			if (_enableTimer <= 0f)
			{
				// Restores the saved transform, then replays the number clip from its first frame.
				// The box stays hidden in tutorial mode.
				BuildingCounterBox.transform.localPosition = _buildingCounterPosition;
				BuildingCounterBox.transform.rotation = _buildingCounterRotation;
				_buildingCounter.SetNumber(SaveGame.Instance.TotalScore);
				BuildingCounterBox.SetActive (GameModeController.Instance.CurrentMode != GameModeController.GameMode.Tutorial);

				BuildingCounterBox.GetComponent<Animator>().Play(BuildingNumbersEnable.name, -1, 0f);

                _copter.MakeExtraDistanceCheck();
            }
		}
	}

	public void MakeRandom()
	{
        // In side-scrolling battle, this object shifts 20 units in local X if the copter hull is
        // within 15 units of it horizontally. Example: hull at x 5 and this at x 12 gives a delta
        // of 7, so it moves. A kill reset (_resetted) skips the shift once.
        if (GameModeController.Instance.CurrentMode == GameModeController.GameMode.Battle && ThemeController.Instance.GetCurrent().SideScrolling)
        {
            float delta = Mathf.Abs(_copter.copterHull_object.transform.position.x - transform.position.x);
            if (delta < 0 || (!_resetted && delta < 15))
            {
                transform.localPosition = new Vector3(transform.localPosition.x + 20, transform.localPosition.y, transform.localPosition.z);
            }

            _resetted = false;
        }

		// Hands the previous building back to its pool: hidden, off screen and parented to this
		// transform again.
		if (_lastRandomizedBuiding != null)
		{
			_lastRandomizedBuiding.SetActive(false);
			_lastRandomizedBuiding.transform.localPosition = _offScreenPosition;
			_lastRandomizedBuiding.transform.parent = transform;
		}

		int enabled = 0;
		_lastRandomizedBuiding = this.RandomizeBuilding(out enabled);
        _lastRandomizedBuiding.transform.parent = BuildingRoot;
		_lastRandomizedBuiding.transform.localScale = Vector3.one;
		_lastRandomizedBuiding.transform.localPosition = Vector3.zero;
		_lastRandomizedBuiding.transform.localRotation = Quaternion.Euler(Vector3.zero);
		_lastRandomizedBuiding.SetActive(true);
		
		// Example: with MaxMaterialOffsetCount 4 the step is 0 to 4, so the texture X offset is 0
		// to 0.12. Buildings without randomizeColor get a zero offset, so a reused instance loses
		// any earlier shift.
		int randomOffset = Random.Range(0, MaxMaterialOffsetCount + 1);

		var buildingSettings = _lastRandomizedBuiding.GetComponent<BuildingSettings>();
		// The helipad is cleared with both flags false before the new building's settings are
		// applied.
		Helipad.GetComponent<Helipad>().SetHelipad(false, false);

		if (buildingSettings.BuildingRenderer != null)
		{
			if (buildingSettings.randomizeColor)
			{
				buildingSettings.BuildingRenderer.material.SetTextureOffset("_MainTex",
                    new Vector2((randomOffset) * .03f, 0));
			}
			else
			{
				buildingSettings.BuildingRenderer.material.SetTextureOffset("_MainTex",
					Vector2.zero);
			}
		}

		// The pivot gets a random X and Y within the bounds and keeps its Z, or it uses the
		// building's fixed SpawnPosition.
		if (buildingSettings.randomizePosition) {
			BuildingPivot.localPosition = new Vector3(
                Random.Range(RandomXMin, RandomXMax),
                Random.Range(RandomYMin, RandomYMax),
                BuildingPivot.localPosition.z);
        } else {
			BuildingPivot.localPosition = buildingSettings.SpawnPosition;
		}
		if (buildingSettings.randomizeRotation) {
			// The integer Random.Range excludes its maximum, so the Y angle is a whole number from
			// -171 to -42.
			BuildingPivot.localRotation = Quaternion.Euler(new Vector3(0, 
                Random.Range(-171,-41)
                , 0));
		} else {
			BuildingPivot.localRotation = Quaternion.identity;
		}

        Helipad.transform.localScale = buildingSettings.helipadsize;

        // The markers show which building number, CurrentScore + 1, meets a target. Example: high
        // score 8 and current score 7 show the best marker. The average marker appears only when
        // the best marker is hidden and the average is above 3.
        if (GameModeController.Instance.CurrentMode == GameModeController.GameMode.Battle)
        {
            int bestScore = ThemeController.Instance.GetCurrentHighScore();
            if (bestScore == SaveGame.Instance.CurrentScore + 1)
            {
                _bestObject.transform.parent = null;
                _bestObject.transform.localScale = _scoreObjectScale;
                _bestObject.transform.localEulerAngles = _scoreObjectEulers;
                _bestObject.transform.parent = PresentBox.transform.parent;
                _bestObject.SetActive(true);
            }
            else if (_bestObject.activeSelf)
            {
                _bestObject.SetActive(false);
            }

            int average = ThemeController.Instance.GetCurrent().GetAverage();
            if (!_bestObject.activeSelf && average == SaveGame.Instance.CurrentScore + 1 && average > 3)
            {
                _averageObject.transform.parent = null;
                _averageObject.transform.localScale = _scoreObjectScale;
                _averageObject.transform.localEulerAngles = _scoreObjectEulers;
                _averageObject.transform.parent = PresentBox.transform.parent;
                _averageObject.SetActive(true);
            }
            else if (_averageObject.activeSelf)
            {
                _averageObject.SetActive(false);
            }

            int[] starLimits = ThemeController.Instance.GetCurrent().ComboStarLimits;
            for (int i = 0; i < starLimits.Length; i++)
            {
                if (starLimits[i] == SaveGame.Instance.CurrentScore + 1)
                {
                    _starObject.SetActive(true);
                    // A star limit the high score already passed plays the collected state on the
                    // star marker.
                    if (bestScore > starLimits[i])
                    {
                        _starObject.GetComponent<StarObject>().PlayCollected();
                    }
                }
            }
        }


        // A present box is offered only when no star marker shows, outside tutorial, with the box
        // hidden and none in the scene, and when the generator has one available. It also needs
        // missions mode, or battle mode after the first point. Otherwise any present box showing
        // is hidden.
        if (!_starObject.activeSelf && GameModeController.Instance.CurrentMode != GameModeController.GameMode.Tutorial
			&& !PresentBox.gameObject.activeSelf 
			&& PresentGenerator.Instance.IsPresentAvailable()
			&& FindObjectsOfType<PresentBox>().Length == 0) // we need this extra check because sometimes we might mistakenly generate multiple at the same time
		{
			if (GameModeController.Instance.CurrentMode == GameModeController.GameMode.Missions
                || (GameModeController.Instance.CurrentMode == GameModeController.GameMode.Battle && SaveGame.Instance.CurrentScore > 0))
            {
                PresentBox.gameObject.SetActive(true);
			}
		}
		else
		{
			if (PresentBox.gameObject.activeSelf)
				PresentBox.gameObject.SetActive(false);
		}
		BuildingAnimator.Play (BuildingEnable.name, -1, 0f);
		// The enable timer ends 0.3 seconds before the clip does. IsMoving reports true until
		// then.
		_enableTimer = BuildingEnable.length - 0.3f;
    }

    /// <summary>
    /// Chooses one of the three lists and draws from it by weight. randomEnabled returns the index
    /// within that list.
    /// </summary>
    private GameObject RandomizeBuilding(out int randomEnabled)
	{
		int pool = 0;
        if (GameModeController.Instance.CurrentMode == GameModeController.GameMode.Missions)
        {
            // In missions the pool index times 3 picks the list: 0 gives the first list, 1 (pool
            // 3) the second, and 2 or more the third.
            pool = MissionController.Instance.GetMissionBuildingPool() * 3;
        }
        else
        {
            pool = 0;
            if (SaveGame.Instance.CurrentScore > 9)
            {
                // Above 9 points the pool value is an integer from 1 to floor(score × 0.75) − 1.
                // Example: score 10 gives 1 to 6, so all three lists are possible. From 6 to 9
                // points it is 0 to 5, and below that always 0.
                pool = Random.Range(1, Mathf.FloorToInt(SaveGame.Instance.CurrentScore * 0.75f));
            }
            else if (SaveGame.Instance.CurrentScore > 5)
            {
                pool = Random.Range(0, 6);
            }
        }

		randomEnabled = 0;
		// Starts as the first building of the first list with index 0. The chosen list's loop
		// overwrites both when the draw lands.
		GameObject randB = _buildings1[randomEnabled];
		if (pool < 3) {
			// Cumulative weight walk. With weights 20, 30, 10 and a draw of 35, the running sums
			// 20 and then 50 stop at index 1. A draw equal to the total lands on the last item.
			float randomFlag = Random.Range (0, _maxProbability1);
			float startWeight = 0;
			for (int i = 0; i < Buildings.Count; i++) {
				startWeight += Buildings [i].Probability;
				if (randomFlag <= startWeight) {
					randomEnabled = i;
					randB = _buildings1 [randomEnabled];
					break;
				}
			}
		} else if (pool < 5) {
			float randomFlag = Random.Range (0, _maxProbability2);
			float startWeight = 0;
			for (int i = 0; i < Buildings2.Count; i++) {
				startWeight += Buildings2 [i].Probability;
				if (randomFlag <= startWeight) {
					randomEnabled = i;
					randB = _buildings2 [randomEnabled];
					break;
				}
			}
		} else {
			float randomFlag = Random.Range (0, _maxProbability3);
			float startWeight = 0;
			for (int i = 0; i < Buildings3.Count; i++) {
				startWeight += Buildings3 [i].Probability;
				if (randomFlag <= startWeight) {
					randomEnabled = i;
					randB = _buildings3 [randomEnabled];
					break;
				}
			}
		}

		return randB;
    }

    /// <summary>
    /// Shows the first building: a uniform, unweighted pick from the first list. The pivot goes to
    /// local X and Y zero with no rotation, whatever the building's randomize flags say.
    /// </summary>
    private void LoadBuilding()
    {
		int enabled = Random.Range(0, _buildings1.Length);
		_buildings1[enabled].SetActive (true);
		_lastRandomizedBuiding = _buildings1[enabled];
        _lastRandomizedBuiding.transform.parent = BuildingRoot;
		_lastRandomizedBuiding.transform.localScale = Vector3.one;
		_lastRandomizedBuiding.transform.localPosition = Vector3.zero;

		var buildingSettings = _lastRandomizedBuiding.GetComponent<BuildingSettings>();

		if (buildingSettings.BuildingRenderer != null && buildingSettings.randomizeColor)
		{
			buildingSettings.BuildingRenderer.material.SetTextureOffset("_MainTex",
				new Vector2((Random.Range(0, MaxMaterialOffsetCount + 1)) * .03f, 0));
		}
        

        BuildingPivot.localPosition = new Vector3(0, 0, BuildingPivot.localPosition.z);
        BuildingPivot.localRotation = Quaternion.Euler(Vector3.zero);
        Helipad.transform.localScale = buildingSettings.helipadsize;
    }

	public void Stop()
	{
	}

	public void DisableBuildingNumber() {
		// The counter's hide clip plays only when the counter is visible.
		if (BuildingCounterBox.activeSelf) {
			BuildingCounterBox.GetComponent<Animator> ().Play (BuildingNumbersDisable.name, -1, 0f);
		}
	}

	/// <summary>
	/// Starts the cycle: disable clip, then MakeRandom via Update, then the enable clip. The star
	/// marker is hidden at once. In side-scrolling battle the side scroller is moved for this
	/// building.
	/// </summary>
	public void DisableAndRandomNew()
	{
		BuildingAnimator.Play (BuildingDisable.name, -1, 0f);
		_disableTimer = BuildingDisable.length;

		_starObject.SetActive(false);

        if (GameModeController.Instance.CurrentMode == GameModeController.GameMode.Battle && ThemeController.Instance.GetCurrent().SideScrolling)
        {
            SideScroller.Instance.Move(this);
        }
	}

    public void ResetPosition(bool killReset = false)
    {
        if (!_isInitialized)
        {
            return;
        }

        transform.localPosition = _startPosition;
        // Only a kill reset with a start X above zero arms the one-time skip of the nudge in
        // MakeRandom.
        _resetted = killReset && _startPosition.x > 0;
    }

    public bool IsMoving()
    {
        return _enableTimer > 0;
    }

}
