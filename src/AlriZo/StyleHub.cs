/*
 * Drives a line-style settings panel whose sliders, dropdowns and color input edit the shared
 * treeVisualData and its curveConfig; several edits also post a STYLE_LINE_UPDATE message through
 * the base hub. Start registers every listener and sets the slider ranges from stylePanelData, and
 * Init then pushes treeVisualData's current values into the controls. Unity UI controls fire
 * onValueChanged when code sets a value or text that differs from the current one. So Init,
 * SetLineValue, SetLineColor and SetArcType reach the same private listeners that user edits do,
 * and the data follows the controls. SwitchThemeColor picks a comma-separated theme string and
 * feeds its line color through that same path.
 */
using UnityEngine;
using UnityEngine.UI;
using CalreRexFramework;

namespace AlriZo
{
    public class StyleHub : BaseHub
    {
        public TreeVisualData treeVisualData;
        public StylePanelData stylePanelData;
        public GameObject stylePanel;
        public GameObject colorPanel;
        public Button closeButton;
        public Button chooseColorButton;
        public Slider layerRangeSlider;
        public Slider layerHeightSlider;
        public Slider lineRadiusSlider;
        public Slider curveNodeSlider;
        public Dropdown arcTypeDropdown;
        public Dropdown themeDropdown;
        public InputField lineColorInputField;
        public Image showColorImage;
        /// <summary>
        /// Last color that passed the hex check in LineColorUpdate; ShowColorPanel seeds the picker
        /// with it.
        /// </summary>
        public Color lineColor;
        /// <summary>
        /// These three mirror their sliders cast to int, so a slider at 3.7 stores 3 here and in
        /// treeVisualData.
        /// </summary>
        public int lineLayerRangeValue;
        public int lineLayerHeightValue;
        public int lineCurveNodeLenValue;
        /// <summary>
        /// Name of the selected curve type as returned by GetArcType: far, near or linear.
        /// </summary>
        public string curveTypeText;
        public float lineRadiusValue;

        [Header("以','为分割填入6个长度为9字符串，第1个为面板背景色，2标题文本颜色，3输入框等UI背景色，4输入框等UI文本颜色，5按钮背景色，6按钮文本颜色,7文本滚动条色，8文本滚动条背景色,9线条颜色")]
        public string[] themeColor;
        public string themeWhite, themeDrakBlue, themeBlack;
        /// <summary>
        /// Index last passed to SwitchThemeColor.
        /// </summary>
        public int themeID;
        // Start is called before the first frame update
        void Start()
        {
            //添加点击监听事件
            closeButton.onClick.AddListener(CloseStylePanel);
            chooseColorButton.onClick.AddListener(ShowColorPanel);
            layerRangeSlider.onValueChanged.AddListener(LayerRangeUpdate);
            layerHeightSlider.onValueChanged.AddListener(LayerHeightUpdate);
            lineRadiusSlider.onValueChanged.AddListener(LineRadiusUpdate);
            curveNodeSlider.onValueChanged.AddListener(CurveNodeUpdate);
            arcTypeDropdown.onValueChanged.AddListener(SwitchArcType);
            lineColorInputField.onValueChanged.AddListener(LineColorUpdate);
            themeDropdown.onValueChanged.AddListener(SwitchThemeColor);
            // Ranges are set after the listeners are added, so a slider whose current value falls
            // outside the new range is clamped and reports the clamped value through its listener;
            // curveNodeSlider keeps the range it was given elsewhere.
            lineRadiusSlider.minValue = stylePanelData.defaultLineRadiusRange.x;
            lineRadiusSlider.maxValue = stylePanelData.defaultLineRadiusRange.y;
            layerRangeSlider.minValue = stylePanelData.defaultLayerRangeRange.x;
            layerRangeSlider.maxValue = stylePanelData.defaultLayerRangeRange.y;
            layerHeightSlider.minValue = stylePanelData.defaultLayerHeightRange.x;
            layerHeightSlider.maxValue = stylePanelData.defaultLayerHeightRange.y;
        }

        public void Init()
        {
            // Call after Start, so that the listeners and ranges exist. Each setter changes a
            // control, and its listener writes the control's value back into treeVisualData. A
            // value outside a slider's range is clamped first, so with a range of 1 to 20 a stored
            // layerHeight of 50 comes back as 20.
            SetLineValue(
                treeVisualData.layerHeight,
                treeVisualData.layerRange,
                treeVisualData.curveConfig.lineRadius,
                treeVisualData.curveConfig.curveNodeLen
            );
            SetLineColor(treeVisualData.curveConfig.lineColor);
            SetArcType(treeVisualData.curveConfig.curveType);
        }

