/*
 * Delete button on a node. A click raises DEL_ICON_CLICK with the icon as sender when its parent
 * has a MetaNode, and ChangeIcon shows or hides it.
 */
using UnityEngine;

public class DelIcon : MonoBehaviour
{
    public MetaNode metaNode;
    public GameObject bg;

    private void OnMouseDown()
    {
        // The parent is looked up on every click, so the icon follows whatever parent it currently
        // has.
        metaNode = transform.parent.GetComponent<MetaNode>();
        print("del icon mouse down");
        if (metaNode)
        {
            Pool.EventPool.Trigger("DEL_ICON_CLICK", this);
        }
    }

    public void ChangeIcon(string inType)
    {
        // Only the exact string "On" shows it; any other value, null included, hides both collider
        // and renderer.
        if (inType == "On")
        {
            gameObject.GetComponent<MeshCollider>().enabled = true;
            gameObject.GetComponent<MeshRenderer>().enabled = true;
            return;
        }
        gameObject.GetComponent<MeshCollider>().enabled = false;
        gameObject.GetComponent<MeshRenderer>().enabled = false;
    }
}
