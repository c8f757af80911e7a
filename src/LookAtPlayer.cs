/*
 * Turns the object to watch a target. While the target is above height 22, it eases toward a point
 * on the vertical axis that rises with the target; otherwise it eases back toward a fixed start
 * point. Start builds that point from the inspector targetPos raised by 9.5 on the axis, and faces
 * the target with the target's z quartered.
 */
using UnityEngine;

public class LookAtPlayer : MonoBehaviour
{
    public Transform target;
    public Vector3 targetPos;
    private Vector3 _startPos;

    readonly float _damping = 1.5f;
    readonly float _startDiff = 9.5f;

    internal void Start()
    {
        if (!target)
            return;

        _startPos = targetPos;
        _startPos.y += _startDiff;
        _startPos.x = _startPos.z = 0;
        targetPos = target.position;
        targetPos.z *= 0.25f;

        transform.rotation = Quaternion.LookRotation(targetPos - transform.position);
    }

    internal void Update()
    {
        if (!target)
            return;

        if (target.position.y > 22f)
        {
            targetPos.x = targetPos.z = 0;
            // Example: a target at y 30 gives a look point at height 17, approached at twice the
            // return rate.
            targetPos.y = _startDiff + target.position.y * 0.25f;

            var rotation = Quaternion.LookRotation(targetPos - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * _damping * 2f);
        }
        else
        {
            var rotation = Quaternion.LookRotation(_startPos - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * _damping);
        }
    }
}
