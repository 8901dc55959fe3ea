/*
 * Routes named UI messages to the panel hubs held by a CoreController and, every frame, raycasts
 * from the mouse to drive hovering over tree nodes: opening icons, outlines, cursor shape and
 * tooltips. Both paths share string keys in statusData: CUR_OPEN_UI records the one open panel,
 * and CUR_MOUSE_ON_UI, CUR_CURSOR_ICON and MOUSE_ON_UNIT_NAME carry mouse state. Handlers that
 * open a panel first call CloseAllPanels, which closes whatever panel the status names and resets
 * it to IDLE, then open their own panel and set the status. ReceiveMessage uses the leader passed
 * in, while Update and TrggerOutline use the curLeader field.
 */
using CalreRexFramework;
using UnityEngine;
using UnityEngine.UI;

namespace AlriZo {
	public class CoreUIAssistant : MonoBehaviour {
        public Text debugText;
		/// <summary>
		/// Seconds a hovered node keeps its icons and outline after the ray stops hitting it; with
		/// 2, hover lost at time 10.0 closes them on the first frame after 12.0.
		/// </summary>
		public float onTickTween = 2f;
        public CoreController curLeader;
		
		/// <summary>
		/// Time.time of the latest frame in which the ray hit a MetaNode; Update compares against
		/// it for the delayed close.
		/// </summary>
		float recentOnTick;

		void Start () {
			recentOnTick = 0f;
		}
	
		/// <summary>
		/// Dispatches on msgName by exact string match; names not listed here are ignored.
		/// </summary>
		public void ReceiveMessage(BaseEvent inMessage,BaseManager sender,CoreController leader) {
			// Both statuses are reset before the hubs init, so the following CloseAllPanels finds
			// IDLE and closes no panel, but it still turns the camera effect off.
			if (inMessage.msgName == "TZ_DATA_LOAD_OVER") {
				leader.statusData.SetStatus("CUR_OPEN_UI", "IDLE");
				leader.statusData.SetStatus("CUR_MOUSE_ON_UI", "IDLE");
				
				leader.styleHub.Init();
				leader.nodeEditCreateHub.Init();
				CloseAllPanels(leader);
			} else if (inMessage.msgName == "RESET_TREE") {
				leader.styleHub.Init();
				CloseAllPanels(leader);
			} else if (inMessage.msgName == "DEL_NODE_TRIGGER") {
				// Only the edit or create panel is closed explicitly; the status becomes IDLE
				// whichever panel was recorded.
				if (leader.statusData.QueryStatus("CUR_OPEN_UI") == "EDIT_PANEL_ON" || leader.statusData.QueryStatus("CUR_OPEN_UI") == "CREATE_PANEL_ON") {
						leader.nodeEditCreateHub.ClosePanel();
				}
				leader.statusData.SetStatus("CUR_OPEN_UI", "IDLE");
            } else if (inMessage.msgName == "MUTE_TRIGGER") {
                // Muting is ignored while the detail panel is open.
                if (leader.statusData.QueryStatus("CUR_OPEN_UI") != "DETAIL_PANEL_ON") {
                    leader.audioHub.IsBGMMute();
                    leader.navigationHub.SwtichBGMIcon();
                }
			} else if (inMessage.msgName == "STYLE_BUTTON_TRIGGER") {
				// The previous panel is closed first, and the status is set after opening, so
				// CloseAllPanels never closes the panel just opened.
				CloseAllPanels(leader);
				leader.styleHub.OpenStylePanel();
                leader.statusData.SetStatus("CUR_OPEN_UI","STYLE_PANEL_ON");
			} else if (inMessage.msgName == "ABOUT_BUTTON_TRIGGER") {
				CloseAllPanels(leader);
				leader.aboutPanelHub.OpenAboutPanel();
				leader.statusData.SetStatus("CUR_OPEN_UI","ABOUT_PANEL_ON");
			} else if (inMessage.msgName == "EXIT_BUTTON_TRIGGER") {
				CloseAllPanels(leader);
				leader.exitPanelHub.OpenExitPanel();
				leader.statusData.SetStatus("CUR_OPEN_UI", "EXIT_PANEL_ON");
			} else if (inMessage.msgName == "VIEW_DETAIL") {
				// Clicks are ignored while the mouse is over UI or a main panel is on.
				if (leader.statusData.QueryStatus("CUR_MOUSE_ON_UI") != "IDLE") {
					return;
				}
				
				if (leader.statusData.isMainPanelOn()){
					return;
				}
				// Panels are closed before the node checks, so a click on an unknown or unviewable
				// node still closes the open panel.
				CloseAllPanels(leader);
				
				TreeNodeInfo tempTreeInfo;
				// The clicked id must be in idNodeInfoDict, and viewable must be at least 1; 0 or
				// negative stops here.
				if (leader.treeData.idNodeInfoDict.TryGetValue(leader.unitDetailHub.curClickId, out tempTreeInfo)) {
					print("tempTreeInfo.viewable:"+tempTreeInfo.viewable);
					if (tempTreeInfo.viewable < 1) {
						return;
					}
				} else {
					print("click node not found");
					return;
				}
				TreeNodeInfo tempNodeInfo = leader.treeData.idNodeInfoDict[leader.unitDetailHub.curClickId];
				// The status is set before the node type chooses a panel; WEBPAGE passes only the
				// url, ARTICLE title and content, IMAGE and VIDEO title and url.
				leader.statusData.SetStatus("CUR_OPEN_UI", "DETAIL_PANEL_ON");
				if (tempNodeInfo.type == "WEBPAGE") {
					leader.detailPanelHub.OpenBrowserPanel(tempNodeInfo.url);
				} else if (tempNodeInfo.type == "ARTICLE") {
					leader.detailPanelHub.OpenArticlePanel(tempNodeInfo.title, tempNodeInfo.content);
				} else if (tempNodeInfo.type == "IMAGE") {
					leader.detailPanelHub.OpenImagePanel(tempNodeInfo.title, tempNodeInfo.url);
				} else if (tempNodeInfo.type == "VIDEO") {
					leader.detailPanelHub.OpenVideoPanel(tempNodeInfo.title, tempNodeInfo.url);
				} else if (tempNodeInfo.type == "TREE") {
						
				} else if (tempNodeInfo.type == "PDF") {
						
				}
                
            } else if (inMessage.msgName == "STYLE_LINE_UPDATE") {
				// Both curve hubs get the same radius, color and curve type from the style panel.
				leader.curveGenHub.UpdateStyle(leader.styleHub.lineRadiusSlider.value, leader.styleHub.lineColor, leader.styleHub.curveTypeText);
				leader.helpCurveHub.UpdateStyle(leader.styleHub.lineRadiusSlider.value, leader.styleHub.lineColor, leader.styleHub.curveTypeText);
				
            } else if (inMessage.msgName == "CLOSE_PANEL_TRIGGER") {
                // Only the status is reset here; no hub is called.
                leader.statusData.SetStatus("CUR_OPEN_UI", "IDLE");
			}
		}
		
