/*
 * Preview image on a node. A click raises PLANE_VIEW_DETAIL, and each frame the cursor stays over
 * it raises PLANE_MOUSE_OVER_PREVIEW. Both events pass the icon as sender and fire only when the
 * parent has a MetaNode.
 */
using UnityEngine;

public class PreviewIcon : MonoBehaviour
{
    public MetaNode metaNode;
    private void OnMouseDown()
    {
        metaNode = transform.parent.GetComponent<MetaNode>();
        if (metaNode)
        {
            Pool.EventPool.Trigger("PLANE_VIEW_DETAIL", this);
        }
    }

    private void OnMouseOver()
    {
        metaNode = transform.parent.GetComponent<MetaNode>();
        if (metaNode)
        {
            Pool.EventPool.Trigger("PLANE_MOUSE_OVER_PREVIEW", this);
        }
    }
}
