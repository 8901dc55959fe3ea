using UnityEngine;
using UnityEngine.UI;

namespace AlriZo.External
{
    /// <summary>
    /// The tip shown at the mouse over a node's icons: tipPanel holds tipText.
    /// </summary>
    public class TooltipHub : MonoBehaviour
    {
        public GameObject tipPanel;
        public Text tipText;

        // The five tips: the scene's values until SetTip sets them in the current language.
        public string createNodeTip;
        public string deleteNodeTip;
        public string editNodeTip;
        public string createLinkTip;
        public string deleteLinkTip;

        /// <summary>
        /// Keeps the five tip texts in the current language.
        /// </summary>
        public void SetTip(string createNode, string deleteNode, string editNode, string createLink, string deleteLink)
        {
            createNodeTip = createNode;
            deleteNodeTip = deleteNode;
            editNodeTip = editNode;
            createLinkTip = createLink;
            deleteLinkTip = deleteLink;
        }

        /// <summary>
        /// Shows the tip of the icon under the mouse. The link icon of a node without a link
        /// (cantDel) offers to create one, otherwise to delete it. Other names change nothing.
        /// </summary>
        public void ShowTip(string iconName, bool cantDel)
        {
            string tip;
            switch (iconName)
            {
                case "Icon_Add":
                    tip = createNodeTip;
                    break;
                case "Icon_Del":
                    tip = deleteNodeTip;
                    break;
                case "Icon_Edit":
                    tip = editNodeTip;
                    break;
                case "Icon_Link":
                    tip = cantDel ? createLinkTip : deleteLinkTip;
                    break;
                default:
                    return;
            }
            tipText.text = tip;
            tipPanel.transform.position = Input.mousePosition;
            tipPanel.SetActive(true);
        }

        public void CloseTip()
        {
            tipPanel.SetActive(false);
        }
    }
}
