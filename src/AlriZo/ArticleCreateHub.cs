/*
 * Drives an article editing panel whose Title and Content input fields are found by their tags. It
 * sets the fields' character limits, fills them from given values, clears them, and copies their
 * text into a NodeEditCreateHub with carriage returns stripped. The viewable toggle maps to an
 * integer, where 0 turns it on. Each text change schedules an end-of-frame check that shows the
 * scrollbar only when the content overflows.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;

namespace AlriZo
{
    public class ArticleCreateHub : MonoBehaviour
    {
        public GameObject articlePanel;
        public Scrollbar articleInputScrollbar;
        public TMP_InputField articleInputField;
        public Toggle viewableToggle;
        public Vector2 createButtonPos;
        public Vector2 tipTextPos;


        void Start()
        {
            
            articleInputField.onValueChanged.AddListener(IsShowScrollbarTrigger);
        }

        void IsShowScrollbarTrigger(string value)
        {
            // Starting by name runs a new coroutine instance on every change of the text.
            StartCoroutine("IsShowScrollbar");
        }
        
        IEnumerator IsShowScrollbar()
        {
            // Waiting for end of frame lets the scrollbar size reflect the layout after the new
            // text. A size below 1 means the content is taller than the viewport.
            yield return new WaitForEndOfFrame();

            if (articleInputScrollbar.size < 1f)
            {
                articleInputScrollbar.transform.gameObject.SetActive(true);
            }
            else
            {
                articleInputScrollbar.transform.gameObject.SetActive(false);
            }
        }
                
        public void CleanArticlePanel()
        {
            // Hides the scrollbar, empties both tagged fields and turns the toggle off.
            articleInputScrollbar.transform.gameObject.SetActive(false);

            foreach (Transform child in articlePanel.transform)
            {
                if (child.tag == "Title")
                {
                    child.GetComponent<TMP_InputField>().text = null;
                }
                else if (child.tag == "Content")
                {
                    child.GetComponent<TMP_InputField>().text = null;
                }
            }

            viewableToggle.isOn = false;
        }

        public void CloseArticlePanel()
        {
            articlePanel.SetActive(false);
        }

        public void OpenArticlePanel()
        {
            articlePanel.SetActive(true);
        }

        public void InitArticlePanel()
        {
            // Title is capped at 100 characters and Content at 2000. Children with other tags are
            // skipped.
            foreach (Transform child in articlePanel.transform)
            {
                if (child.tag == "Title")
                {
                    child.GetComponent<TMP_InputField>().characterLimit = 100;
                }
                else if (child.tag == "Content")
                {
                    child.GetComponent<TMP_InputField>().characterLimit = 2000;
                }
            }

            viewableToggle.isOn = false;
        }

        public void SetArticlePanel(string title, string content, int viewable)
        {
            foreach (Transform child in articlePanel.transform)
            {
                if (child.tag == "Title")
                {
                    child.GetComponent<TMP_InputField>().text = title;
                }
                else if (child.tag == "Content")
                {
                    child.GetComponent<TMP_InputField>().text = content;
                }
            }

            // The mapping is inverted: 0 checks the toggle, and any other value, for example 1 or
            // -1, unchecks it.
            if(viewable == 0)
            {
                viewableToggle.isOn = true;
            }
            else
            {
                viewableToggle.isOn = false;
            }
        }

        public void GetArticlePanelInfo(NodeEditCreateHub nech)
        {
            // Only title and content are copied; the toggle is not read here.
            foreach (Transform child in articlePanel.transform)
            {
                if (child.tag == "Title")
                {
                    // The stripped text is written back into the field so the panel shows what is
                    // stored in nech. For example "a\r\nb" becomes "a\nb".
                    child.GetComponent<TMP_InputField>().text = child.GetComponent<TMP_InputField>().text.Replace("\r", string.Empty);
                    nech.title = child.GetComponent<TMP_InputField>().text;
                }
                else if (child.tag == "Content")
                {
                    child.GetComponent<TMP_InputField>().text = child.GetComponent<TMP_InputField>().text.Replace("\r", string.Empty);
                    nech.content = child.GetComponent<TMP_InputField>().text;
                }
            }
        }

    }
}
