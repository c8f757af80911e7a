/*
 * An aim-and-release launch driven by the left mouse button. While it is held, AimMode records the
 * press point once, turns Player and a marker from that point toward the cursor, and slows
 * Time.timeScale. On the first frame after release, Update calls Accelerate once. Accelerate
 * restores normal time and pushes the body along its facing. engineStarted marks a drag in
 * progress.
 */
using UnityEngine;




public class Controls3 : MonoBehaviour
{
    public GameObject Player;
    public Rigidbody PlayerRigid;
    public PlayerGravity playerGrav;
    public bool engineStarted = false;
    public float timeScaling = 1f;
    public GameObject mousePointeriDebug;
    public GameObject touchStartPointer;
    public Camera GameCam;
    private Vector3 mousePosStart;
    private Vector3 mousePosEnd;
    private Vector3 aimDirection;
    private Vector3 aimDirection2D;
    private float forceGradual;
    public ParticleSystem rocketParticles;
    public GameObject RocketVis;
    public int pilleroAmount;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {


        if (Input.GetKey(KeyCode.Mouse0))
        {
            AimMode();
        }

        else if (engineStarted)
        {
            Accelerate();
        }

        // Applied every frame, so AimMode's slowdown takes effect from the next frame.
        Time.timeScale = timeScaling;
    }

    void AimMode()
    {
        if (!engineStarted)
        {
            // The press point is captured only on the first held frame. A depth of 50 places the
            // world point 50 units in front of the camera.
            touchStartPointer.transform.position = mousePosStart = GameCam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 50));
            engineStarted = true;
        }

        mousePosEnd = GameCam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 50));
        aimDirection = mousePosEnd - mousePosStart;

        // This is the angle of the drag. For example, dragging straight up gives 90°, which turns
        // the local x axis to point up.
        float aimAngle = Mathf.Atan2(aimDirection.y, aimDirection.x) * Mathf.Rad2Deg;

        mousePointeriDebug.transform.position = mousePosEnd;

        var aimRotation = Quaternion.Euler(0, 0, aimAngle);
        Player.transform.rotation = aimRotation;
        touchStartPointer.transform.rotation = aimRotation;


        Debug.DrawRay(touchStartPointer.transform.position, aimDirection * 100, Color.red);

        // Each held frame lowers the scale by fixedDeltaTime (0.02 by default), so it takes about
        // 50 frames to reach 0.01, where it stops.
        if (timeScaling > 0.01f)
        {
            timeScaling -= Time.fixedDeltaTime;
        }

    }

    void Accelerate()
    {


        // Runs once per release, because clearing engineStarted stops Update from calling it
        // again. forceGradual persists across releases. At 0.02 per call, about every
        // hundred-and-first release gives no push and resets it.
        engineStarted = false;
        timeScaling = 1;

        if (forceGradual < 2)
        {
			forceGradual += Time.fixedDeltaTime;
            rocketParticles.Emit(1000);

            PlayerRigid.AddRelativeForce(new Vector3(50f, 0f, 0f), ForceMode.Acceleration);
        }
        else
        {
            rocketParticles.Emit(0);
            forceGradual = 0;
        }
    }

}
