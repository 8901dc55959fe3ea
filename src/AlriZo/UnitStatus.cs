/*
 * Four components each pair string state constants with mutable fields that hold the current
 * state: camera interaction, cursor state, UI panels and unit interaction. The fields are plain
 * strings, so they accept any value. Only CursorStatus starts at one of its own constants, IDLE;
 * the other fields start empty.
 */
using UnityEngine;

namespace AlriZo
{
    public class CameraStatus : MonoBehaviour
    {
        /// <summary>
        /// IDLE and ON_DRAG carry the same strings in several of these types, so a value set
        /// through one type's constant compares equal to the same-named constant of another.
        /// </summary>
        public const string ON_DRAG = "ON_DRAG";
        public const string IDLE = "IDLE";
        public string mouseCameraInteractive = "";
    }
    public class CursorStatus : MonoBehaviour
    {
        public const string ON_PANEL = "ON_PANEL";
        public const string ON_DRAG = "ON_DRAG";
        public const string ON_CLICK = "ON_CLICK";
        public const string ON_IMAGE_VIEW = "ON_IMAGE_VIEW";
        public const string ON_IMAGE_FORBID = "ON_IMAGE_FORBID";
        public const string IDLE = "IDLE";
        public string curStatus = IDLE;
    }
    public class UIStatus : MonoBehaviour
    {
        public const string CREATE_PANEL_ON = "CREATE_PANEL_ON";
        public const string EDIT_PANEL_ON = "EDIT_PANEL_ON";
        public const string STYLE_PANEL_ON = "STYLE_PANEL_ON";
        public const string DETAIL_PANEL_ON = "DETAIL_PANEL_ON";
        public const string ABOUT_PANEL_ON = "ABOUT_PANEL_ON";
        public const string EXIT_PANEL_ON = "EXIT_PANEL_ON";
        public const string INTERACTIVE_ON = "INTERACTIVE_ON";
        public const string IDLE = "IDLE";
        /// <summary>
        /// Two independent fields: the UI under the mouse and the UI currently open.
        /// </summary>
        public string curMouseOnUI = "";
        public string curOpenUI = "";
    }
    public class UnitStatus : MonoBehaviour
    {
        public const string ON_LINK_LINE_CREATE = "ON_LINK_LINE_CREATE";
        public const string ON_DRAG = "ON_DRAG";
        public const string ON_VIEW = "ON_VIEW";
        public const string IDLE = "IDLE";
        /// <summary>
        /// Two independent fields: the name of the unit under the mouse and the current interaction
        /// with a unit.
        /// </summary>
        public string mouseOnUnitName = "";
        public string mouseUnitInteractive = "";
    }

}
