/*
 * Swaps the visible UI text between English and Chinese. Each panel method writes one group of
 * labels from the TitleText or ToolTipLanguage arrays, using nowLanguage.language as the index,
 * where EN is 0 and CN is 1. SetDefaultLanguage applies the stored language; SwitchLanguage
 * advances it and then reapplies. The tooltip step posts SWITCH_TOOLTIP_LANGUAGE so node tooltips
 * can follow. SetDownloadTip replaces the download link and tip pairs at run time.
 */
using CalreRexFramework;
using UnityEngine.UI;
using UnityEngine;
using Lean.Gui;
namespace AlriZo
{
    public class MultiLanguageHub : BaseHub
    {
        public TitleText titleText;
        public ToolTipLanguage toolTipLanguage;
        public NowLanguage nowLanguage;
        /// <summary>
        /// These values index every two-entry text array in TitleText and ToolTipLanguage, so the
        /// language must stay 0 or 1.
        /// </summary>
        public const int EN = 0;
        public const int CN = 1;
        public Text createPanelTitle;
        public Text editPanelTitle;
        public Text inputContent;
        public Text inputPath;
        public Text inputURL;
        public Text inputPreview;
        public Text createButton;
        public Text editButton;
        public Text extractButton;
        public Text[] asTag;
        public Text[] inputTitle;
        public Text lineRadius;
        public Text lineColor;
        public Text arcType;
        public Text layerRange;
        public Text layerHeight;
        public Text theme;
        public LeanTooltipData resetButton;
        public LeanTooltipData colorPanelButton;
        public LeanTooltipData extractButtonTip;
        public LeanTooltipData[] localPictureButton;
        public LeanTooltipData[] uploadPictureButton;
        public Text skyboxTitle;
        public Text downloadTip;
        public Text aboutButton;
        public GameObject[] aboutPanelContent;
        public Text exitPanelTip;
        public Text ixroNorPageLink;


        void Start()
        {
        }
        /// <summary>
        /// Applies the same four panel groups in the same order as SwitchLanguage, without changing
        /// the language.
        /// </summary>
        public void SetDefaultLanguage()
        {
            CreateEditPanel(nowLanguage.language);
            StylePanel(nowLanguage.language);
            ToolTipPanel(nowLanguage.language);
            Else(nowLanguage.language);
        }
        public void SwitchLanguage()
        {
            // Cycles 0, 1, 0: from CN (1), adding one gives 2, which resets to EN (0). Any value
            // above 1 also falls back to EN.
            nowLanguage.language += 1;
            if (nowLanguage.language > 1) nowLanguage.language = MultiLanguageHub.EN;
            CreateEditPanel(nowLanguage.language);
            StylePanel(nowLanguage.language);
            ToolTipPanel(nowLanguage.language);
            Else(nowLanguage.language);
        }

        public void CreateEditPanel(int language)
        {
            createPanelTitle.text = titleText.createPanelTitleText[language];
            editPanelTitle.text = titleText.editPanelTitleText[language];
            // Every tag label receives the same string; the array only covers each place where
            // that label appears.
            for (int i = 0; i < asTag.Length; i++) {
                asTag[i].text = titleText.asTagText[language];
            }
            for (int i = 0; i<inputTitle.Length;i++) {
                inputTitle[i].text = titleText.inputTitleText[language];
            }
            inputContent.text = titleText.inputContentText[language];
            inputPath.text = titleText.inputPathText[language];
            inputURL.text = titleText.inputURLText[language];
            inputPreview.text = titleText.inputPreviewText[language];
            createButton.text = titleText.createButtonText[language];
            editButton.text = titleText.editButtonText[language];
            extractButton.text = titleText.extractButtonText[language];
        }
        public void StylePanel(int language)
        {
            lineRadius.text = titleText.lineRadiusText[language];
            lineColor.text = titleText.lineColorText[language];
            arcType.text = titleText.arcTypeText[language];
            layerRange.text = titleText.layerRangeText[language];
            layerHeight.text = titleText.layerHeightText[language];
            theme.text = titleText.themeText[language];
        }
        public void ToolTipPanel(int language) {
            resetButton.Text = toolTipLanguage.resetButtonText[language];
            colorPanelButton.Text = toolTipLanguage.colorPanelButtonText[language];
            extractButtonTip.Text = toolTipLanguage.extractButtonTipText[language];
            for (int i = 0; i<localPictureButton.Length;i++) {
                localPictureButton[i].Text = toolTipLanguage.localPictureButtonText[language];
            }
            for (int i = 0; i < uploadPictureButton.Length; i++)
            {
                uploadPictureButton[i].Text = toolTipLanguage.uploadPictureButtonText[language];
            }//每次切换更新节点创建界面的ToolTip
            // Posted after all tooltip texts are set, so receivers read the new language.
            PostMessage(new TZUIEvent(TZUIEvent.SWITCH_TOOLTIP_LANGUAGE, this));
        }

        public void Else(int language)
        {
            skyboxTitle.text = titleText.skyboxTitleText[language];
            // TitleText gives downloadTipText no initial value, so it must hold two entries, from
            // SetDownloadTip or the inspector, before this runs.
            downloadTip.text = titleText.downloadTipText[language];
            aboutButton.text = titleText.aboutButtonText[language];
            // The about content is one GameObject per language rather than text. Only the child at
            // the language's index stays active; for example, language 1 hides element 0 and shows
            // element 1.
            for (int i = 0; i < aboutPanelContent.Length;i++) {
                if (i == language) aboutPanelContent[i].SetActive(true);
                else aboutPanelContent[i].SetActive(false);
            }//隐藏除当前语言的版本内容
            exitPanelTip.text = titleText.exitPanelTipText[language];
            ixroNorPageLink.text = titleText.ixroNorPageLinkText[language];
        }

        /// <summary>
        /// Stores the arrays themselves. The new tip text appears only the next time Else runs,
        /// through SetDefaultLanguage or SwitchLanguage.
        /// </summary>
        public void SetDownloadTip(string[] _url, string[] _tip)
        {
            titleText.downloadPageLink = _url;
            titleText.downloadTipText = _tip;
        }

        /// <summary>
        /// Returns the link for the language on screen; for example, index 1 while Chinese is
        /// showing.
        /// </summary>
        public string GetDownloadURL()
        {
            return titleText.downloadPageLink[nowLanguage.language];
        }
    }
}
