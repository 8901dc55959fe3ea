/*
 * Link button on a node. ChangeIcon swaps its texture between the add and delete images or hides
 * it. A click raises LINK_ICON_CLICK with the icon as sender when the parent has a MetaNode.
 */
using UnityEngine;

public class LinkIcon : MonoBehaviour
{
    public MetaNode metaNode;
    public Texture2D linkAddIcon;
    public Texture2D linkDelIcon;
    public GameObject bg;

    public void ChangeIcon(string inType)
    {
        // Enabled first so that the Del and Add branches leave the icon visible; any other value,
        // null included, switches both back off.
        gameObject.GetComponent<MeshCollider>().enabled = true;
        gameObject.GetComponent<MeshRenderer>().enabled = true;
        if (inType == "Del")
        {
            gameObject.GetComponent<Renderer>().material.mainTexture = linkDelIcon;
        }
        else if (inType == "Add")
        {
            gameObject.GetComponent<Renderer>().material.mainTexture = linkAddIcon;
        }
        else
        {
            gameObject.GetComponent<MeshCollider>().enabled = false;
            gameObject.GetComponent<MeshRenderer>().enabled = false;
        }
    }
    private void OnMouseDown()
    {
        
        metaNode = transform.parent.GetComponent<MetaNode>();
        if (metaNode)
        {
            Pool.EventPool.Trigger("LINK_ICON_CLICK", this);
        }
    }
}
