/*
 * Listens for EDIT_ICON_CLICK and logs the node's info. It then stores the node id in curTriggerId
 * and posts EDIT_NODE_TRIGGER; the root is handled like any other node.
 */
using Pool;
using CalreRexFramework;
using UnityEngine.Events;
using UnityEngine;

namespace AlriZo
{
    public class UnitEditHub : BaseHub
    {
        public TreeData treeData;

        public int curTriggerId;


        private void Start()
        {
            EventPool.OptIn<EditIcon>("EDIT_ICON_CLICK", EditIconClick);

        }

        private void EditIconClick(EditIcon editIcon)
        {
            this.treeData.idNodeInfoDict[editIcon.metaNode.id].PrintOut();
            // Assigned before PostMessage, so receivers see the clicked id.
            curTriggerId = editIcon.metaNode.id;
            PostMessage(new TZUIEvent("EDIT_NODE_TRIGGER", this, ""));
        }

    }
}
