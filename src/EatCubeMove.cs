/*
 * Moves a rigidbody leftward at a constant speed on each physics step. Its x is tracked
 * separately, so ResetPos can move it to a new start and the next step continues from there.
 */
using UnityEngine;

public class EatCubeMove : MonoBehaviour
{
    public float speed;
    
    public float xPosition;
    private Rigidbody pilleroRB;
    void Start()
    {
        pilleroRB = GetComponent<Rigidbody>();
    }

    public void ResetPos(Vector3 resetPosition)
    {
        transform.position  = resetPosition;
        xPosition = resetPosition.x;
    }

    void FixedUpdate ()
    {
        xPosition -= Time.fixedDeltaTime * speed;
        pilleroRB.MovePosition(new Vector3(xPosition, transform.position.y , transform.position.z));
    }
}
