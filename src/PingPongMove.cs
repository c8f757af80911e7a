/*
 * Moves the object back and forth from its starting local position along each axis of moveLength,
 * optionally with a random phase per axis, and SetMove restarts the motion with new values.
 */
using UnityEngine;

public class PingPongMove : MonoBehaviour
{
    public Vector3 moveLength;
    public float speed = 1;
    public bool randomStart;

    Vector3 startPos;
    float timer;
    Vector3 randomStartPosition = Vector3.zero;
    Vector3 move = Vector3.zero;

    void Start()
    {
        startPos = transform.localPosition;
        if (randomStart)
            randomStartPosition = new Vector3(Random.Range(1f, 5f), Random.Range(1f, 5f), Random.Range(1f, 5f));
    }

    void Update()
    {
        timer += Time.deltaTime;

        // PingPong runs from 0 to the axis length and back, and a zero axis stays at 0. With
        // length 2, speed 1, timer 3 and no offset, it gives 1.
        move.x = moveLength.x == 0 ? 0 : Mathf.PingPong(timer * speed + randomStartPosition.x, Mathf.Abs(moveLength.x));
        move.y = moveLength.y == 0 ? 0 : Mathf.PingPong(timer * speed + randomStartPosition.y, Mathf.Abs(moveLength.y));
        move.z = moveLength.z == 0 ? 0 : Mathf.PingPong(timer * speed + randomStartPosition.z, Mathf.Abs(moveLength.z));

        // The sign is applied afterwards, so a length of -2 moves between 0 and -2.
        move.x *= moveLength.x < 0 ? -1 : 1;
        move.y *= moveLength.y < 0 ? -1 : 1;
        move.z *= moveLength.z < 0 ? -1 : 1;

        transform.localPosition = startPos + move;
    }

    /// <summary>
    /// startPos is kept, so the new range starts again from the original position.
    /// </summary>
    public void SetMove(float newSpeed, Vector3 move)
    {
        if (randomStart)
            randomStartPosition = new Vector3 (Random.Range (1f, 5f), Random.Range (1f, 5f), Random.Range (1f, 5f));
        moveLength = move;
        timer = 0;
        speed = newSpeed;
    }
}