		/// <summary>
		/// Since CUR_OPEN_UI holds one value, at most one branch closes a panel. exceptUI leaves
		/// that panel open, yet the status still becomes IDLE and the camera effect is turned off;
		/// e.g. exceptUI "STYLE_PANEL_ON" with the style panel open keeps it visible under IDLE.
		/// </summary>
		public void CloseAllPanels(CoreController leader, string exceptUI="") {
			if (leader.statusData.QueryStatus("CUR_OPEN_UI") == "STYLE_PANEL_ON") {
				if (exceptUI != "STYLE_PANEL_ON") {
					leader.styleHub.CloseStylePanel();
				}
			}
			if (leader.statusData.QueryStatus("CUR_OPEN_UI") == "EDIT_PANEL_ON" || leader.statusData.QueryStatus("CUR_OPEN_UI") == "CREATE_PANEL_ON") {
				if (exceptUI != "EDIT_PANEL_ON" && exceptUI != "CREATE_PANEL_ON") {
					leader.nodeEditCreateHub.ClosePanel();
				}
			}
			if (leader.statusData.QueryStatus("CUR_OPEN_UI") == "DETAIL_PANEL_ON") {
				if (exceptUI != "DETAIL_PANEL_ON") {
					leader.detailPanelHub.CloseDetailPanel();
				}
			}
			if (leader.statusData.QueryStatus("CUR_OPEN_UI") == "ABOUT_PANEL_ON") {
				if (exceptUI != "ABOUT_PANEL_ON") {
					leader.aboutPanelHub.CloseAboutPanel();
				}
			}
			if (leader.statusData.QueryStatus("CUR_OPEN_UI") == "EXIT_PANEL_ON") {
				if (exceptUI != "EXIT_PANEL_ON") {
					leader.exitPanelHub.NotExit();
				}
			}
			leader.statusData.SetStatus("CUR_OPEN_UI", "IDLE");
			leader.cameraEffectHub.EffectCtrl(false);
		}

