/*
 * Turns a pointer about z from horizontal mouse drags while the left button is held, and stretches
 * a scaler along z during the hold. On release it eases the angle back to 0. forceDirection copies
 * the direction pointer's forward vector every frame.
 */
using UnityEngine;

public class pointerDirection : MonoBehaviour
{
    public GameObject pointer;
    public float angleDegrees = 0;
    float angleDegreesCurrent;
    float mousePos;
    float mousePosNow;
    float oldAngle = 0;
    float returnTime;
    public Vector3 forceDirection;
    public GameObject directionPointer;
    public GameObject directionScaler;
    float directionScale = 1;

	void Start ()
    {
        // The pointer is turned about z in Update.
        oldAngle = pointer.transform.localEulerAngles.z;
	}

    void Update ()
    {
        if (Input.GetMouseButton(0))
        {
            if (directionScale <= 5)
            {
                // Growth of 0.1 per frame stops once the scale passes 5, so it tops out near 5.1.
                directionScale += 0.1f;
            }

            // A zero mousePos marks the first frame of a hold, which takes the drag anchor, the
            // return timer and the starting angle.
            if (mousePos == 0)
            {
                mousePos = Input.mousePosition.x;
                returnTime = 0;
                angleDegreesCurrent = angleDegrees;
            }

            // mousePosNow is set at the end of Update, so the drag uses last frame's cursor.
            if (mousePosNow > mousePos)
            {
                // Each pixel of drag turns the angle half a degree, with rightward drags lowering
                // it: anchor 100 and cursor 160 give the starting angle minus 30.
                angleDegrees = angleDegreesCurrent - (0.5f*(Mathf.Abs(mousePos-mousePosNow)));
                if (angleDegrees < -45)
                    angleDegrees = -44.9f;
            }

            if (mousePosNow < mousePos)
            {
                angleDegrees =  angleDegreesCurrent + (0.5f * (Mathf.Abs(mousePos - mousePosNow)));
                // Passing 45 is held just inside the limit at 44.9, as the negative side is at -44.9.
                if (angleDegrees > 45)
                    angleDegrees = 44.9f;
            }


            oldAngle = angleDegrees;
        }
        else
        {
            mousePos = 0;
            directionScale = 1;

            if (returnTime != 1)
            {
                // returnTime grows 2 per second, so the angle reaches 0 in about half a second.
                // Mathf.Lerp clamps its factor, so later frames hold 0.
                angleDegrees = Mathf.Lerp(oldAngle, 0, returnTime);
                returnTime += Time.deltaTime * 2;
            }
        }
        directionScaler.transform.localScale = new Vector3(1,1,directionScale);
        pointer.transform.localEulerAngles = new Vector3(0, 0, angleDegrees);
        mousePosNow = Input.mousePosition.x;
        forceDirection = directionPointer.transform.forward;
    }
}
