using UnityEngine;

public class AddIcon : MonoBehaviour
{
    public MetaNode metaNode;

    /// <summary>
    /// Runs when this icon's collider is clicked. The event fires only if the direct parent
    /// carries a MetaNode.
    /// </summary>
    private void OnMouseDown()
    {
        metaNode = transform.parent.GetComponent<MetaNode>();
        print("add icon mouse down");
        if (metaNode)
        {
            Pool.EventPool.Trigger("ADD_ICON_CLICK", this);
        }
    }
}
