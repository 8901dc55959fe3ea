/*
 * Lets the user drag an object with the mouse within its current screen-depth plane. It moves the
 * parent transform when there is one, and raises EventPool events for clicks, hover, drag and
 * release, with this component as the payload. OnMouseDown records the depth and the cursor
 * offset. Each OnMouseDrag then places the object at the cursor plus that offset. For parented
 * objects, couldZMove, moveDir and moveRatio can also shift the depth, and all three reset after
 * each such drag frame.
 */
using UnityEngine;
using Pool;

public class DragObject : MonoBehaviour
{
    /// <summary>
    /// World-space gap from the cursor point to the dragged object. For example, an object at
    /// (2,0,10) and a cursor point at (1,0,10) give (1,0,0), which keeps the grab spot under the
    /// cursor.
    /// </summary>
    public Vector3 mOffset;

    /// <summary>
    /// Screen-space depth at which the cursor is projected, so the object stays in its own depth
    /// plane.
    /// </summary>
    public float mZCoord;

    public bool couldZMove;

    public float zMoveStep = 0.1f;

    public float nearDistanceZ = 4f;

    public float moveDir = 1f;

    public float moveRatio = 1f;

    public float minZCoord = 20f;

    public float maxZCoord = 500f;

    private void OnMouseDown()
    {
        mZCoord = Camera.main.WorldToScreenPoint(gameObject.transform.position).z;
        couldZMove = false;
        // Store offset = dragged object (the parent when there is one) world pos - mouse world pos
        mOffset = (transform.parent ? transform.parent.position : transform.position) - GetMouseAsWorldPoint();
        EventPool.Trigger<DragObject>("PLANE_CLICK", this);
    }

    private void OnMouseOver()
    {
        EventPool.Trigger<DragObject>("PLANE_DRAG_TIP", this);
    }

    private void OnMouseExit()
    {
        couldZMove = false;
        EventPool.Trigger<DragObject>("PLANE_MOUSE_LEAVE", this);
    }

    private void OnMouseEnter()
    {
        EventPool.Trigger<DragObject>("PLANE_MOUSE_ENTER", this);
    }

    private void OnMouseUp()
    {
        couldZMove = false;
        EventPool.Trigger<DragObject>("PLANE_RELEASE", this);
    }

    private Vector3 GetMouseAsWorldPoint()
    {
        // Pixel coordinates of mouse (x,y)
        Vector3 mousePoint = Input.mousePosition;
        // z coordinate of game object on screen
        mousePoint.z = mZCoord;
        // Convert it to world points
        return Camera.main.ScreenToWorldPoint(mousePoint);
    }

    /// <summary>
    /// The red cube marks the cursor at drag depth; the small blue cube marks it at nearDistanceZ.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawCube(GetMouseAsWorldPoint(), Vector3.one * 1f);
        Gizmos.color = Color.blue;
        Vector3 nearPoint = Input.mousePosition;
        nearPoint.z = nearDistanceZ;
        Gizmos.DrawCube(Camera.main.ScreenToWorldPoint(nearPoint), Vector3.one * 0.2f);
    }

    private void OnMouseDrag()
    {
        // A parent MetaNode that is the root node, or whose unitCouldDrag is false, blocks the
        // drag entirely, so no PLANE_DRAG event fires.
        MetaNode node = transform.parent ? transform.parent.GetComponent<MetaNode>() : null;
        if (node != null && node.isRootNode) return;
        if (node != null && !node.unitCouldDrag) return;

        EventPool.Trigger<DragObject>("PLANE_DRAG", this);

        // Depth movement stops once the depth is below minZCoord with a positive moveDir, or above
        // maxZCoord with a negative one.
        if (mZCoord < minZCoord && moveDir > 0f || mZCoord > maxZCoord && moveDir < 0f) couldZMove = false;

        if (transform.parent)
        {
            if (couldZMove)
            {
                Vector3 nearPoint = Input.mousePosition;
                nearPoint.z = nearDistanceZ;
                Vector3 nearWorld = Camera.main.ScreenToWorldPoint(nearPoint);
                // Moves the offset part of the way toward the parent-to-near-point vector scaled
                // by moveDir, using a fraction of zMoveStep * moveRatio, which is 0.1 with the
                // defaults.
                mOffset = Vector3.Lerp(mOffset, (-transform.parent.position + nearWorld) * moveDir, zMoveStep * moveRatio);
            }
            transform.parent.position = GetMouseAsWorldPoint() + mOffset;
            // Depth and offset are measured again after the move, so the next frame projects at
            // the new depth and the object does not jump.
            mZCoord = Camera.main.WorldToScreenPoint(gameObject.transform.position).z;
            mOffset = transform.parent.position - GetMouseAsWorldPoint();
            couldZMove = false;
            moveDir = 0f;
            moveRatio = 1f;
            return;
        }

        transform.position = GetMouseAsWorldPoint() + mOffset;
    }
}
