/*
 * Turns mouse, key and UI input messages into camera movement, node dragging and status changes
 * for CoreController. Decisions read string keys in leader.statusData, mainly CUR_OPEN_UI,
 * CUR_CURSOR_ICON, CUR_MOUSE_ON_UI and MOUSE_UNIT_INTERACTIVE, and the mouse branches write them
 * back. A drag starts on MOUSE_DOWN over a panel and ends on MOUSE_UP. While it lasts, keys and
 * scroll move the dragged unit in depth instead of the camera. Update runs each frame and copies
 * the hovered unit to the level-of-detail hub through curLeader.
 */
using CalreRexFramework;
using AlriZo;
using AlriZo.External;
using UnityEngine;

namespace AlriZo{
    public class InteractiveCtrl : MonoBehaviour
    {
        /// <summary>
        /// Used only by Update and set separately from the leader parameter; Update needs it
        /// assigned.
        /// </summary>
        public CoreController curLeader;
        public void ReceiveMessage(BaseEvent inMessage,BaseManager sender,CoreController leader){
            // After a load, all interaction statuses return to IDLE and the camera is reset with
            // rotation enabled.
            if(inMessage.msgName=="TZ_DATA_LOAD_OVER"){
                leader.statusData.SetStatus("MOUSE_UNIT_INTERACTIVE","IDLE");
                leader.statusData.SetStatus("MOUSE_CAMERA_INTERACTIVE","IDLE");
                leader.statusData.SetStatus("CUR_CURSOR_ICON","IDLE");
                leader.cameraHub.SetCamArgu();
                leader.cameraHub.ResetPos();
                leader.cameraHub.SetCamRotateStatus(true);
            }
            else if(inMessage.msgName=="KEY_UP"){
                // Ignored while any panel is open. During a drag, "up" moves the hovered unit
                // along depth with moveDir -1 and "down" with +1; outside a drag, the key moves
                // the camera.
                var tempEvent=(inMessage as KeyEvent);
                if(!leader.isPanelOn()){
                    if(leader.statusData.QueryStatus("CUR_CURSOR_ICON")=="ON_DRAG"){
                        if(tempEvent.keyValue=="up"&&leader.dataHub.curOnMetaUnit!=null){
                            leader.dataHub.curOnMetaUnit.frame.GetComponent<DragObject>().couldZMove=true;
                            leader.dataHub.curOnMetaUnit.frame.GetComponent<DragObject>().moveDir=-1f;
                        }
                        else if(tempEvent.keyValue=="down"&&leader.dataHub.curOnMetaUnit!=null){
                            leader.dataHub.curOnMetaUnit.frame.GetComponent<DragObject>().couldZMove=true;
                            leader.dataHub.curOnMetaUnit.frame.GetComponent<DragObject>().moveDir=1f;
                        }
                    }
                    else{
                        leader.camMoveHub.MoveUpDown(tempEvent.keyValue);
                    }
                }
            }
            else if(inMessage.msgName=="ARROW_BTN_TRIGGER"){
                // Unlike keys, the arrow buttons are blocked only by the detail, about and exit
                // panels, not by the create or edit panels.
                var tempEvent=(inMessage as TZUIEvent);
                if(leader.statusData.QueryStatus("CUR_OPEN_UI")!="DETAIL_PANEL_ON"
                    &&leader.statusData.QueryStatus("CUR_OPEN_UI")!="ABOUT_PANEL_ON"
                    &&leader.statusData.QueryStatus("CUR_OPEN_UI")!="EXIT_PANEL_ON")
                    leader.camMoveHub.MoveUpDown(tempEvent.keyValue);
            }
            else if(inMessage.msgName=="MOUSE_IO_UPDATE"){
                // Mouse position always reaches the camera rotator. Scroll zooms the camera
                // outside a drag. During a drag, negative scroll sets moveDir 1, positive sets -1,
                // both with moveRatio 10, and zero scroll changes nothing.
                leader.cameraHub.cameraRotate.curMouseX=leader.mouseHub.curMouseX;
                leader.cameraHub.cameraRotate.curMouseY=leader.mouseHub.curMouseY;
                if(leader.statusData.QueryStatus("CUR_OPEN_UI")!="DETAIL_PANEL_ON"
                    &&leader.statusData.QueryStatus("CUR_OPEN_UI")!="ABOUT_PANEL_ON"
                    &&leader.statusData.QueryStatus("CUR_OPEN_UI")!="EXIT_PANEL_ON"
                    &&leader.statusData.QueryStatus("CUR_MOUSE_ON_UI")!="EDIT_CREATE_PANEL"){
                    if(leader.statusData.QueryStatus("CUR_CURSOR_ICON")!="ON_DRAG"){
                        leader.cameraHub.cameraRotate.curScroll=leader.mouseHub.curScroll;
                    }
                    else if(leader.statusData.QueryStatus("CUR_CURSOR_ICON")=="ON_DRAG"){
                        if(leader.mouseHub.curScroll<0){
                            leader.dataHub.curOnMetaUnit.frame.GetComponent<DragObject>().couldZMove=true;
                            leader.dataHub.curOnMetaUnit.frame.GetComponent<DragObject>().moveDir=1f;
                            leader.dataHub.curOnMetaUnit.frame.GetComponent<DragObject>().moveRatio = 10f;
                        }
                        else if(leader.mouseHub.curScroll>0){
                            leader.dataHub.curOnMetaUnit.frame.GetComponent<DragObject>().couldZMove=true;
                            leader.dataHub.curOnMetaUnit.frame.GetComponent<DragObject>().moveDir=-1f;
                            leader.dataHub.curOnMetaUnit.frame.GetComponent<DragObject>().moveRatio = 10f;
                        }
                    }
                }
                // Copies the camera state back into cameraConfig on every update; the stored Y
                // offset is the negated target offset.
                leader.cameraHub.cameraRotate.isLeftDown=leader.mouseHub.isLeftHeldDown;
                leader.cameraConfig.CurDistance=leader.cameraHub.cameraRotate.currentDistance;
                leader.cameraConfig.CurOffsetY=-leader.cameraHub.cameraRotate.targetOffset.y;
                leader.cameraConfig.DegreeX=leader.cameraHub.cameraRotate.xDeg;
                leader.cameraConfig.DegreeY=leader.cameraHub.cameraRotate.yDeg;
            }
            else if(inMessage.msgName=="MOUSE_DOWN"){
                // A press while the cursor status is ON_PANEL starts a drag and stops camera
                // rotation. Otherwise rotation is enabled only when no main panel is open and all
                // four other statuses are IDLE.
                if(leader.statusData.QueryStatus("CUR_CURSOR_ICON")=="ON_PANEL"){
                    leader.cursorHub.ChangeCursor("ON_DRAG");
                    leader.statusData.SetStatus("CUR_CURSOR_ICON","ON_DRAG");
                    leader.statusData.SetStatus("MOUSE_UNIT_INTERACTIVE","ON_DRAG");
                    leader.cameraHub.SetCamRotateStatus(false);
                }
                else if(leader.statusData.isMainPanelOn()||leader.statusData.QueryStatus("CUR_MOUSE_ON_UI")!="IDLE"
                        ||leader.statusData.QueryStatus("MOUSE_ON_UNIT_NAME")!="IDLE"
                        ||leader.statusData.QueryStatus("MOUSE_UNIT_INTERACTIVE")!="IDLE"
                        ||leader.statusData.QueryStatus("CUR_CURSOR_ICON")!="IDLE")
                    {leader.cameraHub.SetCamRotateStatus(false);}
                else {leader.cameraHub.SetCamRotateStatus(true);}
                // Any open tooltip is closed on every mouse press.
                leader.tooltipHub.CloseTip();
            }
            else if(inMessage.msgName=="MOUSE_UP"){
                // Ends any drag, disables camera rotation and returns both interaction statuses to
                // IDLE.
                if (leader.statusData.QueryStatus("CUR_CURSOR_ICON")=="ON_DRAG"){
                    leader.cursorHub.ChangeCursor("IDLE");
                    leader.statusData.SetStatus("CUR_CURSOR_ICON","IDLE");
                }
                leader.cameraHub.SetCamRotateStatus(false);
                leader.statusData.SetStatus("MOUSE_UNIT_INTERACTIVE","IDLE");
                leader.statusData.SetStatus("MOUSE_CAMERA_INTERACTIVE","IDLE");
            }
            else if(inMessage.msgName=="MOUSE_ON_PANEL"){
		        // Stores the panel name carried in keyValue, which the MOUSE_IO_UPDATE check
		        // compares with "EDIT_CREATE_PANEL", and clears the hovered unit name.
		        var tempEvent=(inMessage as TZUIEvent);
                print("mouse on panel:"+tempEvent.keyValue);
                leader.statusData.SetStatus("CUR_MOUSE_ON_UI",tempEvent.keyValue);
                leader.statusData.SetStatus("MOUSE_ON_UNIT_NAME","IDLE");
            }
            else if(inMessage.msgName=="MOUSE_EXIT_PANEL"){
                print("mouse exit");
                leader.statusData.SetStatus("CUR_MOUSE_ON_UI","IDLE");
            }
            //UI Triggers
            else if(inMessage.msgName=="CLOSE_PANEL_TRIGGER"){
                // Turns off the camera effect that the about and exit buttons switch on.
                leader.statusData.SetStatus("CUR_MOUSE_ON_UI","IDLE");
                leader.cameraEffectHub.EffectCtrl(false);
            }
            //Multi-Language
            else if(inMessage.msgName=="LANGUAGE_BUTTON_TRIGGER"){
                leader.multiLanguageHub.SwitchLanguage();
            }
            //Switch Language Panel
            else if(inMessage.msgName=="SWITCH_TOOLTIP_LANGUAGE"){
                // Each tooltip text is looked up by the sender's current language, so the sender
                // must be the MultiLanguageHub.
                var languageHub=(sender as MultiLanguageHub);
                var nowLang=languageHub.nowLanguage.language;
                leader.tooltipHub.SetTip(languageHub.toolTipLanguage.createNodeTipText[nowLang],languageHub.toolTipLanguage.deleteNodeTipText[nowLang],languageHub.toolTipLanguage.editNodeTipText[nowLang],
                        languageHub.toolTipLanguage.createLinkTipText[nowLang],languageHub.toolTipLanguage.deleteLinkTipText[nowLang]);
            }
            else if(inMessage.msgName=="ABOUT_BUTTON_TRIGGER"){
                leader.cameraEffectHub.EffectCtrl(true);
            }
            else if(inMessage.msgName=="EXIT_BUTTON_TRIGGER"){
                leader.cameraEffectHub.EffectCtrl(true);
            }
            else if(inMessage.msgName=="SWITCH_THEME_COLOR"){
                // Stores the new theme colour and id from the sending StyleHub, then restyles all
                // units.
                var styleHub=(sender as StyleHub);
                leader.uIConfigHub.SetColorData(styleHub.themeColor,styleHub.themeID);
                
                leader.treeGenHub.UpdateUnitStyle();
            }
        }

        /// <summary>
        /// Runs every frame so the level-of-detail hub always sees the unit currently under the
        /// mouse.
        /// </summary>
        private void Update() {
            curLeader.nodeLODViewHub.curOnMetaUnit=curLeader.dataHub.curOnMetaUnit;
        }
    }
}
