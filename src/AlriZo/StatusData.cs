/*
 * UIStatus: every ui status
 * human-readable functional description
 * UI here just mean UI
 * the scene game object is a unit
 */

using UnityEngine;

namespace AlriZo{
    /// <summary>
    /// Holds four status objects and maps six key constants onto their string fields. QueryStatus
    /// reads a field for a key and returns "" for any other key. SetStatus writes the field for a
    /// key and ignores unknown keys. The same constants serve as keys for both methods.
    /// </summary>
    public class StatusData : MonoBehaviour
    {
        /* track the current working status */
        public UIStatus uiStatus;
        /* track the status of individual units */
        public UnitStatus unitStatus;
        /* camera status */
        public CameraStatus cameraStatus;
        /* cursor display on / off and which icon*/
        public CursorStatus cursorStatus;

        /// <summary>
        /// Keys for the open panel and the UI under the mouse. Both are stored in uiStatus.
        /// </summary>
        public const string CUR_OPEN_UI = "CUR_OPEN_UI";
        public const string CUR_MOUSE_ON_UI = "CUR_MOUSE_ON_UI";
        /// <summary>
        /// Keys for unitStatus's name and interactive fields. Both fields are strings, not bools.
        /// </summary>
        public const string MOUSE_ON_UNIT_NAME = "MOUSE_ON_UNIT_NAME";
        public const string MOUSE_UNIT_INTERACTIVE = "MOUSE_UNIT_INTERACTIVE";
        /// <summary>
        /// Key for the camera's mouse-interaction field, and below it the key for the cursor icon
        /// status.
        /// </summary>
        public const string MOUSE_CAMERA_INTERACTIVE = "MOUSE_CAMERA_INTERACTIVE";
        public const string CUR_CURSOR_ICON = "CUR_CURSOR_ICON";

        public string QueryStatus(string inQueryStatus)
        {
            if (inQueryStatus == CUR_OPEN_UI)
            {
                return uiStatus.curOpenUI;
            }
            else if(inQueryStatus == CUR_MOUSE_ON_UI)
            {
                return uiStatus.curMouseOnUI;
            }
            else if(inQueryStatus == MOUSE_ON_UNIT_NAME)
            {
                return unitStatus.mouseOnUnitName;
            }
            else if(inQueryStatus == MOUSE_UNIT_INTERACTIVE)
            {
                return unitStatus.mouseUnitInteractive;
            }
            else if(inQueryStatus == MOUSE_CAMERA_INTERACTIVE)
            {
                return cameraStatus.mouseCameraInteractive;
            }
            else if (inQueryStatus == CUR_CURSOR_ICON)
            {
                return cursorStatus.curStatus;
            }
            // An unknown key gives an empty string, not null.
            return "";
        }

        public bool isMainPanelOn()
        {
            // Only these three panel values count as the main panel. Any other curOpenUI,
            // including null, returns false.
            if(uiStatus.curOpenUI == "DETAIL_PANEL_ON" ||
                uiStatus.curOpenUI == "EXIT_PANEL_ON" ||
                uiStatus.curOpenUI == "ABOUT_PANEL_ON")
            {
                return true;
            }
            return false;
        }

        public void SetStatus(string statusType, string inStatus)
        {
            /* 
             * statusType: UIStatus, UnitStatus, ...
             * inStatus: "DETAIL_PANEL_ON", "EXIT_PANEL_ON", ...
             */
            if(statusType == CUR_OPEN_UI)
            {
                // The value is stored as given. No check limits it to known panel names.
                uiStatus.curOpenUI = inStatus;
            }
            else if(statusType == CUR_MOUSE_ON_UI)
            {
                uiStatus.curMouseOnUI = inStatus;
            }
            else if(statusType == MOUSE_ON_UNIT_NAME)
            {
                unitStatus.mouseOnUnitName = inStatus;
            }else if(statusType == MOUSE_UNIT_INTERACTIVE)
            {
                unitStatus.mouseUnitInteractive = inStatus;
            }
            else if(statusType == MOUSE_CAMERA_INTERACTIVE)
            {
                cameraStatus.mouseCameraInteractive = inStatus;
            }
            else if (statusType == CUR_CURSOR_ICON)
            {
                cursorStatus.curStatus = inStatus;
            }
        }
    }
}
