/*
 * Listens for DEL_ICON_CLICK and logs the clicked node's info. For any node other than the root,
 * it stores the node id in curTriggerId and posts DEL_NODE_TRIGGER.
 */
using Pool;
using CalreRexFramework;
using UnityEngine;
using UnityEngine.Events;

namespace AlriZo
{
    public class UnitDelHub : BaseHub
    {
        public TreeData treeData;

        public int curTriggerId;


        private void Start()
        {
            EventPool.OptIn<DelIcon>("DEL_ICON_CLICK", DelIconClick);

        }

        private void DelIconClick(DelIcon delIcon)
        {
            this.treeData.idNodeInfoDict[delIcon.metaNode.id].PrintOut();
            // Clicking the root posts nothing and leaves curTriggerId at its previous value.
            if (delIcon.metaNode.id != this.treeData.rootNodeId)
            {
                curTriggerId = delIcon.metaNode.id;
                PostMessage(new TZUIEvent("DEL_NODE_TRIGGER", this, ""));
            }
        }
    }
}
