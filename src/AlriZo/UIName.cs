/*
 * String constants for UI names: panels, edit panel variants, curve types, buttons and an idle
 * value. Some values differ from their constant names. The edit panel values are "Article",
 * "Image", "Video" and "Webpage", and the curve values are "far", "near" and "linear". Code that
 * matches on these must compare against the values, not the names.
 */
using UnityEngine;

namespace AlriZo
{
    public class UIName
    {
        public const string ABOUT_PANEL = "ABOUT_PANEL";
        public const string DETAIL_PANEL = "DETAIL_PANEL";
        public const string EDIT_CREATE_PANEL = "EDIT_CREATE_PANEL";
        public const string STYLE_PANEL = "STYLE_PANEL";
        public const string EXIT_PANEL = "EXIT_PANEL";
        public const string ARTICLE_EDOT_CREATE_PANEL = "Article";
        public const string IMAGE_EDIT_CREATE_PANEL = "Image";
        public const string VIDEO_EDIT_CREATE_PANEL = "Video";
        public const string WEBPAGE_EDIT_CREATE_PANEL = "Webpage";
        public const string CURVE_FIRST_TYPE = "far";
        public const string CURVE_SECOND_TYPE = "near";
        public const string CURVE_THIRD_TYPE = "linear";
        public const string OpenFileButton = "OpenFileButton";
        public const string SaveFileButton = "SaveFileButton";
        public const string BackgroundMusicButton = "BackgroundMusicButton";
        public const string StyleButton = "StyleButton";
        public const string UpArrowButton = "UpArrowButton";
        public const string DownArrowButton = "DownArrowButton";
        public const string ResetButton = "ResetButton";
        public const string IDLE = "IDLE";
    }
}
