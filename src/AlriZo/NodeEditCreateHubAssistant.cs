/*
 * Helpers that NodeEditCreateHub passes itself to as leader. They check whether a node has the
 * required value, write the empty-value tip, and put the tip back at the position for the current
 * type.
 */
using UnityEngine;

namespace AlriZo
{
    public class NodeEditCreateHubAssistant : MonoBehaviour
    {
        /// <summary>
        /// Webpage, Image and Video need a non-empty pageLink, and Article needs a non-empty title.
        /// Any other caption returns true. The checks compare with "" only, so a null pageLink or
        /// title passes.
        /// </summary>
        public bool CouldCreate(NodeEditCreateHub leader)
        {
            if (leader.nodeTypeDropdown.captionText.text == "Webpage" ||
                leader.nodeTypeDropdown.captionText.text == "Image" ||
                leader.nodeTypeDropdown.captionText.text == "Video")
            {
                if (leader.pageLink == "")
                {
                    return false;
                }
            }
            if (leader.nodeTypeDropdown.captionText.text == "Article")
            {
                if (leader.title == "")
                {
                    return false;
                }
            }

            return true;
        }


        public void NullValueTip(NodeEditCreateHub leader)
        {
            leader.nullValueTip.gameObject.SetActive(true);
            // The message follows the same split as CouldCreate: Article asks for a title, and
            // every other caption asks for a link.
            if (leader.nodeTypeDropdown.captionText.text == "Article")
            {
                leader.nullValueTip.text = "Title should not be empty";                
            }
            else
            {
                leader.nullValueTip.text = "Link should not be empty";
            }
        }


        public void RevertTipText(NodeEditCreateHub leader)
        {
            Vector2 theVector = new Vector2(0, 0);

            // Picks the tip position for the caption's type. An unknown caption puts the tip at
            // (0,0). The text is cleared in every case.
            switch (leader.nodeTypeDropdown.captionText.text)
            {
                case ("Webpage"):
                    theVector = leader.webpageCreateHub.tipTextPos;
                    break;
                case ("Image"):
                    theVector = leader.imageCreateHub.tipTextPos;
                    break;
                case ("Video"):
                    theVector = leader.videoCreateHub.tipTextPos;
                    break;
                case ("Article"):
                    theVector = leader.articleCreateHub.tipTextPos;
                    break;
                default:
                    break;
            }
            leader.nullValueTip.transform.localPosition = theVector;
            leader.nullValueTip.text = "";
        }

    }
}
