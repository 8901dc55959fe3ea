/*
 * Computes four anchor points on the edges of a mesh and hands them out by direction name. The
 * mesh is this object's own or, when set, the frame object's. Update rebuilds the points every
 * frame from the mesh bounds and the transform. getAnchorPos reads them back, so callers get the
 * values from the latest Update, and OnDrawGizmos draws them in the Scene view.
 */
using UnityEngine;

public class AlignTheEdge : MonoBehaviour
{
    Vector3 targetPoint ;
    /// <summary>
    /// The order is fixed: 0 top, 1 left, 2 bottom, 3 right. getAnchorPos relies on this order.
    /// </summary>
    public Vector3[] edgeNodeArr = new Vector3[4];
    Vector3 targetEdge = new Vector3(0, 0, 0);
    /// <summary>
    /// Distance the top and bottom points are pushed along this object's forward axis and toward
    /// the middle: the top point moves down and the bottom point moves up.
    /// </summary>
    public float offset = 0.1f;
    public GameObject frame;
    /// <summary>
    /// When set, top and bottom are taken along the z axis instead of y, for meshes that lie flat.
    /// </summary>
    public bool isPlane =false;
    // Start is called before the first frame update
    void Start()
    {

    }
    void OnDrawGizmos()
    {

        Gizmos.color = Color.red;
        // Each node gets a small cube plus rays along this object's forward, right and up axes.
        // The colour is set to red again on each pass because the last ray leaves it gray.
        for (int i = 0; i < edgeNodeArr.Length; i++)
        {
            Gizmos.DrawCube(edgeNodeArr[i], Vector3.one * 0.1f);

            Gizmos.color = Color.red;
            Gizmos.DrawRay(edgeNodeArr[i], gameObject.transform.forward * 10);
            Gizmos.color = Color.yellow;
            Gizmos.DrawRay(edgeNodeArr[i], gameObject.transform.right * 3);
            Gizmos.color = Color.gray;
            Gizmos.DrawRay(edgeNodeArr[i], gameObject.transform.up * 3);
        }
    }
    /// <summary>
    /// Funtion: rotate a point around a pivot
    /// </summary>
    /// <param name="point">point to rotate</param>
    /// <param name="pivot">center of rotation</param>
    /// <param name="angles">rotation angle euler</param>
    Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles)
    {
        Vector3 dir = point - pivot;
        dir = Quaternion.Euler(angles) * dir;
        point = dir + pivot;
        return point;
    }

    public void Update()
    {
        Bounds bd = GetComponent<MeshFilter>().mesh.bounds;
        Vector3 targetPos = transform.position;
        Vector3 targetRotation = transform.eulerAngles;
        Vector3 targetScale = transform.localScale;

        if (frame != null)
        {
            bd = frame.GetComponent<MeshFilter>().mesh.bounds;
            targetPos= frame.transform.position;
            targetRotation = frame.transform.eulerAngles;
            targetScale = frame.transform.localScale;
        }

        // Edge points lie half the scaled bounds size from the position, along world axes, before
        // rotation. For example, bounds width 1 and x scale 2 put p_r one unit right of the
        // position. Only the local scale is applied, and the bounds centre is not added to these
        // points.
        Vector3 p_r = targetPos + new Vector3(bd.size.x * targetScale.x / 2, 0, 0);
        Vector3 p_l = targetPos - new Vector3(bd.size.x * targetScale.x / 2, 0, 0);
        Vector3 p_t = targetPos + new Vector3(0, bd.size.y * targetScale.y / 2, 0);
        Vector3 p_b = targetPos - new Vector3(0, bd.size.y * targetScale.y / 2, 0);



        if (isPlane)
        {
            p_t = targetPos + new Vector3(0, 0, bd.size.z * targetScale.z / 2);
            p_b = targetPos - new Vector3(0, 0, bd.size.z * targetScale.z / 2);
        }

        targetPoint = bd.center + targetPos;
        // Rotating about the position by the Euler angles turns the axis-aligned points so they
        // follow the target's orientation.
        edgeNodeArr[0] = RotatePointAroundPivot(p_t, targetPos, targetRotation);
        edgeNodeArr[1] = RotatePointAroundPivot(p_l, targetPos, targetRotation);
        edgeNodeArr[2] = RotatePointAroundPivot(p_b, targetPos, targetRotation);
        edgeNodeArr[3] = RotatePointAroundPivot(p_r, targetPos, targetRotation);
        // The push uses this object's axes even when a frame is set.
        edgeNodeArr[0] = edgeNodeArr[0] + (transform.forward + transform.up * -1) * offset;
        edgeNodeArr[2] = edgeNodeArr[2] + (transform.forward + transform.up) * offset;

    }

    public Vector3 getAnchorPos(string inDirection)
    {
        if (inDirection == "up")
        {
            return edgeNodeArr[0];
        }
        else if (inDirection == "left")
        {
            return edgeNodeArr[1];
        }
        else if (inDirection == "down")
        {
            return edgeNodeArr[2];
        }
        else if (inDirection == "right")
        {
            return edgeNodeArr[3];
        }
        // Any other string, including null, falls back to the right point.
        return edgeNodeArr[3];
    }
}
