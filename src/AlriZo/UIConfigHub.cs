/*
 * Recolors the program's panels from a theme held in uIConfigData, which stores eight colors as
 * hex strings. SetColorData copies the first eight entries of a nine-entry array into
 * uIConfigData, records the theme id and calls SetPanelColor. SetPanelColor parses the strings
 * into the Color fields through GetColor and then runs one setter per panel. Each setter assigns
 * one of the eight Color fields to groups of Text, Image, RawImage and TextMeshProUGUI references
 * wired in the inspector. A string that fails the hex check leaves its Color field at its previous
 * value, so the panels keep that part of the old theme.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CalreRexFramework;


namespace AlriZo
{
    /// <summary>
    /// UI参数配置hub
    /// </summary>
    public class UIConfigHub : BaseHub
    {
        #region 讲座面板
        /// <summary>
        /// 面板数据
        /// </summary>
        public UIConfigData uIConfigData;
        /// <summary>
        /// 面板标题
        /// </summary>
        public Text[] stylePanelTitle;
        /// <summary>
        /// 面板背景图
        /// </summary>
        public RawImage styleBG;
        /// <summary>
        /// 滑动条滑块图
        /// </summary>
        public Image[] styleSliderliderBG;
        /// <summary>
        /// 输入框图
        /// </summary>
        public Image[] styleTextBoxBG;
        /// <summary>
        /// 输入框文本
        /// </summary>
        public Text[] styleTextBoxText;
        /// <summary>
        /// 按钮图
        /// </summary>
        public Image[] styleDropdownBG;


        #endregion

        #region 讲座编辑面板
        /// <summary>
        /// 面板标题
        /// </summary> 
        public Text[] createEditPanelTitle;
        /// <summary>
        /// 面板背景图
        /// </summary>
        public Image[] createEditPanelBG;
        /// <summary>
        /// 输入框背景图
        /// </summary>
        public Image[] createEditPanelTextBoxBG;
        /// <summary>
        /// 按钮图
        /// </summary>
        public Image[] createEditPanelButtonBG;
        /// <summary>
        /// 按钮文本
        /// </summary>
        public Text[] createEditPanelButtonText;
        /// <summary>
        /// 输入框文本
        /// </summary>
        public Text[] createEditPanelTextBoxText;
        /// <summary>
        /// 输入框文本
        /// </summary>
        public TextMeshProUGUI[] createEditPanelTMPText;
        /// <summary>
        /// 下拉框背景图
        /// </summary>
        public Image createEditPanelDropdownBG;
        /// <summary>
        /// 滚动条条背景色
        /// </summary>
        public Image createEditPanelScrollbar;
        /// <summary>
        /// 滚动条背景色
        /// </summary>
        public Image createEditPanelScrollbarBG;

        #endregion

        #region 详细资料面板
        /// <summary>
        /// 面板背景图
        /// </summary>
        public RawImage[] detailPanelBG;
        /// <summary>
        /// 文本
        /// </summary>
        public TextMeshProUGUI[] detailPanelText;
        /// <summary>
        /// 滚动条条背景色
        /// </summary>
        public Image articleScrollbar;
        /// <summary>
        /// 滚动条背景色
        /// </summary>
        public Image articleScrollbarBG;
        #endregion

        #region 关于面板
        /// <summary>
        /// 面板背景图
        /// </summary>
        public Image aboutPanelBG;
        /// <summary>
        /// 文本
        /// </summary>
        public Text[] aboutPanelText;

        #endregion

        #region 退出面板
        /// <summary>
        /// 面板背景图
        /// </summary>
        public Image exitPanelBG;
        /// <summary>
        /// 文本
        /// </summary>
        public Text exitPanelText;

        #endregion


        #region UI颜色数据
        /// <summary>
        /// Parsed forms of uIConfigData's strings; each keeps its inspector or previous value until
        /// GetColor accepts a new string for it.
        /// </summary>
        public Color titleColor;
        public Color bGPanelColor;
        public Color textBoxBGColor;
        public Color textBoxTextColor;
        public Color buttonBGColor;
        public Color buttonTextColor;
        public Color scrollbarColor;
        public Color scrollbarBGColor;
        #endregion
        // Start is called before the first frame update
        void Start()
        {

        }

        /// <summary>
        /// 设置面板颜色
        /// </summary>
        public void SetPanelColor()
        {
            // With no uIConfigData the setters still run, applying whatever the Color fields
            // already hold.
            if (uIConfigData != null)
                GetColor();
            // The setters read Length on every array and assign the single images without null
            // checks, except the scrollbars. So all arrays, even empty ones, and the non-scrollbar
            // images must be assigned.
            SetStylePanelColor();
            SetCreateEditPanelColor();
            SetDetailPanelColor();
            SetAboutPanelColor();
            SetExitPanelColor();
        }
        /// <summary>
        /// 提取面板颜色
        /// </summary>
        public void GetColor()
        {
            // Each block accepts only '#' plus eight hex digits, e.g. #1E2A38FF. On the first
            // non-hex character the loop breaks before TryParseHtmlString runs, so that field
            // keeps its old color. The string must be non-null, since Length is read first.
            if (uIConfigData.titleColor.Length == 9 && uIConfigData.titleColor.StartsWith("#"))
            {
                char[] ch = uIConfigData.titleColor.ToCharArray();
                for (int i = 1; i < uIConfigData.titleColor.Length; i++)
                {
                    if ((ch[i] < '0' || ch[i] > '9') && (ch[i] < 'a' || ch[i] > 'f') && (ch[i] < 'A' || ch[i] > 'F')) break;
                    // Only reached when indexes 1 to 8 were all hex.
                    if (i == uIConfigData.titleColor.Length - 1)
                    {
                        ColorUtility.TryParseHtmlString(uIConfigData.titleColor, out titleColor);
                    }
                }

            }
            if (uIConfigData.bGPanelColor.Length == 9 && uIConfigData.bGPanelColor.StartsWith("#"))
            {
                char[] ch = uIConfigData.bGPanelColor.ToCharArray();
                for (int i = 1; i < uIConfigData.bGPanelColor.Length; i++)
                {
                    if ((ch[i] < '0' || ch[i] > '9') && (ch[i] < 'a' || ch[i] > 'f') && (ch[i] < 'A' || ch[i] > 'F')) break;
                    if (i == uIConfigData.bGPanelColor.Length - 1)
                    {
                        ColorUtility.TryParseHtmlString(uIConfigData.bGPanelColor, out bGPanelColor);
                    }
                }

            }
            if (uIConfigData.textBoxBGColor.Length == 9 && uIConfigData.textBoxBGColor.StartsWith("#"))
            {
                char[] ch = uIConfigData.textBoxBGColor.ToCharArray();
                for (int i = 1; i < uIConfigData.textBoxBGColor.Length; i++)
                {
                    if ((ch[i] < '0' || ch[i] > '9') && (ch[i] < 'a' || ch[i] > 'f') && (ch[i] < 'A' || ch[i] > 'F')) break;
                    if (i == uIConfigData.textBoxBGColor.Length - 1)
                    {
                        ColorUtility.TryParseHtmlString(uIConfigData.textBoxBGColor, out textBoxBGColor);
                    }
                }

            }
            if (uIConfigData.textBoxTextColor.Length == 9 && uIConfigData.textBoxTextColor.StartsWith("#"))
            {
                char[] ch = uIConfigData.textBoxTextColor.ToCharArray();
                for (int i = 1; i < uIConfigData.textBoxTextColor.Length; i++)
                {
                    if ((ch[i] < '0' || ch[i] > '9') && (ch[i] < 'a' || ch[i] > 'f') && (ch[i] < 'A' || ch[i] > 'F')) break;
                    if (i == uIConfigData.textBoxTextColor.Length - 1)
                    {
                        ColorUtility.TryParseHtmlString(uIConfigData.textBoxTextColor, out textBoxTextColor);
                    }
                }

            }
            // uIConfigData.buttoonBGColor is parsed into buttonBGColor.
            if (uIConfigData.buttoonBGColor.Length == 9 && uIConfigData.buttoonBGColor.StartsWith("#"))
            {
                char[] ch = uIConfigData.buttoonBGColor.ToCharArray();
                for (int i = 1; i < uIConfigData.buttoonBGColor.Length; i++)
                {
                    if ((ch[i] < '0' || ch[i] > '9') && (ch[i] < 'a' || ch[i] > 'f') && (ch[i] < 'A' || ch[i] > 'F')) break;
                    if (i == uIConfigData.buttoonBGColor.Length - 1)
                    {
                        ColorUtility.TryParseHtmlString(uIConfigData.buttoonBGColor, out buttonBGColor);
                    }
                }

            }
            if (uIConfigData.buttonTextColor.Length == 9 && uIConfigData.buttonTextColor.StartsWith("#"))
            {
                char[] ch = uIConfigData.buttonTextColor.ToCharArray();
                for (int i = 1; i < uIConfigData.buttonTextColor.Length; i++)
                {
                    if ((ch[i] < '0' || ch[i] > '9') && (ch[i] < 'a' || ch[i] > 'f') && (ch[i] < 'A' || ch[i] > 'F')) break;
                    if (i == uIConfigData.buttonTextColor.Length - 1)
                    {
                        ColorUtility.TryParseHtmlString(uIConfigData.buttonTextColor, out buttonTextColor);
                    }
                }

            }
            if (uIConfigData.scrollbarColor.Length == 9 && uIConfigData.scrollbarColor.StartsWith("#"))
            {
                char[] ch = uIConfigData.scrollbarColor.ToCharArray();
                for (int i = 1; i < uIConfigData.scrollbarColor.Length; i++)
                {
                    if ((ch[i] < '0' || ch[i] > '9') && (ch[i] < 'a' || ch[i] > 'f') && (ch[i] < 'A' || ch[i] > 'F')) break;
                    if (i == uIConfigData.scrollbarColor.Length - 1)
                    {
                        ColorUtility.TryParseHtmlString(uIConfigData.scrollbarColor, out scrollbarColor);
                    }
                }

            }
            // The eight checks are independent, so a theme with some bad strings updates only the
            // fields whose strings pass.
            if (uIConfigData.scrollbarBGColor.Length == 9 && uIConfigData.scrollbarBGColor.StartsWith("#"))
            {
                char[] ch = uIConfigData.scrollbarBGColor.ToCharArray();
                for (int i = 1; i < uIConfigData.scrollbarBGColor.Length; i++)
                {
                    if ((ch[i] < '0' || ch[i] > '9') && (ch[i] < 'a' || ch[i] > 'f') && (ch[i] < 'A' || ch[i] > 'F')) break;
                    if (i == uIConfigData.scrollbarBGColor.Length - 1)
                    {
                        ColorUtility.TryParseHtmlString(uIConfigData.scrollbarBGColor, out scrollbarBGColor);
                    }
                }
            }

        }

        /// <summary>
        /// 设置style面板颜色
        /// </summary>
        public void SetStylePanelColor()
        {
            // Every element of these arrays must be non-null, as each is assigned without a check.
            if (stylePanelTitle.Length != 0)
                for (int i = 0; i < stylePanelTitle.Length; i++)
                {
                    stylePanelTitle[i].color = titleColor;
                }
            // styleBG has no null check and must be assigned.
            styleBG.color = bGPanelColor;
            // Dropdown backgrounds here share the panel background color, not buttonBGColor.
            if (styleDropdownBG.Length != 0)
                for (int i = 0; i < styleDropdownBG.Length; i++)
                {
                    styleDropdownBG[i].color = bGPanelColor;
                }
            // Slider images use the input-box background color.
            if (styleSliderliderBG.Length != 0)
                for (int i = 0; i < styleSliderliderBG.Length; i++)
                {  styleSliderliderBG[i].color = textBoxBGColor;
                }
            if (styleTextBoxBG.Length != 0)
                for (int i = 0; i < styleTextBoxBG.Length; i++)
                {
                    styleTextBoxBG[i].color = textBoxBGColor;
                }
            if (styleTextBoxText.Length != 0)
                for (int i = 0; i < styleTextBoxText.Length; i++)
                {
                    styleTextBoxText[i].color = textBoxTextColor;
                }
        }

        /// <summary>
        /// 设置讲座编辑面板颜色
        /// </summary>
        public void SetCreateEditPanelColor()
        {
            // This panel is the only one that uses buttonBGColor and buttonTextColor.
            if (createEditPanelTitle.Length != 0)
                for (int i = 0; i < createEditPanelTitle.Length; i++)
                {
                    createEditPanelTitle[i].color = titleColor;
                }
            if (createEditPanelBG.Length != 0)
                for (int i = 0; i < createEditPanelBG.Length; i++)
                {
                    createEditPanelBG[i].color = bGPanelColor;
                }
            if (createEditPanelTextBoxBG.Length != 0)
                for (int i = 0; i < createEditPanelTextBoxBG.Length; i++)
                {
                    createEditPanelTextBoxBG[i].color = textBoxBGColor;
                }
            if (createEditPanelTextBoxText.Length != 0)
                for (int i = 0; i < createEditPanelTextBoxText.Length; i++)
                {
                    createEditPanelTextBoxText[i].color = textBoxTextColor;
                }
            // TextMeshPro input text gets the same color as the legacy Text inputs.
            if (createEditPanelTMPText.Length != 0)
                for (int i = 0; i < createEditPanelTMPText.Length; i++)
                {
                    createEditPanelTMPText[i].color = textBoxTextColor;
                }
            if (createEditPanelButtonBG.Length != 0)
                for (int i = 0; i < createEditPanelButtonBG.Length; i++)
                {
                    createEditPanelButtonBG[i].color = buttonBGColor;
                }
            if (createEditPanelButtonText.Length != 0)
                for (int i = 0; i < createEditPanelButtonText.Length; i++)
                {
                    createEditPanelButtonText[i].color = buttonTextColor;
                }
            // Required, unlike the two scrollbar images below, which are skipped when unassigned.
            createEditPanelDropdownBG.color = bGPanelColor;

            if (createEditPanelScrollbar != null)
                createEditPanelScrollbar.color = scrollbarColor;
            if (createEditPanelScrollbarBG != null)
                createEditPanelScrollbarBG.color = scrollbarBGColor;

        }

        /// <summary>
        /// 设置详细资料面板颜色
        /// </summary>
        public void SetDetailPanelColor()
        {
            // Detail panel backgrounds are RawImages and get the panel background color.
            if (detailPanelBG.Length != 0)
                for (int i = 0; i < detailPanelBG.Length; i++)
                {
                    detailPanelBG[i].color = bGPanelColor;
                }
            // Detail text takes titleColor, not textBoxTextColor.
            if (detailPanelText.Length != 0)
                for (int i = 0; i < detailPanelText.Length; i++)
                {
                    detailPanelText[i].color = titleColor;
                }
            // Article scrollbar images are optional.
            if (articleScrollbar != null)
                articleScrollbar.color = scrollbarColor;
            if (articleScrollbarBG != null)
                articleScrollbarBG.color = scrollbarBGColor;
        }

        /// <summary>
        /// 设置关于面板颜色
        /// </summary>
        public void SetAboutPanelColor()
        {
            // aboutPanelBG must be assigned; its text uses titleColor.
            aboutPanelBG.color = bGPanelColor;
            if (aboutPanelText.Length != 0)
                for (int i = 0; i < aboutPanelText.Length; i++)
                {
                    aboutPanelText[i].color = titleColor;
                }
        }

        /// <summary>
        /// 设置退出面板颜色
        /// </summary>
        public void SetExitPanelColor()
        {
            // Both exit panel references must be assigned; the text uses titleColor.
            exitPanelBG.color = bGPanelColor;
            exitPanelText.color = titleColor;
        }

        /// <summary>
        /// Entry order: 0 panel background, 1 title, 2 input background, 3 input text, 4 button
        /// background, 5 button text, 6 scrollbar, 7 scrollbar background. Entry 8 is required for
        /// the length check but not read. uIConfigData must be assigned, as it is used without a
        /// null check.
        /// </summary>
        public void SetColorData(string[] color,int id)
        {
            // An array of any other length changes no colors, but the id below is still stored; an
            // eight-entry array records the id while the panels keep their old colors.
            if (color.Length == 9)
            {
                uIConfigData.bGPanelColor = color[0];
                uIConfigData.titleColor = color[1];
                uIConfigData.textBoxBGColor = color[2];
                uIConfigData.textBoxTextColor = color[3];
                uIConfigData.buttoonBGColor = color[4];
                uIConfigData.buttonTextColor = color[5];
                uIConfigData.scrollbarColor = color[6];
                uIConfigData.scrollbarBGColor = color[7];
                // The new strings only take effect where they pass GetColor's hex check.
                SetPanelColor();
            }
            uIConfigData.themeId = id;
        }
    }

}