		/// <summary>
		/// Height is parent y + layerHeight + a random 0..offsetRange.y; horizontally the child
		/// sits layerRange from the parent toward the camera, plus jitter of ±offsetRange.x and
		/// ±offsetRange.z. With the camera straight along +x, the angle is 0, so x = parent x +
		/// layerRange and z stays near parent z.
		/// </summary>
		public void GenChildPos(GameObject parentObj,GameObject childObj
            , CoreController leader) {
			float tempRangeY = parentObj.transform.position.y + leader.treeVisualData.layerHeight 
                + Random.Range(0f,leader.treeVisualData.offsetRange.y);
			float tempRange = leader.treeVisualData.layerRange;
			
			// 在相机的方向上生成下一个节点
			Vector3 camToParent = leader.cameraHub.mainCamera.transform.position - parentObj.transform.position;
			// Atan2(z, x) gives the direction of the parent-to-camera vector in the XZ plane; its
			// y part is ignored.
			float angleCampToParent = Mathf.Atan2(camToParent.z,camToParent.x);
			
			float tempRangeX = tempRange * Mathf.Cos(angleCampToParent) + parentObj.transform.position.x 
                + Random.Range(-leader.treeVisualData.offsetRange.x,leader.treeVisualData.offsetRange.x);
			float tempRangeZ = tempRange * Mathf.Sin(angleCampToParent) + parentObj.transform.position.z 
                + Random.Range(-leader.treeVisualData.offsetRange.z,leader.treeVisualData.offsetRange.z);
			
			childObj.transform.position = new Vector3(tempRangeX,tempRangeY,tempRangeZ);
		}
		
