/*
 * Handles node-form messages: CREATE_NODE only logs, while EDIT_BUTTON_TRIGGER validates the form
 * through its assistant's CouldCreate, writes the form fields into the tree for
 * unitEditHub.curTriggerId, and redraws that node. A failed check shows a warning tip and saves
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using CalreRexFramework;


namespace AlriZo {
	public class CreatoinEditCtrl : MonoBehaviour {
        public CoreController curLeader;

        public void ReceiveMessage(BaseEvent inMessage,BaseManager sender,CoreController leader) {
			if (inMessage.msgName == "CREATE_NODE") {
				print("create new node");
			} else if (inMessage.msgName == "EDIT_BUTTON_TRIGGER") {
				// update the current node info
				print("update node info");
                Debug.Log("id:"+leader.unitEditHub.curTriggerId
                    +"type:"+leader.nodeEditCreateHub.type
                    +"title:"+leader.nodeEditCreateHub.title
                    +"content:"+leader.nodeEditCreateHub.content
                    +"image:"+leader.nodeEditCreateHub.imageLink
                    +"url:"+leader.nodeEditCreateHub.pageLink);
				
				// Any earlier warning is reverted before saving, and the data update comes before
				// DisplaySingleNode so the redraw reads the new values.
				if (leader.nodeEditCreateHub.nodeEditCreateHubAssistant.CouldCreate(leader.nodeEditCreateHub)){
					// text tip recover
					leader.nodeEditCreateHub.nodeEditCreateHubAssistant.RevertTipText(leader.nodeEditCreateHub);
					
					leader.treeGenHub.UpdateNodeInfo(leader.unitEditHub.curTriggerId,leader.nodeEditCreateHub.type,
                        leader.nodeEditCreateHub.title,leader.nodeEditCreateHub.content
                        ,leader.nodeEditCreateHub.imageLink,leader.nodeEditCreateHub.pageLink
                        ,leader.nodeEditCreateHub.viewable);
					
					// for synchronizing changed node info
					leader.treeGenHub.DisplaySingleNode(leader.unitEditHub.curTriggerId);
				} else {
					// text tip warning
					leader.nodeEditCreateHub.nodeEditCreateHubAssistant.NullValueTip(leader.nodeEditCreateHub);
				}
			}
		}
	}
}