        /// <summary>
        /// 设置线条范围滑动条滑动数值范围
        /// </summary>
        /// <param name="RadiusMaxValue">半径最大值</param>
        /// <param name="RadiusMinValue">半径最小值</param>
        /// <param name="LayerHeightMaxValue">层高最大值</param>
        /// <param name="LayerHeightMinValue">层高最小值</param>
        /// <param name="LayerRangeMaxValue">层宽最大值</param>
        /// <param name="LayerRangeMinValue">层宽最小值</param>
        public void SetLineRange(
            float RadiusMaxValue,
            float RadiusMinValue,
            int LayerHeightMaxValue,
            int LayerHeightMinValue,
            int LayerRangeMaxValue,
            int LayerRangeMinValue
        )
        {
            // Each bound change clamps the current value into the new range and, if the value
            // moves, fires that slider's listener.
            lineRadiusSlider.maxValue = RadiusMaxValue;
            lineRadiusSlider.minValue = RadiusMinValue;
            layerHeightSlider.maxValue = LayerHeightMaxValue;
            layerHeightSlider.minValue = LayerHeightMinValue;
            layerRangeSlider.maxValue = LayerRangeMaxValue;
            layerRangeSlider.minValue = LayerRangeMinValue;
        }

        /// <summary>
        /// 设置线条范围滑动条滑动数值
        /// </summary>
        /// <param name="LayerHeight">层高</param>
        /// <param name="LayerWidth">层宽</param>
        /// <param name="LineRadius">半径</param>
        /// <param name="CurveNodeLen">曲率</param>
        public void SetLineValue(int LayerHeight, int LayerWidth, float LineRadius, int CurveNodeLen)
        {
            // These assignments reach the listeners from Start, which store the slider values
            // truncated to int (except the radius, kept as float).
            layerHeightSlider.value = LayerHeight;
            layerRangeSlider.value = LayerWidth;
            lineRadiusSlider.value = LineRadius;
            curveNodeSlider.value = CurveNodeLen;
        }


        /// <summary>
        /// 切换主题颜色
        /// </summary>
        public void SwitchThemeColor(int inThemeId)
        {
            // If inThemeId differs from the dropdown's current value, this assignment fires the
            // listener from Start, which re-enters this method once with the same id; the
            // dropdown's caption is refreshed to the new option before the switch reads it.
            themeID = inThemeId;
            themeDropdown.value = inThemeId;
            // The theme is chosen by the caption label, not by index, so an option whose label
            // matches none of these cases gets the white theme.
            switch (themeDropdown.captionText.text)
            {
                case "White":
                    themeColor = themeWhite.Split(',');
                    break;
                case "Drak Blue":
                    themeColor = themeDrakBlue.Split(',');
                    break;
                case "Black":
                    themeColor = themeBlack.Split(',');
                    break;
                default:
                    themeColor = themeWhite.Split(',');
                    break;

            }
            PostMessage(new TZUIEvent("SWITCH_THEME_COLOR", this, ""));
            // Index 8 is the ninth comma-separated entry; setting it as the input text runs
            // LineColorUpdate, which applies it only if it is a # plus eight hex digits.
            SetLineColor(themeColor[8]);
        }

        /// <summary>
        /// 设置线条颜色
        /// </summary>
        /// <param name="LineColor">线条颜色值</param>
        public void SetLineColor(string LineColor)
        {
            lineColorInputField.text = LineColor;
        }

        /// <summary>
        /// 设置曲线类型
        /// </summary>
        public void SetArcType()
        {
            // Index 2 maps to linear in GetArcType.
            arcTypeDropdown.value = 2;
        }
        public void SetArcType(string type)
        {
            // An unknown or null name selects index 2, so a stored "curved" reads back as
            // "linear".
            switch (type)
            {
                case "far":
                    arcTypeDropdown.value = 0;
                    break;
                case "near":
                    arcTypeDropdown.value = 1;
                    break;
                case "linear":
                    arcTypeDropdown.value = 2;
                    break;
                default:
                    arcTypeDropdown.value = 2;
                    break;
            }
            // Read back from the dropdown rather than copied from type, so curveTypeText holds one
            // of the three mapped names.
            curveTypeText = GetArcType();
        }

