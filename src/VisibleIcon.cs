/*
 * Visibility button on a node: a click raises CHILD_VISIBLE_TOOGLE with the icon as sender, but
 * only when its parent has a MetaNode.
 */
using UnityEngine;

public class VisibleIcon : MonoBehaviour
{
    public MetaNode metaNode;

    private void OnMouseDown()
    {
        metaNode = transform.parent.GetComponent<MetaNode>();
        print("visible icon mouse down");
        if (metaNode)
        {
            Pool.EventPool.Trigger("CHILD_VISIBLE_TOOGLE", this);
        }
    }
}