		// Update is called once per frame
		public void Update () {
			// The ray reaches 1000 units; hover is handled only with no main panel on and the
			// mouse not over UI.
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
			
			if (!curLeader.statusData.isMainPanelOn()
				&& (curLeader.statusData.QueryStatus("CUR_MOUSE_ON_UI") == "IDLE")
				&& Physics.Raycast(ray, out hit, 1000)
				&& curLeader != null) {
                // The hit collider's parent must carry the MetaNode; a hit on anything else leaves
                // all hover state untouched that frame.
                if (hit.transform.parent.GetComponent<MetaNode>() != null) {
					// Moving to a different node closes the previous node's icons.
					if (curLeader.dataHub.curOnMetaUnit != null 
                        && curLeader.dataHub.curOnMetaUnit != hit.transform.parent.GetComponent<MetaNode>()) {
						curLeader.dataHub.curOnMetaUnit.CloseIcons();
					}
					
					// The right-click flag is consumed here, so one press opens icons once.
					if (curLeader.mouseHub.isRightDown) {
						hit.transform.parent.GetComponent<MetaNode>().OpenIcons();
						curLeader.mouseHub.isRightDown = false;
					}
					
					curLeader.dataHub.curOnMetaUnit = hit.transform.parent.GetComponent<MetaNode>();
					
					curLeader.outlineHub.TriggerOutline(curLeader.dataHub.curOnMetaUnit.linkFrame.transform);
					

					// While creating a link line, the hovered node's stored rayDisToCam becomes
					// the curve's mouse depth; ids of 0 or less are skipped.
					if (curLeader.statusData.QueryStatus("MOUSE_UNIT_INTERACTIVE") == "ON_LINK_LINE_CREATE") {
						int tempNodeId = curLeader.dataHub.curOnMetaUnit.id;
						
						if (tempNodeId > 0){
							TreeNodeInfo tempNodeInfo;
							if (curLeader.treeData.idNodeInfoDict.TryGetValue(tempNodeId, out tempNodeInfo)) {
								curLeader.helpCurveHub.clickMouseZOffset = tempNodeInfo.rayDisToCam;
							}
						}
					}

					
					// set mouse icon
					if (curLeader.cursorHub != null) {
						// Over one of the four action icons the cursor goes IDLE and a tooltip
						// shows, unless an edit, create or style panel is open; deletion is
						// flagged as barred for a non-root node whose parent_id is -1.
						if (hit.transform.name=="Icon_Add" || hit.transform.name=="Icon_Del" || hit.transform.name=="Icon_Edit" || hit.transform.name=="Icon_Link") {
							curLeader.cursorHub.ChangeCursor("IDLE");
							curLeader.statusData.SetStatus("CUR_CURSOR_ICON", "IDLE");
							var tempMetaNode = hit.transform.parent.GetComponent<MetaNode>();
							bool cantDel = false;
							if (tempMetaNode.parent_id == -1 && !tempMetaNode.isRootNode) {
								cantDel = true;
							}
							if (!(curLeader.statusData.QueryStatus("CUR_OPEN_UI") == "EDIT_PANEL_ON")
											&& !(curLeader.statusData.QueryStatus("CUR_OPEN_UI") == "CREATE_PANEL_ON")
											&& !(curLeader.statusData.QueryStatus("CUR_OPEN_UI") == "STYLE_PANEL_ON")) {
								curLeader.tooltipHub.ShowTip(hit.transform.name, cantDel);
							}
						} else {
							// Elsewhere on the node the cursor advances one state per frame: IDLE
							// to ON_PANEL; ON_PANEL over FrontImg to ON_IMAGE_VIEW or
							// ON_IMAGE_FORBID by viewable; those and ON_CLICK return to ON_PANEL
							// only over "Frame".
							if (curLeader.statusData.QueryStatus("CUR_CURSOR_ICON") == "IDLE") {
								curLeader.cursorHub.ChangeCursor("ON_PANEL");
								curLeader.statusData.SetStatus("CUR_CURSOR_ICON", "ON_PANEL");
								curLeader.tooltipHub.CloseTip();
							} else if (curLeader.statusData.QueryStatus("CUR_CURSOR_ICON") == "ON_PANEL") {
								TreeNodeInfo tempNodeInfo;
								if (hit.transform.name == "FrontImg"
											&& curLeader.treeData.idNodeInfoDict.TryGetValue(curLeader.dataHub.curOnMetaUnit.id, out tempNodeInfo)) {
									if (tempNodeInfo.viewable > 0) {
										curLeader.cursorHub.ChangeCursor("ON_IMAGE_VIEW");
										curLeader.statusData.SetStatus("CUR_CURSOR_ICON", "ON_IMAGE_VIEW");
									} else {
										curLeader.cursorHub.ChangeCursor("ON_IMAGE_FORBID");
										curLeader.statusData.SetStatus("CUR_CURSOR_ICON", "ON_IMAGE_FORBID");
									}
								} 
								curLeader.tooltipHub.CloseTip();
								
							} else if (curLeader.statusData.QueryStatus("CUR_CURSOR_ICON") == "ON_IMAGE_VIEW" || curLeader.statusData.QueryStatus("CUR_CURSOR_ICON") == "ON_IMAGE_FORBID" || curLeader.statusData.QueryStatus("CUR_CURSOR_ICON") == "ON_CLICK") {
								if (hit.transform.name == "Frame") {
									curLeader.cursorHub.ChangeCursor("ON_PANEL");
									curLeader.statusData.SetStatus("CUR_CURSOR_ICON", "ON_PANEL");
								}
								curLeader.tooltipHub.CloseTip();
							}
						}
					}
					
					// Refreshing the timestamp while hovering holds off the delayed close below.
					recentOnTick = Time.time;
					
					// set global status
					curLeader.statusData.SetStatus("MOUSE_ON_UNIT_NAME", hit.transform.name);
				} 
				
            } else {
				
				// Reached when the ray misses or UI or a main panel blocks hovering; any
				// node-related cursor reverts to IDLE.
				if (curLeader != null && curLeader.cursorHub != null) {
					if (curLeader.statusData.QueryStatus("CUR_CURSOR_ICON") == "ON_PANEL" || curLeader.statusData.QueryStatus("CUR_CURSOR_ICON") == "ON_IMAGE_VIEW" || curLeader.statusData.QueryStatus("CUR_CURSOR_ICON") == "ON_IMAGE_FORBID" || curLeader.statusData.QueryStatus("CUR_CURSOR_ICON") == "ON_CLICK") {
						curLeader.cursorHub.ChangeCursor("IDLE");
						curLeader.statusData.SetStatus("CUR_CURSOR_ICON", "IDLE");
					}
					
					curLeader.statusData.SetStatus("MOUSE_ON_UNIT_NAME", "IDLE");
				}
				
				// make meta node closing animation smoothly
				if (Time.time - recentOnTick > onTickTween && curLeader.dataHub.curOnMetaUnit != null) {
					// Unity's bool conversion is also false for a destroyed object, so a node
					// removed meanwhile is not touched.
					if (curLeader.dataHub.curOnMetaUnit) {
						curLeader.dataHub.curOnMetaUnit.CloseIcons();
					}
					
					if (curLeader.statusData.QueryStatus("CUR_OPEN_UI") == "EDIT_PANEL_ON") {
						TrggerOutline(curLeader.unitEditHub.curTriggerId);
					} else if (curLeader.statusData.QueryStatus("CUR_OPEN_UI") == "CREATE_PANEL_ON") {
						TrggerOutline(curLeader.unitAddHub.curTriggerId);
					} else {
						curLeader.outlineHub.CloseOutline();
					}
					
					curLeader.dataHub.curOnMetaUnit = null;
				}
				
				// The tooltip is closed on every frame that takes this branch.
				curLeader.tooltipHub.CloseTip();
			} 
		}
		
		/// <summary>
		/// Negative ids mean no node and are ignored; otherwise the id is read from
		/// idVisualNodeDict through its indexer.
		/// </summary>
		void TrggerOutline(int inId) {
			if (inId < 0) {
				return;
			}
			if (curLeader.treeVisualData.idVisualNodeDict[inId] != null 
                && curLeader.treeVisualData.idVisualNodeDict[inId].GetComponent<MetaNode>() != null) {
				var tempObj = curLeader.treeVisualData.idVisualNodeDict[inId].GetComponent<MetaNode>();
				curLeader.outlineHub.TriggerOutline(tempObj.linkFrame.transform);
			}
			
		}
	}
}
