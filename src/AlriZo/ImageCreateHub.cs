/*
 * Manages the image form of node creation: it opens, closes, clears and initialises the panel,
 * fills it from stored values and reads it back into a NodeEditCreateHub. Fields are found among
 * imagePanel's children by the tags Title (a TMP input field) and ImageLink (a uGUI input field),
 * so both tags must sit on direct children with the matching component.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AlriZo
{
    public class ImageCreateHub : MonoBehaviour
    {
        public Button loadpictureButton;
        public Button uploadImageButton;
        public RawImage pictureImage;
        public InputField picturePathText;
        public Toggle viewableToggle;
        public GameObject loadingAnima;
        public GameObject imagePanel;
        public Vector2 createButtonPos;
        public Vector2 tipTextPos;

        public void CleanImagePanel()
        {
            pictureImage.texture = null;
            pictureImage.transform.localScale = Vector3.one;
            // Resetting the scale to one undoes any ratio scaling of an earlier preview before the
            // image is hidden.
            pictureImage.gameObject.SetActive(false);
            loadingAnima.SetActive(false);
            foreach (Transform child in imagePanel.transform)
            {
                if (child.tag == "Title")
                {
                    child.GetComponent<TMPro.TMP_InputField>().text = null;
                }
                else if (child.tag == "ImageLink")
                {
                    child.GetComponent<InputField>().text = null;
                }
            }
            viewableToggle.isOn = false;
        }
        public void CloseImagePanel()
        {
            imagePanel.SetActive(false);
        }
        public void OpenImagePanel()
        {
            imagePanel.SetActive(true);
        }
        public void InitImagePanel()
        {
            foreach (Transform child in imagePanel.transform)
            {
                if (child.tag == "Title")
                {
                    // Caps titles at 100 characters as typed; text set from code through
                    // SetImagePanel is not bound by this.
                    child.GetComponent<TMPro.TMP_InputField>().characterLimit = 100;
                }
            }
            viewableToggle.isOn = false;
        }
        public void SetImagePanel(string title, string imageLink, int viewable)
        {
            foreach (Transform child in imagePanel.transform)
            {
                if (child.tag == "Title")
                {
                    child.GetComponent<TMPro.TMP_InputField>().text = title;
                }
                else if (child.tag == "ImageLink")
                {
                    child.GetComponent<InputField>().text = imageLink;
                }
            }
            // The mapping is inverted: a viewable value of 0 turns the toggle on, and every other
            // value turns it off.
            if (viewable == 0)
                viewableToggle.isOn = true;
            else
                viewableToggle.isOn = false;
        }
        public void GetImagePanelInfo(NodeEditCreateHub nech)
        {
            foreach (Transform child in imagePanel.transform)
            {
                if (child.tag == "Title")
                {
                    // Carriage returns are removed and written back, so the field shows the same
                    // title that is stored in nech.
                    child.GetComponent<TMPro.TMP_InputField>().text = child.GetComponent<TMPro.TMP_InputField>().text.Replace("\r", string.Empty);
                    nech.title = child.GetComponent<TMPro.TMP_InputField>().text;
                }
                else if (child.tag == "ImageLink")
                {
                    nech.imageLink = child.GetComponent<InputField>().text;
                }
            }
            // An image node's page link is always its image link.
            nech.pageLink = nech.imageLink;
        }
    }
}
