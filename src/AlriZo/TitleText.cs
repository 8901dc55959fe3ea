/*
 * Supplies UI label strings for the language switch. Each array holds English at index 0 and
 * Chinese at index 1, and MultiLanguageHub reads them using the current language as the index.
 * Unity serializes these public fields, so values saved in the inspector replace the initializers
 * shown here.
 */
using UnityEngine;

namespace AlriZo
{
    public class TitleText : MonoBehaviour
    {
        public string[] createPanelTitleText = { "CREATE NODE", "创建新节点" };
        public string[] editPanelTitleText = { "EDIT NODE", "编辑节点" };
        public string[] asTagText = { "USE AS TAG", "作为标签使用" };
        public string[] inputTitleText = { "Title", "标题" };
        public string[] inputContentText = { "Content", "内容" };
        public string[] inputPathText = {"Path","路径" };
        public string[] inputURLText = { "URL", "链接" };
        public string[] inputPreviewText = { "Preview", "封面" };
        public string[] createButtonText = { "CREATE", "创建" };
        public string[] editButtonText = { "UPDATE", "更新" };
        public string[] extractButtonText = { "EXTRACT", "提取" };
        public string[] lineRadiusText = { "LineRadius", "线条粗细" };
        public string[] lineColorText = { "LineColor", "线条颜色" };
        public string[] arcTypeText = { "ArcType", "线条样式" };
        public string[] layerRangeText = { "LayerRange", "层宽范围" };
        public string[] layerHeightText = { "LayerHeight", "层高范围" };
        public string[] themeText = { "Theme", "主题" };
        public string[] skyboxTitleText = { "Sky", "环境" };
        /// <summary>
        /// Neither array has an initializer. Each must hold at least two entries, for example
        /// through MultiLanguageHub.SetDownloadTip, before a language is applied or a download link
        /// is read.
        /// </summary>
        public string[] downloadPageLink;
        public string[] downloadTipText;
        public string[] aboutButtonText = { "ABOUT", "关于" };
        public string[] exitPanelTipText = { "Quit PELREFEN", "是 否 退 出" };
        public string[] ixroNorPageLinkText = { "WWW.NODEGROVE.EXAMPLE", "CN.NODEGROVE.EXAMPLE" };
    }
}
