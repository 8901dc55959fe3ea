/*
 * Defines three BaseEvent subclasses whose string constants name the messages that hubs and
 * controllers post and match on msgName. TZIOEvenet and TZTreeEvent carry only a name and a
 * sender. TZUIEvent adds an optional keyValue string with extra detail. Every constant's value
 * equals its own name, so a message can be recognised from its string alone.
 */
using UnityEngine;
using CalreRexFramework;
namespace AlriZo
{
    public class TZIOEvenet : BaseEvent
    {
        //构造函数、添加事件
        public const string MOUSE_IO_UPDATE = "MOUSE_IO_UPDATE";
        /// <summary>
        /// Writes msgName and sender again after the base constructor, so they hold the passed
        /// values whatever the base does with them.
        /// </summary>
        public TZIOEvenet(string inMsg, BaseManager inSender)
            : base(inMsg, inSender)
        {
            this.msgName = inMsg;
            this.sender = inSender;
        }
    }
    public class TZTreeEvent : BaseEvent
    {
        //构造函数、添加事件
        public const string TZ_DATA_LOAD_OVER = "TZ_DATA_LOAD_OVER";
        /// <summary>
        /// Same construction as TZIOEvenet, for tree data messages such as TZ_DATA_LOAD_OVER.
        /// </summary>
        public TZTreeEvent(string inMsg, BaseManager inSender)
            : base(inMsg, inSender)
        {
            this.msgName = inMsg;
            this.sender = inSender;
        }
    }

    /// <summary>
    /// Messages are matched by string value, so a new constant needs a value that no other message
    /// uses. Otherwise two events would be handled as one.
    /// </summary>
    public class TZUIEvent : BaseEvent
    {
        public const string PLANE_CLICK = "PLANE_CLICK";
        public const string PLANE_DRAG = "PLANE_DRAG";
        public const string PLANE_DRAG_TIP = "PLANE_DRAG_TIP";
        public const string PLANE_MOUSE_LEAVE = "PLANE_MOUSE_LEAVE";
        public const string PLANE_MOUSE_ENTER = "PLANE_MOUSE_ENTER";
        public const string PLANE_RELEASE = "PLANE_RELEASE";
        public const string DEL_NODE_TEST_TRIGGER = "DEL_NODE_TEST_TRIGGER";
        public const string DEL_NODE_TRIGGER = "DEL_NODE_TRIGGER";
        public const string DEL_NODE_REL_TRIGGER = "DEL_NODE_REL_TRIGGER";
        public const string EDIT_NODE_TRIGGER = "EDIT_NODE_TRIGGER";
        public const string UPDATE_NODE_RELATION = "UPDATE_NODE_RELATION";
        public const string CREATE_NODE = "CREATE_NODE";
        public const string CLEAN_TREE = "CLEAN_TREE";
        public const string RESET_TREE = "RESET_TREE";
        public const string SAVE_XML = "SAVE_XML";
        public const string LOAD_TREE_TRIGGER = "LOAD_TREE_TRIGGER";
        

        /// <summary>
        /// Constants for hovering, viewing details and link icons.
        /// </summary>
        public const string PLANE_MOUSE_OVER_PREVIEW = "PLANE_MOUSE_OVER_PREVIEW";
        public const string PLANE_VIEW_DETAIL = "PLANE_VIEW_DETAIL";
        public const string LINK_ICON_CLICK = "LINK_ICON_CLICK";
        public const string LINK_ICON_ON = "LINK_ICON_ON";
        public const string VIEW_DETAIL = "VIEW_DETAIL";
        public const string ON_CREATE_LINK = "ON_CREATE_LINK";
        public const string ON_DEL_LINK = "ON_DEL_LINK";

        /// <summary>
        /// Constants for the add, edit and delete icons on a node.
        /// </summary>
        public const string ADD_ICON_CLICK = "ADD_ICON_CLICK";
        public const string ON_ICON_ADD = "ON_ICON_ADD";
        public const string EDIT_ICON_CLICK = "EDIT_ICON_CLICK";
        public const string DEL_ICON_CLICK = "DEL_ICON_CLICK";

        /// <summary>
        /// Constants for panel, button and mouse-over-panel actions.
        /// </summary>
        public const string NODE_CREATE_PANEL_CLOSE = "NODE_CREATE_PANEL_CLOSE";
        public const string CHILD_VISIBLE_TOOGLE = "CHILD_VISIBLE_TOOGLE";
        public const string DETAIL_PANEL_ON = "DETAIL_PANEL_ON";
        public const string DETAIL_PANEL_OFF = "DETAIL_PANEL_OFF";
        public const string BUTTON_LOAD_TREE = "BUTTON_LOAD_TREE";
        public const string BUTTON_SAVE_TREE = "BUTTON_SAVE_TREE";
        public const string MUTE_TRIGGER = "MUTE_TRIGGER";
        public const string EDIT_BUTTON_TRIGGER = "EDIT_BUTTON_TRIGGER";
        public const string CREATE_BUTTON_TRIGGER = "CREATE_BUTTON_TRIGGER";
        public const string STYLE_BUTTON_TRIGGER = "STYLE_BUTTON_TRIGGER";
        public const string STYLE_LINE_UPDATE = "STYLE_LINE_UPDATE";
        public const string VIDEO_PLAY_TRIGGER = "VIDEO_PLAY_TRIGGER";
        public const string CLOSE_PANEL_TRIGGER = "CLOSE_PANEL_TRIGGER";
        public const string MOUSE_ON_PANEL = "MOUSE_ON_PANEL";
        public const string MOUSE_DOWN_PANEL = "MOUSE_DOWN_PANEL";
        public const string MOUSE_EXIT_PANEL = "MOUSE_EXIT_PANEL";

        /// <summary>
        /// Constants for the about and arrow buttons and for picture upload and open.
        /// </summary>
        public const string ABOUT_BUTTON_TRIGGER = "ABOUT_BUTTON_TRIGGER";
        public const string ARROW_BTN_TRIGGER = "ARROW_BTN_TRIGGER";
        public const string UPLOAD_PICTURE_TRIGGER = "UPLOAD_PICTURE_TRIGGER";
        public const string OPEN_PICTURE_TRIGGER = "OPEN_PICTURE_TRIGGER";

        /// <summary>
        /// Constants for panel switching, language, tooltip, exit and theme actions;
        /// MultiLanguageHub posts SWITCH_TOOLTIP_LANGUAGE.
        /// </summary>
        public const string SWITCH_EDIT_CREATE_PANEL = "SWITCH_EDIT_CREATE_PANEL";
        public const string LANGUAGE_BUTTON_TRIGGER = "LANGUAGE_BUTTON_TRIGGER";
        public const string SWITCH_TOOLTIP_LANGUAGE = "SWITCH_TOOLTIP_LANGUAGE";
        public const string EXIT_BUTTON_TRIGGER = "EXIT_BUTTON_TRIGGER";
        public const string SWITCH_THEME_COLOR = "SWITCH_THEME_COLOR";

        /// <summary>
        /// Stays empty unless the constructor is given keyInfo.
        /// </summary>
        public string keyValue = "";
        //构造函数、添加事件
        public TZUIEvent(string inMsg, BaseManager inSender, string keyInfo = "")
            : base(inMsg, inSender)
        {
            this.msgName = inMsg;
            this.sender = inSender;
            this.keyValue = keyInfo;
        }
    }

}
