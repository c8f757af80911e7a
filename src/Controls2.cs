/*
 * Charges and then releases a launch on the Player's Rigidbody. While Space or the left mouse
 * button is held, Accelerate pushes up, spins the body, and grows both drag and a stored boost. On
 * release, Update fires that boost as one impulse, clears drag and turns PlayerGravity
 * acceleration off. engineStarted marks that a charge is in progress.
 */
using UnityEngine;




public class Controls2 : MonoBehaviour
{
    public GameObject Player;
    public Rigidbody PlayerRigid;
    public PlayerGravity playerGrav;
    public bool engineStarted = false;
    public float drag;
    public GameObject RocketVis;
    public int pilleroAmount;
    public float boostAmount = 4f;

    // Use this for initialization
    void Start()
    {

        PlayerRigid = Player.GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {


        if (Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.Mouse0))
        {
            Accelerate();
        }

        else if (engineStarted)
        {
            PlayerRigid.GetComponent<Rigidbody>().freezeRotation = true;
            PlayerRigid.drag = 0;
            PlayerRigid.AddRelativeForce(new Vector3(0f, boostAmount, 0f), ForceMode.Impulse);
            // The boost is zeroed after firing and refills only while input is held, so each
            // release fires only what the last hold charged.
            boostAmount = 0;
            playerGrav.Acceleration = false;
            engineStarted = false;
        }
    }

    void Accelerate()
    {
        // On the first frame of a hold, drag restarts at 3 and rotation is unfrozen so the torque
        // below can spin the body.
        if (!engineStarted)
        {
            playerGrav.Acceleration = true;
            drag = 3f;
            PlayerRigid.GetComponent<Rigidbody>().freezeRotation = false;
        }

        // Both rise with the frame time. Drag runs 3 to about 10, boost up to about 50.
        if (drag < 10)
        {
			drag += Time.deltaTime * 2;
        }

        if (boostAmount < 50)
        {
			boostAmount += Time.deltaTime * 40;
        }

        PlayerRigid.drag = drag;

        engineStarted = true;
        // Acceleration mode ignores mass. The force is relative, so the upward push follows the
        // body's spin.
        PlayerRigid.GetComponent<Rigidbody>().AddRelativeTorque(new Vector3(0f, 0f, 50f), ForceMode.Acceleration);
        PlayerRigid.AddRelativeForce(new Vector3(0f, 200f, 0f), ForceMode.Acceleration);

    }

}