        /// <summary>
        /// 获取曲线类型
        /// </summary>
        public string GetArcType()
        {
            // Inverse of SetArcType(string) for indices 0 to 2; any other index reports far.
            switch (arcTypeDropdown.value)
            {
                case 0:
                    return "far";
                case 1:
                    return "near";
                case 2:
                    return "linear";
                default:
                    return "far";
            }
        }

        #region 监听方法

        /// <summary>
        /// 打开面板方法
        /// </summary>
        public void OpenStylePanel()
        {
            // The color picker is hidden whenever the panel opens, so the next ShowColorPanel
            // click opens it.
            stylePanel.SetActive(true);
            colorPanel.SetActive(false);
        }

        /// <summary>
        /// 关闭面板方法
        /// </summary>

        public void CloseStylePanel()
        {
            stylePanel.SetActive(false);
            PostMessage(new TZUIEvent("CLOSE_PANEL_TRIGGER", this, "STYLE_PANEL"));
            // stylePanel must carry a CreateEditPanelTrigger component, or GetComponent returns
            // null and this call throws.
            stylePanel.GetComponent<CreateEditPanelTrigger>().Init();

        }

        private void LayerRangeUpdate(float value)
        {
            // The argument is ignored and the slider is read directly; the cast truncates, so 4.9
            // becomes 4.
            lineLayerRangeValue = (int)layerRangeSlider.value;
            treeVisualData.layerRange = lineLayerRangeValue;
        }
        private void LayerHeightUpdate(float value)
        {
            lineLayerHeightValue = (int)layerHeightSlider.value;
            treeVisualData.layerHeight = lineLayerHeightValue;
        }
        private void LineRadiusUpdate(float value)
        {
            // The message is posted before the new radius is stored in curveConfig.
            PostMessage(new TZUIEvent("STYLE_LINE_UPDATE", this, ""));
            lineRadiusValue = lineRadiusSlider.value;
            treeVisualData.curveConfig.lineRadius = lineRadiusValue;
        }
        private void CurveNodeUpdate(float value)
        {
            lineCurveNodeLenValue = (int)curveNodeSlider.value;
            treeVisualData.curveConfig.curveNodeLen = lineCurveNodeLenValue;
        }

        /// <summary>
        /// 切换曲线类型
        /// </summary>
        private void SwitchArcType(int value)
        {
            // Both fields take GetArcType's name for the new index; the message goes out after
            // curveTypeText changes but before curveConfig.curveType does.
            curveTypeText = GetArcType();
            PostMessage(new TZUIEvent("STYLE_LINE_UPDATE", this, ""));
            treeVisualData.curveConfig.curveType = GetArcType();
        }
        private void LineColorUpdate(string value)
        {
            // The field text is read instead of value; they hold the same text when this runs from
            // onValueChanged.
            string str = lineColorInputField.text;

            // Accepts only '#' followed by eight hex digits (RRGGBBAA), e.g. #FF8000FF; a
            // six-digit #FF8000 fails the length test and is ignored.
            if (str.Length == 9 && str.StartsWith("#"))
            {
                char[] ch = lineColorInputField.text.ToCharArray();
                for (int i = 1; i < str.Length; i++)
                {
                    // The first non-hex character ends the loop before index 8 is reached, so
                    // "#FF80G0FF" breaks at index 5 and nothing is applied.
                    if ((ch[i] < '0' || ch[i] > '9') && (ch[i] < 'a' || ch[i] > 'f') && (ch[i] < 'A' || ch[i] > 'F')) break;
                    // Reaching the last index means all eight characters were hex. The color is
                    // then stored as text, parsed into lineColor, shown in the swatch and
                    // announced.
                    if (i == str.Length - 1)
                    {
                        treeVisualData.curveConfig.lineColor = lineColorInputField.text;
                        ColorUtility.TryParseHtmlString(str, out lineColor);
                        showColorImage.color = lineColor;
                        PostMessage(new TZUIEvent("STYLE_LINE_UPDATE", this, ""));
                    }
                }

            }
        }

        /// <summary>
        /// 展示颜色选择框
        /// </summary>
        private void ShowColorPanel()
        {
            // Toggles the picker; on opening it is set to lineColor, the last valid color typed or
            // applied.
            if (colorPanel.activeSelf)
                colorPanel.SetActive(false);
            else
            {
                colorPanel.SetActive(true);
                colorPanel.GetComponent<FlexibleColorPicker>().color = lineColor;
            }
        }
        #endregion
    }

}
