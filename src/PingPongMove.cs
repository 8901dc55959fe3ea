using UnityEngine;

/// <summary>
/// Moves the object back and forth around a centre: each frame by moveSpeed on each axis, turning
/// back on an axis where the step would take it more than moveRangeLimit from the centre.
/// </summary>
public class PingPongMove : MonoBehaviour
{
    public Vector3 moveSpeed;
    public Vector3 moveRangeLimit;

    private Vector3 curOffset = Vector3.zero;
    private Vector3 moveDir = Vector3.one;

    /// <summary>
    /// Takes the current position as the centre.
    /// </summary>
    public void PosUpdate()
    {
        curOffset = Vector3.zero;
    }

    void Update()
    {
        moveDir.x = TurnBack(curOffset.x, moveSpeed.x, moveRangeLimit.x, moveDir.x);
        moveDir.y = TurnBack(curOffset.y, moveSpeed.y, moveRangeLimit.y, moveDir.y);
        moveDir.z = TurnBack(curOffset.z, moveSpeed.z, moveRangeLimit.z, moveDir.z);
        Vector3 step = new Vector3(moveSpeed.x * moveDir.x, moveSpeed.y * moveDir.y, moveSpeed.z * moveDir.z);
        transform.position += step;
        curOffset += step;
    }

    /// <summary>
    /// The direction for the next step on one axis: turned back when the step would leave the
    /// range.
    /// </summary>
    private float TurnBack(float offset, float speed, float limit, float dir)
    {
        float next = offset + speed * dir;
        if (next > limit || next < -limit)
        {
            return -dir;
        }
        return dir;
    }
}
