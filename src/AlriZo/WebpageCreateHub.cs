/*
 * Drives the webpage panel. On the extract button it builds a request address for the typed URL,
 * shows a loading animation and posts GET_TITLE_IMAGE_TRIGGER with itself as payload. imageStatus
 * works as a lock: it is LOADING while a request is out and goes back to IDLE through
 * SetTitleAndPicturePath, ExtractFailure or CleanWebpagePanel. The other public methods fill,
 * read, clear, show and hide the panel's fields, finding direct children by their Title, URL and
 * ImageLink tags.
 */
using CalreRexFramework;
using Pool;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;
using TMPro;

namespace AlriZo
{
    public class WebpageCreateHub : BaseHub
    {
        public Button webpagePictureButton;
        public Button webpageUploadImageButton;

        public Button extractButton;
        public RawImage pagePreviewImage;
        public TMP_InputField webpageTitleText;
        public InputField webpagePicturePathText;
        public InputField webpageURLPathText;

        public GameObject loadingAnima;

        public GameObject webpagePanel;

        public Vector2 createButtonPos;
        public Vector2 tipTextPos;

        /// <summary>
        /// Holds the request address built by GetTitleAndImage; it is set before
        /// GET_TITLE_IMAGE_TRIGGER is posted.
        /// </summary>
        public String jsonURL;
        /// <summary>
        /// Only IDLE or LOADING is assigned here. GetTitleAndImage does nothing unless it is IDLE,
        /// so clicks during a request start nothing new.
        /// </summary>
        public string imageStatus;

        public ServiceData serviceData;

        // Start is called before the first frame update
        void Start()
        {
            // Without this, an empty serialized value would make every extract click do nothing.
            this.imageStatus = "IDLE";
            this.extractButton.onClick.AddListener(GetTitleAndImage);
        }

        /// <summary>
        /// Resets the preview image and the title and picture-path fields, and hides the loading
        /// animation. The URL field is kept, so GetTitleAndImage can read it right after calling
        /// this.
        /// </summary>
        private void Init()
        {
            this.pagePreviewImage.texture = null;
            this.pagePreviewImage.transform.localScale = Vector3.one;
            this.pagePreviewImage.gameObject.SetActive(false);
            this.webpagePicturePathText.text = "";
            this.webpageTitleText.text = "";
            this.loadingAnima.SetActive(false);
        }

        /// <summary>
        /// Runs on the extract button. When IDLE, it clears old results, picks the service from the
        /// typed URL and locks the panel.
        /// </summary>
        void GetTitleAndImage()
        {
            if (imageStatus == "IDLE")
            {
                Init();
                string url = this.webpageURLPathText.text;
                // YouTube watch links and Vimeo links go to noembed. Every other URL goes to
                // embedly with the key from serviceData. The URL is escaped, so its own query
                // stays in the url parameter.
                if (url.Contains("youtube.com/watch?v=") || url.Contains("vimeo.com/"))
                {
                    // For example, the ? and = inside the typed link become %3F and %3D.
                    this.jsonURL = "https://noembed.com/embed?url=" + UnityWebRequest.EscapeURL(url);
                }
                else
                {
                    this.jsonURL = "https://api.embedly.com/1/oembed?key=" + serviceData.EMBEDED_KEY + "&url=" + UnityWebRequest.EscapeURL(url);
                }
                // The animation and the LOADING state stay until SetTitleAndPicturePath,
                // ExtractFailure or CleanWebpagePanel is called.
                this.loadingAnima.SetActive(true);
                this.imageStatus = "LOADING";
                PostMessage(new CalreRexFramework.DataEvent("GET_TITLE_IMAGE_TRIGGER", this));
            }
        }

        /// <summary>
        /// Applies an extraction result: it fills the title and picture path, hides the animation
        /// and returns to IDLE so the next extract is accepted.
        /// </summary>
        public void SetTitleAndPicturePath(string title, string path)
        {
            loadingAnima.SetActive(false);
            this.webpageTitleText.text = title;
            this.webpagePicturePathText.text = path;
            this.imageStatus = "IDLE";
        }

