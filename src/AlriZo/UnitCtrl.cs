/*
 * Handles node-unit panel messages for CoreController. It opens the create and edit panels and
 * records them in the CUR_OPEN_UI status, clears the add and edit trigger ids when the edit/create
 * panel closes, and blocks dragging when the plane is clicked while the mouse is over UI.
 */
using CalreRexFramework;
using AlriZo;
using AlriZo.External;
using UnityEngine;

namespace AlriZo
{
    public class UnitCtrl :MonoBehaviour
    {
        public CoreController curLeader;
        public void ReceiveMessage(BaseEvent inMessage,BaseManager sender,CoreController leader){
            if(inMessage.msgName=="TZ_DATA_LOAD_OVER"){
                leader.statusData.SetStatus("MOUSE_ON_UNIT_NAME","IDLE");
            }
            else if(inMessage.msgName=="CREATE_BUTTON_TRIGGER"){
                leader.coreUIAssistant.CloseAllPanels(leader,"CREATE_PANEL_ON");
                leader.nodeEditCreateHub.OpenCreateInterface();
                leader.statusData.SetStatus("CUR_OPEN_UI","CREATE_PANEL_ON");
            }
            else if(inMessage.msgName=="EDIT_NODE_TRIGGER"){
                leader.coreUIAssistant.CloseAllPanels(leader,"EDIT_PANEL_ON");
                leader.statusData.SetStatus("CUR_OPEN_UI","EDIT_PANEL_ON");
                print(leader.unitEditHub.curTriggerId);
                // The edit panel is filled from idNodeInfoDict using unitEditHub.curTriggerId, so
                // that id must be present in the dictionary.
                print(leader.treeData.idNodeInfoDict[leader.unitEditHub.curTriggerId]);
                leader.nodeEditCreateHub.EditIconTrigger(leader.treeData.idNodeInfoDict[leader.unitEditHub.curTriggerId]);
            }
            else if(inMessage.msgName=="CLOSE_PANEL_TRIGGER"){
                var tempEvent=(inMessage as TZUIEvent);
                print("CLOSE PANEL TRIGGER:"+tempEvent.keyValue);
                if(tempEvent.keyValue=="EDIT_CREATE_PANEL")
                {
                    {
                        // Resetting to -1 means a later CREATE_NODE places the node at a random
                        // spot instead of as a child. It also stops edits from aiming at the old
                        // node.
                        leader.unitAddHub.curTriggerId=-1;
                        leader.unitEditHub.curTriggerId=-1;
                        leader.outlineHub.CloseOutline();
                    }
                }
            }
            else if(inMessage.msgName=="PLANE_CLICK"){
                print("plane click");
                
                // Dragging is disabled only when a drag unit with a MetaNode is set and the mouse
                // is over a panel.
                if(leader.statusData.QueryStatus("CUR_MOUSE_ON_UI")!="IDLE"&&leader.dragClusterHub.dragUnitRef!=null//if mouse is on panel, turn off the dragUnit's posibility
                                &&leader.dragClusterHub.dragUnitRef.GetComponent<MetaNode>()!=null){
                    leader.dragClusterHub.dragUnitRef.GetComponent<MetaNode>().unitCouldDrag=false;
                }
            }
        }
    }
}
