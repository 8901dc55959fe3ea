/*
 * Edit button on a node: a click raises EDIT_ICON_CLICK with the icon as sender, but only if its
 * parent has a MetaNode.
 */
using UnityEngine;

public class EditIcon : MonoBehaviour
{
    public MetaNode metaNode;

    private void OnMouseDown()
    {
        metaNode = transform.parent.GetComponent<MetaNode>();
        print("edit icon mouse down");
        if (metaNode)
        {
            Pool.EventPool.Trigger("EDIT_ICON_CLICK", this);
        }
    }
}
