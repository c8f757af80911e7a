/*
 * Flies a physics copter in a side-scroller: a launch impulse from the pointer's charge when the
 * hull is at rest, up to three mid-air side hops from mouse swipes, a growing down force, wind,
 * tilt drag, wraparound at the screen edges, helipad detection by downward raycasts, and death and
 * reset handling. Update reads input and handles pause, while FixedUpdate applies the forces. The
 * two hand work across through flags: a swipe sets _makeDoubleJump for FixedUpdate, and Teleport
 * sets makeTeleportNow for Update. ResetGame and ClearCopter put the hull back at playerPos2, the
 * point SwapHelipad and WaitAndChange record above the last helipad.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TapticPlugin;

public class CopterController : MonoBehaviour
{

    public float WindForceX;
    /// <summary>
    /// Shared wind acceleration. UpdateWind eases it toward WindForceX every physics step, and
    /// FixedUpdate applies it only while the rounded speed is above 2.
    /// </summary>
    public static float WindX = 0;
    public float windChangeTime = 60f;
    /// <summary>
    /// Last integer wind shown on the warning sign; the sign is only updated when the new value
    /// differs from it.
    /// </summary>
    int oldWind;
    public WindWarnign windwarnignSign;
    public Animator NoHopWarning;

    float windKeepTime;
    int weightOldValue;
    /// <summary>
    /// Set by SetCharacterValues: _windresistance scales randomly chosen wind, and _characterPower
    /// scales both the launch impulse and the hop force.
    /// </summary>
    float _windresistance = 1f;
    float _characterPower = 1f;

    public GameObject forcePos;
    public GameObject copterBlades;
    public GameObject backBlades;
    public Rigidbody copterHull;
    public Vector3 bladeSpeed;
    public GameObject copterHull_object;
    public float maxTorque = 5f;

    Vector3 playerPos1, playerPos2;
    float mousePosNow;
    float angleFromDistance;
    public float copterRot;
    public bool Shoot;
    public StringController pointer;
    public float DragSpeed = 1f;
    public Vector3 engineForce;
    public float EnginePowerMultiplier = 5f;
    public float EnginePower = 1f;

    public GameObject forcePosRight;
    public GameObject forcePosLeft;
    public Vector3 dragForce = new Vector3(0, 10, 0);

    public LayerMask mask;

    public Camera rootCamera;
    public Transform LandingTrigger;

    public bool IsStringReady
    {
        // && binds tighter than ||, so this is true before the first mouse release, and afterwards
        // only when the rounded speed is 0 and the hull sits on a current helipad that is not
        // disabled.
        get { return !shootedOnce || Mathf.RoundToInt(copterHull.velocity.magnitude) == 0 && currentBuilding != null && !currentBuilding.IsDisabled; }
    }
    public bool IsResetted { get; private set; }
    /// <summary>
    /// A launch starts the down force at 30% of this (10.5), it eases toward 35 while moving, and
    /// CheckHelipad raises it to 70 near the ground.
    /// </summary>
    const float MaxDownForce = 35;
    const float DownForceAddSpeed = 2.2f;
    public AudioSource WindAudio;
    const float DragValueAddSpeed = 2.5f;

    /// <summary>
    /// Hop impulses. Horizontal is 50 divided by the hop number. Vertical is 100 for the first hop
    /// and 100/(n*0.75) after it, so about 66.7 for the second and 44.4 for the third.
    /// </summary>
    const float doubleJumpForcex = 50;
    const float doubleJumpForcey = 100;
    public static bool NoWind { get; set; }


    float dragValue;
    Vector3 downForce;
    /// <summary>
    /// Parallel arrays indexed alike; FindTrails fills them and EnableTrails rebuilds each trail
    /// from its parent and local position.
    /// </summary>
    TrailRenderer[] trails;
    Transform[] trailParents;
    Vector3[] trailPositions;
    bool shootedOnce;
    bool setTrailsOn;
    Camera cam;
    float trailTimer;
    /// <summary>
    /// Hops since the last launch. Update accepts swipes only while this is below 3, and a launch
    /// sets it back to 0.
    /// </summary>
    int doubleJumpDone;
    /// <summary>
    /// Seconds after a start or reset during which swipes are ignored; FixedUpdate counts it down.
    /// </summary>
    float resetClearTimer;

    float DieTimer;
    /// <summary>
    /// currentBuilding is the helipad confirmed by SwapHelipad; upcomingBuilding is the last one
    /// found by CheckHelipad's raycasts.
    /// </summary>
    Helipad currentBuilding, upcomingBuilding;
    void Start()
    {
        // Wind audio starts silent and keeps playing; UpdateWind raises its volume with the wind
        // strength.
        var audio = AudioController.Instance.GetAudioByTag(AudioTag.AudioTagEffect.WInd);
        WindAudio.clip = AudioController.Instance.GetClip(audio);
        WindAudio.volume = 0;
        WindAudio.Play();


        cam = Camera.main;
        resetClearTimer = 0.5f;
        SaveGame.Instance.MissionsAvailable = true;
        // Seeds the swipe allowance and trajectory count from the selected copter before the
        // weight table is applied.
        SaveGame.Instance.Adjustments = CopterContainer.Instance.Current().AdjustmentForce;
        SaveGame.Instance.TrajectoryCount = CopterContainer.Instance.Current().Toughness;
        SetCharacterValues(CopterContainer.Instance.GetCurrentWeight());
    }

    
    /// <summary>
    /// Caches each trail's parent and local position for EnableTrails. It must run before the trail
    /// methods, because EnableTrails loops over trails without a null check.
    /// </summary>
    public void FindTrails()
    {
        trails = copterHull.transform.GetComponentsInChildren<TrailRenderer>();
        trailParents = new Transform[trails.Length];
        trailPositions = new Vector3[trails.Length];
        for (int i = 0; i < trails.Length; i++)
        {
            trailParents[i] = trails[i].transform.parent;
            trailPositions[i] = trails[i].transform.localPosition;
        }
    }

    /// <summary>
    /// Velocity saved on the first paused frame and restored when play resumes, since the hull is
    /// made kinematic meanwhile.
    /// </summary>
    private Vector3 _tempVelocity;
    bool _wasPaused;
    void Update()
    {

       // Runs ahead of the guard below, so a wraparound requested by FixedUpdate is applied even
       // while control is blocked. MovePosition keeps the current y and z.
       if (makeTeleportNow)
       {
           makeTeleportNow = false;
           copterHull.MovePosition(new Vector3(makeTeleportNowPosX, copterHull.position.y, copterHull.position.z));
       }

        if (UIController.Instance==null || SaveGame.Instance.TutorialControlBlocked || MissionController.Instance.IsCompleted)
            return;

        // Only the edges of pause do work here: the first paused frame freezes the hull and
        // returns, and the first unpaused frame restores it.
        if (!_wasPaused && UIController.Instance.Paused)
        { 
			_wasPaused = true;
            _tempVelocity = copterHull.velocity;
            copterHull.isKinematic = true;
            return;
        }
        else if (_wasPaused && !UIController.Instance.Paused)
        {
            copterHull.isKinematic = false;
            copterHull.velocity = _tempVelocity;
            _wasPaused = false;
        }

        // Holds the hull in place during the tutorial stall; EndSwipe releases it after a swipe in
        // the required direction.
        if (SaveGame.Instance.TutorialStall)
        {
            copterHull.isKinematic = true;
        }



        bool MouseDown = Input.GetMouseButtonDown(0);
        bool MouseUp = Input.GetMouseButtonUp(0);

        if (MouseUp)
        {
            // After the first release, IsStringReady depends on the copter being at rest on a
            // helipad.
            shootedOnce = true;
        }
        // Hops are turned off in in-a-row NoAdjustment missions and in Battle themes without
        // swipes.
        bool noAdaptation = false;
        if (GameModeController.Instance.CurrentMode == GameModeController.GameMode.Missions)
        {
            var mission = MissionController.Instance.GetCurrent();
            noAdaptation = mission.Type == MissionController.MissionType.NoAdjustment && mission.InARow;
        }
        else if (GameModeController.Instance.CurrentMode == GameModeController.GameMode.Battle && !ThemeController.Instance.HasSwipes())
        {
            noAdaptation = true;
        }


        if (pointer.forceMultiplier > 0.5f)
        {
            // While the charge is above 0.5 the main blades spin up toward 8 times the charge; the
            // launch then sets them to 20.
            bladeSpeed.y = Mathf.Lerp(bladeSpeed.y, 8 * pointer.forceMultiplier, Time.deltaTime * 5);

        }


        // A swipe is only taken in flight (speed above 0.2) or during the tutorial stall, with
        // fewer than 3 hops and after the reset timer has run out. A zero touchStartPos means no
        // swipe was started, and a launch sets it back to zero.
        if (doubleJumpDone < 3 && resetClearTimer <= 0)
            if (copterHull.velocity.magnitude > (0.2f) || SaveGame.Instance.TutorialStall)
            {

                if (!noAdaptation && MouseDown)
                {
                    StartSwipe();
                    return;
                }

                if (MouseUp && touchStartPos != Vector3.zero)
                {
                    EndSwipe();
                   
                }
            }
    }


    void FixedUpdate()
    {
        if (UIController.Instance == null || UIController.Instance.Paused)
            return;

        UpdateWind();
        if (weightOldValue != CopterContainer.Instance.GetCurrentWeight())
        {
            SetCharacterValues(CopterContainer.Instance.GetCurrentWeight());
        }

        // Rounding means "at rest" here is any speed below 0.5.
        int copterVelocity = Mathf.RoundToInt(copterHull.velocity.magnitude);
        UpdateAutoReset(copterVelocity);
        CheckHelipad();

        // Trails come back 0.2 s after DisableTrails, so the recreated trails start at the hull's
        // new position.
        if (setTrailsOn)
        {
            trailTimer += Time.fixedDeltaTime;
            if (trailTimer > 0.2f)
                EnableTrails();
        }
        if (resetClearTimer > 0)
            resetClearTimer -= Time.fixedDeltaTime;

        // Wraparound: passing 12 units from the scroller's x moves the hull to the other side. For
        // example, with the scroller at 0, a hull at x = -12.3 goes to 12. This is skipped while
        // IsResetted is set, and a launch clears it.
        if (!IsResetted)
        {
            if (copterHull.transform.position.x < (-12 + SideScroller.Instance.transform.position.x))
            {
                Teleport(12 + SideScroller.Instance.transform.position.x);
            }
            else if (copterHull.transform.position.x > (12 + SideScroller.Instance.transform.position.x))
            {
                Teleport(-12 + SideScroller.Instance.transform.position.x);
            }
        }


        if (_makeDoubleJump)
        {
            _makeDoubleJump = false;
            // Velocity is zeroed before the impulse, so each hop has the same effect whatever the
            // momentum.
            copterHull.velocity = Vector3.zero;
            copterHull.AddForce(new Vector3(_doublJumpSwipeForce, doubleJumpDone > 1 ? doubleJumpForcey / (doubleJumpDone * 0.75f) : doubleJumpForcey), ForceMode.Impulse);
        }
        else if (copterVelocity == 0 && Shoot)
        {
            if (!SaveGame.Instance.TutorialSwipeBlocked && pointer.forceMultiplier > 1.45f)
            {
                IsResetted = false;
                touchStartPos = Vector3.zero;
                _bonusTeleport = false;
                // A charge of 3 or more earns the PowerShot bonus.
                _bonusForce = pointer.forceMultiplier >= 3;
                doubleJumpDone = 0;
                // For example, charge 2 times multiplier 5 gives EnginePower 10; at weight 2
                // (power 1.2) the impulse is forceDirection scaled by 12.
                EnginePower = pointer.forceMultiplier * EnginePowerMultiplier;
                downForce = Vector3.down * MaxDownForce * 0.3f;
                engineForce = (pointer.forceDirection) * EnginePower * _characterPower;
                // The hull is unparented and made non-kinematic before the impulse, so the force
                // acts on a free body.
                ClearParent();
                if (currentBuilding != null)
                {
                    currentBuilding.buildingRandomizer.Stop();
                }

                copterHull.AddForceAtPosition(engineForce, forcePos.transform.position, ForceMode.Impulse);
                bladeSpeed.y = 20f;
                // Resets the tilt drag so EngineForce ramps it up again from zero.
                dragValue = 0;

                SaveGame.Instance.TutorialScore = 0;

                _copterKiller.ResetHits();
                AudioController.Instance.Play(AudioTag.AudioTagEffect.CopterShoot, Mathf.Min(1, pointer.forceMultiplier * 0.2f));
            }

            Shoot = false;
            pointer.forceMultiplier = 0;
        }
        else
        {
            EngineForce();
        }
        if (copterBlades != null && backBlades != null)
        {
            copterBlades.transform.Rotate(bladeSpeed);
            backBlades.transform.Rotate(-bladeSpeed);
        }
        if (copterHull.velocity.magnitude > 0.25f)
        {
            // Eases toward 35 downward. At fixedDeltaTime 0.02 the lerp factor is 0.044 per step.
            downForce = Vector3.Lerp(downForce, Vector3.down * MaxDownForce, Time.fixedDeltaTime * DownForceAddSpeed);
            copterHull.AddForce(downForce, ForceMode.Acceleration);
        }
        if (copterVelocity > 2)
        {
            copterHull.AddForce(Vector3.right * WindX, ForceMode.Acceleration);
        }

    }

    Vector3 touchStartPos;
    bool _makeDoubleJump;
    float _doublJumpSwipeForce;
    /// <summary>
    /// Only records the press; EndSwipe does the work on release.
    /// </summary>
    void StartSwipe()
    {
        touchStartPos = Input.mousePosition;
    }
    void EndSwipe()
    {
        // Dead zone: a swipe moving less than 30 px across and less than 20 px up or down is
        // ignored.
        if (Mathf.Abs((Input.mousePosition - touchStartPos).x) < 30 && Mathf.Abs((Input.mousePosition - touchStartPos).y) < 20)
        {
            return;
        }

        if (SaveGame.Instance.TutorialStall)
        {
            // In the stall only a swipe in the tutorial's direction counts; a wrong one plays an
            // error and hop is not made.
            if (SaveGame.Instance.TutorialSideHopDirectionRight && (Input.mousePosition - touchStartPos).x > 0 || !SaveGame.Instance.TutorialSideHopDirectionRight && (Input.mousePosition - touchStartPos).x < 0)
            {
                SaveGame.Instance.TutorialStall = false;
                copterHull.isKinematic = false;
            }
            else
            {
                AudioController.Instance.Play(AudioTag.AudioTagEffect.Error);
                if (SettingsController.Instance.Haptics)
                    TapticManager.Impact(ImpactFeedback.Light);
                return;
            }

        }
        else if (MissionController.Instance.BlockSwipes)
        {
            return;
        }

        // With no adjustments left the hop is refused with a warning, sound and camera shake.
        if (SaveGame.Instance.Adjustments <= 0)
        {
            NoHopWarning.Play("NoSideHopsTry");
            AudioController.Instance.Play(AudioTag.AudioTagEffect.WarningAdjustmentsOver);
            UIController.Instance.CollectAdjustmentAnimate(0);
            CameraShake.Instance.StartShake(0.35f, Vector3.left * 0.2f);
            return;
        }

        if (GameModeController.Instance.CurrentMode == GameModeController.GameMode.Battle && !ThemeController.Instance.GetCurrent().UnlimitedSwipes)
        {
            UIController.Instance.CollectAdjustmentAnimate(-1);
        }

        if (SettingsController.Instance.Haptics)
            TapticManager.Impact(ImpactFeedback.Light);
        doubleJumpDone++;
        var dragForceDir = (Input.mousePosition - touchStartPos).normalized;
       

        // Only the sign of the x movement matters. At power 1, the first right hop gives 50 and
        // the second 25.
        _doublJumpSwipeForce = ((dragForceDir.x > 0 ? doubleJumpForcex : -doubleJumpForcex) / (doubleJumpDone)) * _characterPower;
        _makeDoubleJump = true;

        // Any hop forfeits the NoAdjusting bonus.
        _bonusNoAdjusting = true;

        if (GameModeController.Instance.CurrentMode == GameModeController.GameMode.Tutorial)
        {
            SaveGame.Instance.TutorialSwipe++;
        }
    }




    /// <summary>
    /// Detaches the hull from any parent and sets its scale back to one, so it is free to move.
    /// </summary>
    void ClearParent()
    {
        copterHull.transform.parent = null;
        copterHull.transform.localScale = Vector3.one;
        copterHull.isKinematic = false;
        
    }
	bool _bonusForce;
	bool _bonusTeleport; 
	bool _bonusNoAdjusting; 
    /// <summary>
    /// Reports the bonuses earned and adds them to the mission and total counters, then clears the
    /// flags so each is reported once. NoAdjusting is given when no hop has set its flag since the
    /// flags were last cleared.
    /// </summary>
    public List<BonusType> GetBonuses()
    {
        var list = new List<BonusType>();
        if (_bonusForce)
        {
            list.Add(BonusType.PowerShot);
            SaveGame.Instance.MissionPowershots++;
            SaveGame.Instance.Powershots++;
        }
        if (_bonusTeleport)
        {
            list.Add(BonusType.Teleported);
            SaveGame.Instance.MissionTeleported++;
            SaveGame.Instance.Teleported++;
        }
        if (!_bonusNoAdjusting)
        {
            list.Add(BonusType.NoAdjusting);
            SaveGame.Instance.MissionNoAdjusting++;
            SaveGame.Instance.NoAdjusting++;
        }

		_bonusForce = _bonusTeleport = _bonusNoAdjusting = false;
        return list;
    }

    void UpdateAutoReset(int copterVelocity)
    {
        // _dontDie keeps the hidden hull in WaitAndChange, parked 1000 units down, from counting
        // as fallen.
        if (_dontDie || SaveGame.Instance.TutorialStall)
            return;

        // Dies when the hull projects more than 200 px below the bottom of the screen, or after
        // more than 0.5 s at rest on a disabled current helipad.
        if (cam.WorldToScreenPoint(copterHull.position).y < -200)
        {
            _copterKiller.Explode();
            ResetGame();
        }
        else if (copterVelocity == 0 && currentBuilding != null && currentBuilding.IsDisabled)
        {
            DieTimer += Time.fixedDeltaTime;
            if (DieTimer > 0.5f)
            {
                _copterKiller.Explode();
                ResetGame();
                DieTimer = 0;
            }
        }
        else
        {
            DieTimer = 0;
        }
    }
    public void KillNow()
    {
        _copterKiller.Explode();
        ResetGame();
    }
    /// <summary>
    /// Clones each trail at the hull under its original parent and local position. The detached old
    /// one is destroyed after 4 s, so it stays visible until then.
    /// </summary>
    void EnableTrails()
    {
        for (int i = 0; i < trails.Length; i++)
        {
            var copy = Instantiate(trails[i], copterHull_object.transform.position, trails[i].transform.rotation, trailParents[i]);
            copy.enabled = false;
            copy.transform.localPosition = trailPositions[i];
            copy.gameObject.name = trails[i].gameObject.name;
            Destroy(trails[i].gameObject, 4);
            trails[i] = copy;
            copy.enabled = true;
        }
        setTrailsOn = false;
        trailTimer = 0;

    }

    /// <summary>
    /// Detaching stops the trails following the hull during a jump in position; setTrailsOn
    /// schedules EnableTrails from FixedUpdate.
    /// </summary>
    void DisableTrails()
    {
        if(trails == null || trails.Length == 0) return;
        for (int i = 0; i < trails.Length; i++)
        {
            trails[i].transform.parent = null;
        }
        setTrailsOn = true;
    }




    void CheckHelipad()
    {
        // Tilted more than 80° from upright counts as no landing, and any upcoming helipad is
        // switched off.
        if (copterHull.transform.rotation.eulerAngles.z != 0)
            if (Mathf.Abs(Mathf.DeltaAngle(copterHull.transform.rotation.eulerAngles.z, 0)) > 80)
            {
                if (upcomingBuilding != null)
                    upcomingBuilding.SetHelipad(false);
                return;
            }
        // Within 1.1 units of ground the down force is set to 70 to press the copter down.
        if (Physics.Raycast(copterHull.transform.position, copterHull.transform.up * -1, 1.1f, mask.value))
        {
            downForce = Vector3.down * MaxDownForce * 2;
        }
        RaycastHit hit;
        // Three rays of 1.25 units, one unit left, one unit right and centred; the first hit fills
        // `hit`. The hit object is expected to carry a Helipad.
        if (Physics.Raycast(copterHull.transform.position + Vector3.left, copterHull.transform.up * -1, out hit, 1.25f, mask.value)
            || Physics.Raycast(copterHull.transform.position + Vector3.right, copterHull.transform.up * -1, out hit, 1.25f, mask.value) ||
            Physics.Raycast(copterHull.transform.position, copterHull.transform.up * -1, out hit, 1.25f, mask.value))
        {
            if (hit.transform.GetComponent<Helipad>().IsDisabled)
            {
                upcomingBuilding = hit.transform.GetComponent<Helipad>();
                if (upcomingBuilding == currentBuilding)
                {
                    // The current helipad gets the two-argument call; a new one gets the default.
                    upcomingBuilding.SetHelipad(true, false);
                }
                else
                {
                    upcomingBuilding.SetHelipad(true);
                }
            }

        }
        else if (upcomingBuilding != null && !upcomingBuilding.IsDisabled)
        {
            upcomingBuilding.SetHelipad(false);
        }

    }

    /// <summary>
    /// Makes the upcoming helipad current and sets the respawn point 6.5 above it, saved as PlayerX
    /// and PlayerY. About a second later it runs MakeExtraDistanceCheck.
    /// </summary>
    public void SwapHelipad()
    {

        if (IsResetted || upcomingBuilding == null)
            return;
        currentBuilding = upcomingBuilding;
        playerPos2 = currentBuilding.transform.position;
        playerPos2.y += 6.5f;
        playerPos2.z = copterHull_object.transform.position.z;
        GameDataController.Save<float>(playerPos2.x, "PlayerX");
        GameDataController.Save<float>(playerPos2.y, "PlayerY");

        StartCoroutine(UltimateBuildingDistanceCheck());
    }

    IEnumerator UltimateBuildingDistanceCheck()
    {
        var timer = 0f;
        // Waits about one second of scaled frame time.
        while (timer <= 1)
        {
            timer += Time.deltaTime;
            yield return null;
        }
        MakeExtraDistanceCheck();
    }


    /// <summary>
    /// Deferred: Update moves the hull on its next frame. Each wraparound also marks the Teleported
    /// bonus.
    /// </summary>
    void Teleport(float posX)
    {
        DisableTrails();
        makeTeleportNow = true;
        makeTeleportNowPosX = posX;
        _bonusTeleport = true;
    }
    bool makeTeleportNow;
    float makeTeleportNowPosX;


    void EngineForce()
    {

        // With little vertical speed, blades at 8 or above slow by 10 per second.
        if (Mathf.Abs(copterHull.velocity.y) < 1 && bladeSpeed.y >= 8)
        {
            bladeSpeed.y -= 10f * Time.fixedDeltaTime;
        }
        // Tilt is measured as the height difference between the two side force points.
        float dragValueTemp = Mathf.Abs(forcePosRight.transform.position.y - forcePosLeft.transform.position.y);

        dragValue = Mathf.Lerp(dragValue, 1.5f, Time.fixedDeltaTime * DragValueAddSpeed);
        // Drag only acts when the tilt is over 0.5 and the vertical speed is over 5.
        if (dragValueTemp > 0.5f)
        {

            if ((Mathf.Abs(copterHull.velocity.y) > 5))
            {
				// Upward part is tilt times dragValue, and dragValue eases toward 1.5. For
				// example, tilt 1 gives 1.5, plus 20% of the x velocity.
				var dragTotalTemp = new Vector3(copterHull.velocity.x * 0.2f, Mathf.Abs(forcePosRight.transform.position.y - forcePosLeft.transform.position.y) * dragValue, 0);

				// A zero dragForce is set outright instead of eased toward the new value.
				if (dragForce == Vector3.zero)
					dragForce = dragTotalTemp;
				
				dragForce = Vector3.Lerp(dragForce, dragTotalTemp, Time.fixedDeltaTime * 5);

				
				// The force goes on the lower side point, lifting it toward level. At equal
				// heights neither branch runs.
				if (forcePosRight.transform.position.y > forcePosLeft.transform.position.y)
				{
					
					copterHull.AddForceAtPosition(dragForce, forcePosLeft.transform.position, ForceMode.Acceleration);
				}
				if (forcePosRight.transform.position.y < forcePosLeft.transform.position.y)
				{
				
					copterHull.AddForceAtPosition(dragForce, forcePosRight.transform.position, ForceMode.Acceleration);
				}
            }
            
        }
    }


    void UpdateWind()
    {
        
        // Volume is 0.08 times the wind, so a wind of 3 gives 0.24.
        WindX = Mathf.Lerp(WindX, WindForceX, Time.fixedDeltaTime * 0.5f);

        WindAudio.volume = 0.08f * Mathf.Abs(WindX);

        // NoWind forces the target to zero and updates the sign only once, on the change.
        if (NoWind)
        {
            WindForceX = 0;
            if (oldWind != 0)
            {
                windwarnignSign.ShowWarnign(0);
            }
            oldWind = 0;
            return;
        }
        if (GameModeController.Instance.CurrentMode == GameModeController.GameMode.Missions)
        {
            WindForceX = MissionController.Instance.GetCurrent().Wind;
        }
        else if(GameModeController.Instance.CurrentMode != GameModeController.GameMode.Tutorial && SaveGame.Instance.CurrentScore != 0 && ThemeController.Instance.HasWind())
        {

            // The wind is cleared back to zero once the score reaches the clear point chosen at
            // the last change.
            if (_windClearCounter == SaveGame.Instance.CurrentScore && WindForceX != 0)
            {
                WindForceX = 0;
            }

            // Each multiple of WindComboChange picks a new wind once. Integer Random.Range
            // excludes the upper bound, so tempWind runs from -max to max. With WindComboChange 8,
            // a change at score 8 sets the clear point to 11 through 14.
            if (SaveGame.Instance.CurrentScore != _lastChanged && SaveGame.Instance.CurrentScore % ThemeController.Instance.GetCurrent().WindComboChange == 0)
            {
                _lastChanged = SaveGame.Instance.CurrentScore;
                var max = ThemeController.Instance.GetCurrent().WindMax;
                _windClearCounter = _lastChanged + UnityEngine.Random.Range(1 + ThemeController.Instance.GetCurrent().WindComboChange / 4, ThemeController.Instance.GetCurrent().WindComboChange - 1);
                var tempWind = UnityEngine.Random.Range(-max, max + 1);
                windKeepTime = 0;
                if (oldWind != tempWind)
                {
                    windwarnignSign.ShowWarnign(tempWind);
                }
                oldWind = tempWind;
                // Heavier copters feel less wind: at weight 4, a wind of 3 becomes 1.5.
                WindForceX = tempWind * _windresistance;
                windKeepTime += Time.fixedDeltaTime;

            }
        }

    }
    int _lastChanged;
    bool _dontDie;
    int _windClearCounter;

    /// <summary>
    /// Sets the target directly, without wind resistance, and leaves oldWind unchanged.
    /// </summary>
    public void SetWindForce(int force)
    {
        WindForceX = force;
        windwarnignSign.ShowWarnign(force);

    }
    public void SetCharacterValues(int weightValue)
    {

        // Weights 0 to 4 trade wind resistance for power and mass. Any other value keeps the
        // previous settings but is still recorded, which stops FixedUpdate calling this again.
        switch (weightValue)
        {
            case 0:
                _windresistance = 1f;
                _characterPower = 1.05f;
                copterHull.mass = 9;
                break;
            case 1:
                _windresistance = 1f;
                _characterPower = 1.1f;
                copterHull.mass = 10;
                break;
            case 2:
                _windresistance = 0.75f;
                _characterPower = 1.2f;
                copterHull.mass = 12;
                break;
            case 3:
                _windresistance = 0.65f;
                _characterPower = 1.3f;
                copterHull.mass = 13;
                break;
            case 4:
                _windresistance = 0.5f;
                _characterPower = 1.4f;
                copterHull.mass = 14;
                break;

        }
        weightOldValue = weightValue;
    }

    /// <summary>
    /// Collects every MissionBox, clears the killer state, restarts the swipe block timer and puts
    /// the hull upright at playerPos2.
    /// </summary>
    public void ClearCopter(){
		foreach (var box in FindObjectsOfType<MissionBox>())
		{
			box.Collect();
		}

        CoinFlier.Instance.CoinDoubler = false;

        NoWind = false;
        _copterKiller.ClearKiller();
        resetClearTimer = 0.5f;
        copterHull.velocity = Vector3.zero;
		copterHull.isKinematic = true;
        copterHull_object.transform.position = playerPos2;
        copterHull_object.transform.rotation = Quaternion.identity;
        copterHull.isKinematic = false;
    }

    int _lastPosted;

    public void ChangeTheme(GameObject themeRoot)
    {
        StartCoroutine(WaitAndChange(themeRoot));
    }
    /// <summary>
    /// Parks the hull 1000 units down with death checks off, waits 0.3 s, then takes the first
    /// Helipad under the new theme root, including inactive ones. If one is found it resets
    /// helipads and stars, waits for the building to stop moving (at most 3 s) and sets the respawn
    /// point 7.5 above it. Without one, the hull returns to where it was.
    /// </summary>
    IEnumerator WaitAndChange(GameObject themeRoot)
    {
        IsResetted = true;
        _dontDie = true;
        DisableTrails();
        // A negative trail timer delays EnableTrails. Here it stays off through the change; the
        // -0.2 at the end gives 0.4 s.
        trailTimer = -3;
        copterHull.isKinematic = true;
        var back = copterHull_object.transform.position;
        copterHull_object.transform.position = Vector3.down * 1000;
        var timer = 0f;
        while (timer <= 0.3f)
        {
            timer += Time.deltaTime;
            yield return null;
        }
        ClearParent();
        currentBuilding = themeRoot.GetComponentInChildren<Helipad>(true);
        SaveGame.Instance.Adjustments = CopterContainer.Instance.Current().AdjustmentForce;
        // The trajectory count only goes up, to at least the copter's toughness.
        SaveGame.Instance.TrajectoryCount = Mathf.Max(SaveGame.Instance.TrajectoryCount, CopterContainer.Instance.Current().Toughness);
        if (currentBuilding != null)
        {
            foreach (var helipad in themeRoot.GetComponentsInChildren<Helipad>(true))
            {
                helipad.SetHelipad(false);
            }
			foreach (var starObject in themeRoot.GetComponentsInChildren<StarObject>())
			{
				starObject.gameObject.SetActive(false);
			}
            timer = 0f;
            while (timer <= 0.2f)
            {
                timer += Time.deltaTime;
                yield return null;
            }

            timer = 0;
            while (timer <= 3 && currentBuilding.buildingRandomizer.IsMoving())
            {
                timer += Time.deltaTime;
                yield return null;
            }

            playerPos2 = currentBuilding.transform.position;
            playerPos2.y += 7.5f;
            playerPos2.z = copterHull_object.transform.position.z;
            copterHull_object.transform.rotation = Quaternion.identity;
            back = playerPos2;
            upcomingBuilding = null;
            resetClearTimer = 0.5f;
            copterHull.velocity = Vector3.zero;

        }
        timer = 0f;
        while (timer <= 0.05f)
        {
            timer += Time.deltaTime;
            yield return null;
        }
        MakeExtraDistanceCheck();
        timer = 0f;
        while (timer <= 0.1f)
        {
            timer += Time.deltaTime;
            yield return null;
        }
        copterHull_object.transform.position = back;
        copterHull.isKinematic = false;
        if (GameModeController.Instance != null && GameModeController.Instance.CurrentMode != GameModeController.GameMode.Missions)
        {
            SetWindForce(0);
        }
        _dontDie = false;
        trailTimer = -0.2f;
		_bonusForce = _bonusTeleport = _bonusNoAdjusting = false;
    }

    /// <summary>
    /// Lowers the current adjustments to the new copter's allowance if it is smaller, and resets
    /// the killer's hits.
    /// </summary>
    public void ChangeCopter(){
		var adj = CopterContainer.Instance.Current().AdjustmentForce;
		if(adj < SaveGame.Instance.Adjustments){
			SaveGame.Instance.Adjustments = adj;
        }
		var tough = CopterContainer.Instance.Current().Toughness;
            _copterKiller.ResetHits();
	}

    /// <summary>
    /// Costs one life in Missions and Battle, and shows the failure screen on the last one. Battle
    /// refills adjustments to at least the copter's allowance, and posts the theme score when
    /// SaveCurrentScore returns true. The total score is posted only when it has changed, and
    /// ClearCopter then respawns the copter.
    /// </summary>
    public void ResetGame()
    {
        DisableTrails();
        IsResetted = true;
        _bonusForce = _bonusTeleport = _bonusNoAdjusting = false;
        if (SettingsController.Instance.Haptics)
            TapticManager.Impact(ImpactFeedback.Medium);

        bool failed = false;
        if (GameModeController.Instance.CurrentMode == GameModeController.GameMode.Missions)
        {
            if (!MissionController.Instance.IsCompleted)
            {
                // Mission M5 starts a tutorial step on every death there.
                if (MissionController.Instance.GetCurrent().UniqueName.Equals("M5"))
                {
                    MissionController.Instance.ActivateTutorial(4, 0.2f);
                }
                if (SaveGame.Instance.LifeCount > 1)
                {
                    UIController.Instance.CollectLife(-1);
                    if (MissionController.Instance.GetCurrent().InARow)
                    { 
                        SaveGame.Instance.ClearMissionValues();
                    }
                }
                else
                {
                    failed = true;
                    UIController.Instance.CollectLife(-1);
                    UIController.Instance.ShowFailed(true);
                    
                    SaveGame.Instance.Adjustments = CopterContainer.Instance.Current().AdjustmentForce;
                }
            }
        }
        else if (GameModeController.Instance.CurrentMode == GameModeController.GameMode.Battle)
        {
            if (SaveGame.Instance.LifeCount > 1)
            {
                UIController.Instance.CollectLife(-1);
                SaveGame.Instance.Adjustments = Mathf.Max(SaveGame.Instance.Adjustments, CopterContainer.Instance.Current().AdjustmentForce);
            }
            else
            {
                UIController.Instance.CollectLife(-1);
                UIController.Instance.ShowFailed(true);
                SaveGame.Instance.Adjustments = CopterContainer.Instance.Current().AdjustmentForce;
                if (ThemeController.Instance.SaveCurrentScore(SaveGame.Instance.CurrentScore))
                {
                    string id = ThemeController.Instance.GetCurrent().LeaderBoardId;
                    GameCenter.Instance.PostScore(SaveGame.Instance.CurrentScore, id);
                }
                failed = true;
            }
            

        }
        else if (GameModeController.Instance.CurrentMode == GameModeController.GameMode.Tutorial)
        {
            SaveGame.Instance.TutorialScore = 0;
            SaveGame.Instance.TutorialCombo = 0;
        }
        if (_lastPosted != SaveGame.Instance.TotalScore)
        {
            GameCenter.Instance.PostScore(SaveGame.Instance.TotalScore, "Total");
            _lastPosted = SaveGame.Instance.TotalScore;
        }
        ClearCopter();

    }

    CopterKiller _copterKiller;

    void Awake()
    {
        // The first respawn point is the hull's starting position.
        _copterKiller = copterHull_object.GetComponent<CopterKiller>();
        playerPos2 = copterHull_object.transform.position;
    }



    public void RandomOtherHelipad()
    {
        if (currentBuilding != null)
        {
            currentBuilding.RandomizeOtherBuilding();
        }
    }

    public void ClearBuildings()
    {
        if (upcomingBuilding != null)
        {
            if (!upcomingBuilding.IsDisabled)
            {
                upcomingBuilding.SetHelipad(false);
            }
        }
                
    }

    /// <summary>
    /// With exactly two building randomizers, a building more than 10 units from the scroller is
    /// moved to 10 to the right of the other. For example, with the scroller at 0, pair[1] at 14
    /// and pair[0] at -2, pair[1] moves to 8.
    /// </summary>
    public void MakeExtraDistanceCheck()
    {

        var theme = ThemeController.Instance.GetCurrent().ThemeRoot;

        var pair = theme.GetComponentsInChildren<BuildingRandomizer>(true);

        if (pair.Length == 2)
        {
            if (Mathf.Abs(pair[1].transform.position.x - SideScroller.Instance.transform.position.x) > 10)
            {
                var newPos = pair[1].transform.position;
                newPos.x = pair[0].transform.position.x + 10;
                pair[1].transform.position = newPos;
            }
            else if (Mathf.Abs(pair[0].transform.position.x - SideScroller.Instance.transform.position.x) > 10)
            {
                var newPos = pair[0].transform.position;
                newPos.x = pair[1].transform.position.x + 10;
                pair[0].transform.position = newPos;
            }
        }

    }
}
