/*
 * Yaws the object by 180 degrees plus 13.5 per unit of its parent's x position; for example, x = 2
 * gives 207.
 */
using UnityEngine;

public class CopterRotator : MonoBehaviour
{
    public Vector3 CopterRotation = Vector3.zero;

    private void Update()
    {
        CopterRotation.y = 180 + transform.parent.transform.position.x * 13.5f;
        transform.localEulerAngles = CopterRotation;
    }
}
