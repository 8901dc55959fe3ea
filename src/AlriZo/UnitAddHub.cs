using UnityEngine;
using Pool;
using CalreRexFramework;

namespace AlriZo
{
    /// <summary>
    /// Passes add-icon clicks on to the app as ON_ICON_ADD.
    /// </summary>
    public class UnitAddHub : BaseHub
    {
        public TreeData treeData;

        /// <summary>
        /// Stays -1 until the first accepted click.
        /// </summary>
        public int curTriggerId = -1;

        // Start is called before the first frame update
        private void Start() 
        {
            EventPool.OptIn<AddIcon>("ADD_ICON_CLICK", AddIconClick);

        }

        private void AddIconClick(AddIcon addIcon) 
        {
            this.treeData.idNodeInfoDict[addIcon.metaNode.id].PrintOut();
            // Adding is allowed on the root or on a node with a parent. A non-root node whose
            // parent_id is -1 is ignored, and clears the last accepted id so the new node is not
            // linked to a node clicked before.
            curTriggerId = -1;
            if (addIcon.metaNode.id == this.treeData.rootNodeId || addIcon.metaNode.parent_id != -1)
            {
                curTriggerId = addIcon.metaNode.id;
                PostMessage(new TZUIEvent("ON_ICON_ADD", this, ""));
            }
        }

        private void LinkIconOn(LinkIcon linkIcon) 
        {
            
        }
    }
}
