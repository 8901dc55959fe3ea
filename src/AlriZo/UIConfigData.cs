using UnityEngine;

namespace AlriZo
{
    /// <summary>
    /// The panel colours of the current theme, each "#RRGGBBAA", and the theme's index in the
    /// style panel's theme list. One object is shared by the hubs that read or save the theme.
    /// </summary>
    public class UIConfigData : MonoBehaviour
    {
        public string titleColor;
        public string bGPanelColor;
        public string textBoxBGColor;
        public string textBoxTextColor;
        public string buttoonBGColor;
        public string buttonTextColor;
        public string scrollbarColor;
        public string scrollbarBGColor;
        public int themeId;

        /// <summary>
        /// Puts the theme back to the first one in the list; the colours follow when that theme is
        /// switched to.
        /// </summary>
        public void ResetData()
        {
            themeId = 0;
        }
    }
}
