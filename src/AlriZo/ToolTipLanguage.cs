/*
 * Supplies tooltip strings in pairs, English at index 0 and Chinese at index 1. MultiLanguageHub
 * reads the first five arrays; the node and link tip arrays are not read there.
 */
using UnityEngine;

namespace AlriZo
{
    public class ToolTipLanguage : MonoBehaviour
    {
        public string[] resetButtonText = { "Reset Tree", "清空树" };
        public string[] colorPanelButtonText = { "Open/Hide Color Panel", "打开/隐藏颜色板" };
        public string[] extractButtonTipText = { "Support Youtube,Vimeo", "支持Youtube,Vimeo" };
        public string[] localPictureButtonText =   { "Use Local Image", "使用本地图片" };
        public string[] uploadPictureButtonText = { "Upload to Cloud", "上传至云端" };
        public string[] createNodeTipText = { "Create Sub Node", "创建新节点" };
        public string[] editNodeTipText = { "Edit Node", "编辑此节点" };
        public string[] deleteNodeTipText = { "Delete", "删除" };
        public string[] createLinkTipText = { "Create Link Line", "新建连接线" };
        public string[] deleteLinkTipText = { "Delete Link Line", "删除连接线" };
    }
}
