/*
 * Listens for LINK_ICON_CLICK. For non-root nodes it picks a message by the node's parent_id: -1
 * posts ON_CREATE_LINK, and any other value posts ON_DEL_LINK. The chosen node id is left in
 * curTriggerId.
 */
using UnityEngine.Events;
using UnityEngine;
using Pool;
using CalreRexFramework;

namespace AlriZo
{
    public class UnitLinkHub : BaseHub
    {
        public TreeData treeData;
        public int curTriggerId;

        // Start is called before the first frame update
        private void Start() 
        {
            EventPool.OptIn<LinkIcon>("LINK_ICON_CLICK", LinkIconClick);

        }

        private void LinkIconClick(LinkIcon linkIcon)
        {
            print(">>>>>>>>Link Icon Click:" + linkIcon.metaNode.id);
            this.treeData.idNodeInfoDict[linkIcon.metaNode.id].PrintOut();
            // For example, node 7 with parent_id -1 gives ON_CREATE_LINK, and node 7 with
            // parent_id 3 gives ON_DEL_LINK. The root gives nothing, and curTriggerId keeps its
            // old value.
            if (linkIcon.metaNode.id != this.treeData.rootNodeId && linkIcon.metaNode.parent_id == -1)
            {
                curTriggerId = linkIcon.metaNode.id;
                PostMessage(new TZUIEvent("ON_CREATE_LINK", this, ""));
            }
            else if (linkIcon.metaNode.id != this.treeData.rootNodeId && linkIcon.metaNode.parent_id != -1) 
            {
                curTriggerId = linkIcon.metaNode.id;
                PostMessage(new TZUIEvent("ON_DEL_LINK", this, ""));
            }
        }

        private void LinkIconOn(LinkIcon linkIcon) 
        {
            
        }
    }
}