        /// <summary>
        /// Unlocks after a failed extraction without touching the fields, which Init already
        /// cleared when the request started.
        /// </summary>
        public void ExtractFailure()
        {
            this.loadingAnima.SetActive(false);
            this.imageStatus = "IDLE";
        }


        IEnumerator SetPagePicture(string url)
        {
            yield return new WaitForEndOfFrame();
            webpagePicturePathText.text = "https://img.youtube.com/vi/" + url + "/0.jpg";

        }

        /// <summary>
        /// Unlike Init, this also clears the URL field and resets imageStatus, so a new extract is
        /// accepted even if one was still loading. It finds the fields through child tags, not the
        /// serialized references.
        /// </summary>
        public void CleanWebpagePanel()
        {
            this.pagePreviewImage.texture = null;
            this.pagePreviewImage.transform.localScale = Vector3.one;
            this.pagePreviewImage.gameObject.SetActive(false);
            this.loadingAnima.SetActive(false);
            this.imageStatus = "IDLE";
            // Only direct children are visited, so a tagged field nested deeper is not cleared.
            foreach (Transform childTransform in this.webpagePanel.transform)
            {
                if (childTransform.tag == "Title")
                {
                    childTransform.GetComponent<TMP_InputField>().text = null;
                }
                else if (childTransform.tag == "URL")
                {
                    childTransform.GetComponent<InputField>().text = null;
                }
                else if (childTransform.tag == "ImageLink")
                {
                    childTransform.GetComponent<InputField>().text = null;
                }
            }
        }

        public void CloseWebpagePanel()
        {
            this.webpagePanel.SetActive(false);
        }

        /// <summary>
        /// Clears old results before showing the panel, leaving any URL text in place.
        /// </summary>
        public void OpenWebpagePanel()
        {
            Init();
            this.webpagePanel.SetActive(true);
        }

        /// <summary>
        /// Caps the Title field at 100 characters; only direct children are checked.
        /// </summary>
        public void InitWebpagePanel()
        {
            foreach (Transform childTransform in this.webpagePanel.transform)
            {
                if (childTransform.tag == "Title")
                {
                    childTransform.GetComponent<TMP_InputField>().characterLimit = 100;
                }
            }
        }


        /// <summary>
        /// A child without one of the three tags is left alone. Each tag must sit on a child with
        /// the matching input component, or GetComponent finds nothing.
        /// </summary>
        public void SetWebpagePanel(string title, string imageLink, string pageLink)
        {
            foreach (Transform childTransform in this.webpagePanel.transform)
            {
                if (childTransform.tag == "Title")
                {
                    childTransform.GetComponent<TMP_InputField>().text = title;
                }
                else if (childTransform.tag == "ImageLink")
                {
                    childTransform.GetComponent<InputField>().text = imageLink;
                }
                else if (childTransform.tag == "URL")
                {
                    childTransform.GetComponent<InputField>().text = pageLink;
                }
            }
        }

        /// <summary>
        /// Copies the tagged fields into nech's title, imageLink and pageLink. A value whose tag is
        /// absent keeps whatever nech already held.
        /// </summary>
        public void GetWebpagePanelInfo(NodeEditCreateHub nech)
        {
            foreach (Transform childTransform in this.webpagePanel.transform)
            {
                if (childTransform.tag == "Title")
                {
                    // Carriage returns are removed in the field itself before copying, so the
                    // shown title matches the stored one; a title "A\r\nB" becomes "A\nB".
                    childTransform.GetComponent<TMP_InputField>().text = childTransform.GetComponent<TMP_InputField>().text.Replace("\r", string.Empty);
                    nech.title = childTransform.GetComponent<TMP_InputField>().text;
                }
                else if (childTransform.tag == "ImageLink")
                {
                    nech.imageLink = childTransform.GetComponent<InputField>().text;
                }
                else if (childTransform.tag == "URL")
                {
                    nech.pageLink = childTransform.GetComponent<InputField>().text;
                }
            }
        }
    }
}
