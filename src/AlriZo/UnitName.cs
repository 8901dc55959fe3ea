/*
 * String constants for scene object names, such as the icons, a front image and a frame, plus
 * NOT_HIT. Most values differ from their constant names; for example, ICON_ADD is "Icon_Add", so
 * comparisons must use these constants.
 */
using UnityEngine;

namespace AlriZo
{
    public class UnitName
    {
        public const string CameraHitPlane = "CameraHitPlane";
        public const string ICON_ADD = "Icon_Add";
        public const string ICON_DEL = "Icon_Del";
        public const string ICON_EDIT = "Icon_Edit";
        public const string ICON_LINK = "Icon_Link";
        public const string FRONT_IMG = "FrontImg";
        public const string FRAME = "Frame";
        public const string NOT_HIT = "NOT_HIT";
    }
}
