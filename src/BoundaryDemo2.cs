using UnityEngine;

/// <summary>
/// An editor aid that draws lines from the centre to four edge points of the mesh, with top and
/// bottom taken along z as for a plane.
/// </summary>
public class BoundaryDemo2 : MonoBehaviour
   
{
    public void OnDrawGizmos()
    {
        // Needs a MeshFilter. The bounds size is logged on every gizmo redraw.
        Bounds bd = GetComponent<MeshFilter>().mesh.bounds;
        Debug.Log("x: " + bd.size.x + " y: " + bd.size.y + " z: " + bd.size.z);
        Vector3 p_r = transform.position + new Vector3(bd.size.x * transform.localScale.x / 2, 0, 0);
        Vector3 p_l = transform.position - new Vector3(bd.size.x * transform.localScale.x / 2, 0, 0);
        Vector3 p_t = transform.position + new Vector3(0, 0,bd.size.z * transform.localScale.z / 2);
        Vector3 p_b = transform.position - new Vector3(0, 0, bd.size.z * transform.localScale.z / 2);

        // Points are rotated about the position by the world rotation, so they follow the object
        // when it or its parent turns.
        p_r= RotatePointAroundPivot(p_r, transform.position, transform.eulerAngles);
        p_l = RotatePointAroundPivot(p_l, transform.position, transform.eulerAngles);
        p_t = RotatePointAroundPivot(p_t, transform.position, transform.eulerAngles);
        p_b = RotatePointAroundPivot(p_b, transform.position, transform.eulerAngles);

        Gizmos.color = Color.red;
        Vector3 c = bd.center + transform.position;
        Gizmos.DrawLine(p_r, c);
        Gizmos.DrawLine(p_l, c);
        Gizmos.DrawLine(p_t, c);
        Gizmos.DrawLine(p_b, c);

    }

    /// <summary>
    /// Example: (0,0,1) rotated around the origin by (0,90,0) gives (1,0,0).
    /// </summary>
    Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles)
    {
        Vector3 dir = point - pivot; // get point direction relative to pivot
        dir = Quaternion.Euler(angles) * dir; // rotate it
        point = dir + pivot; // calculate rotated point
        return point;
    }
}
