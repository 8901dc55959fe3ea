/*
 * Runs a panel for creating or editing tree nodes of four types: Webpage, Image, Video and
 * Article. Each type has its own hub. The dropdown's caption text decides which type panel is
 * shown, which one is read, and where the create, edit and tip elements sit. openStatus records
 * whether the panel was opened by OpenCreateInterface ("CREATE") or by EditIconTrigger ("EDIT");
 * ChangeInterface uses it to refill fields when the type changes. Node data is held in the public
 * type, title, content, imageLink, pageLink and viewable fields. EditIconTrigger fills them from a
 * TreeNodeInfo, and GetNodeInfo fills them from the panel before EDIT_BUTTON_TRIGGER is posted.
 * Picture work is started with posted messages; public methods such as OpenPictureSuccess,
 * UploadingTrigger and UploadPictureFailure then update the panel, and
 * webpageCreateHub.imageStatus moves between "IDLE" and "LOADING".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using CalreRexFramework;
using Crosstales.FB;
using System.IO;
using Pool;

namespace AlriZo {
    // Input: None.
    // Fucntion: Open and Close edit create panel.
    // Output: None.
    public class NodeEditCreateHub : BaseHub
    {
        /// <summary>
        /// The last path taken from a file dialog or read from a picture path field. ShowPicture,
        /// the video thumbnail request and UploadingTrigger all read it.
        /// </summary>
        public string openPath = "";

        // Dropdown.
        public Dropdown nodeTypeDropdown;
        /// <summary>
        /// Replaced in Start by the webpage preview image's localScale. OpenFile uses it as the
        /// reference box when it scales video thumbnails.
        /// </summary>
        public Vector3 originScale = Vector3.zero;

        // Two kinds of panel title.

        public Text createPanelTitle;
        public Text editPanelTitle;

        // Node's info.
        // Type: WEBPAGE / IMAGE / VIDEO / ARTICLE
        public string type;
        public string title;
        public string content;       
        public string imageLink;
        public string pageLink;
        /// <summary>
        /// Set to 0 when the type panel's viewable toggle is on and to 1 otherwise. Webpage and
        /// Video nodes always get 1.
        /// </summary>
        public int viewable;

        // Close panel button.
        public Button closePanelButton;

        // Upload image.
        public RawImage uploadImage;

        // Show picture to upload.
        public RawImage imgPlane;

        // Picture format array.
        public string[] pictureArr;

        // Video format array.
        public string[] videoArr;

        public GameObject createInterface;

        // Create button and edit button.
        public Button createButton;
        public Button editButton;

        //Picture Text.
        private Texture2D texturePicture;

        // Global component.
        public NodeEditCreateHubAssistant nodeEditCreateHubAssistant;
        public ArticleCreateHub articleCreateHub;
        public VideoCreateHub videoCreateHub;
        public WebpageCreateHub webpageCreateHub;
        public ImageCreateHub imageCreateHub;

        public Toggle viewableToggle;

        public Text nullValueTip;

        /// <summary>
        /// Copied from openPath in UploadingTrigger and reset to null by CleanInterface.
        /// </summary>
        public string localImagePath;

        /// <summary>
        /// Holds "CREATE", "EDIT", or "" after ClosePanel. Only "EDIT" changes what ChangeInterface
        /// does.
        /// </summary>
        public string openStatus;
        
        // Input: None.
        // Fucntion: Adding the button to trigger the funciton.
        // Output: None.
        void Start()
        {
            // The index passed in is not what selects the type; ChangeInterface reads the caption
            // text. Setting nodeTypeDropdown.value in EditIconTrigger also comes through this
            // listener.
            nodeTypeDropdown.onValueChanged.AddListener((int value) => ChangeInterface(value));
            // Closes every type panel first, so the article panel is the only one open at start.
            CloseTypePanel();
            articleCreateHub.OpenArticlePanel();

            createInterface.SetActive(false);

            // Entries include the dot and are lowercase, matching
            // Path.GetExtension(...).ToLower(). For example, "photo.JPG" gives ".jpg" and matches.
            pictureArr = new string[4] { ".png", ".jpg", ".jpeg", ".bmp" };
            videoArr = new string[2] { ".mp4", ".mov" };

            // All three load buttons share OpenFile, which uses the caption and the file extension
            // to decide which panel gets the file.
            imageCreateHub.loadpictureButton.onClick.AddListener(() => OpenFile());
            videoCreateHub.loadVideoButton.onClick.AddListener(() => OpenFile());
            webpageCreateHub.webpagePictureButton.onClick.AddListener(() => OpenFile());
            closePanelButton.onClick.AddListener(ClosePanel);

            // Any change to these path fields runs ShowPicture, whether it comes from typing,
            // OpenFile or UploadPictureSuccess.
            imageCreateHub.picturePathText.onValueChanged.AddListener((string value) => ShowPicture(value));
            webpageCreateHub.webpagePicturePathText.onValueChanged.AddListener((string value) => ShowPicture(value));

            editButton.onClick.AddListener(() => EditButtonTrigger());
            // Read once at start. Later changes to the preview's scale do not update originScale.
            originScale = webpageCreateHub.pagePreviewImage.transform.localScale;

            imageCreateHub.uploadImageButton.onClick.AddListener(() => UploadPictureTrigger());
            webpageCreateHub.webpageUploadImageButton.onClick.AddListener(() => UploadPictureTrigger());

            // These EventPool events from CreateEditPanelTrigger are passed on as posted
            // MOUSE_ON_PANEL or MOUSE_EXIT_PANEL messages with the payload "EDIT_CREATE_PANEL".
            EventPool.OptIn<CreateEditPanelTrigger>("MOUSE_ON_PANEL", this.MouseOnPanel);
            EventPool.OptIn<CreateEditPanelTrigger>("MOUSE_EXIT_PANEL", this.MouseExitPanel);
        }


        /// <summary>
        /// Calls each type hub's init method. This class's Start does not call it.
        /// </summary>
        public void Init()
        {
            webpageCreateHub.InitWebpagePanel();
            articleCreateHub.InitArticlePanel();
            videoCreateHub.InitVideoPanel();
            imageCreateHub.InitImagePanel();
        }


        // Input: The dropdown index.
        // Fucntion: Switch the type panel.
        // Output: None.
        private void ChangeInterface(int value)
        {
            // Closes all panels before opening the selected one, so at most one type panel is
            // visible.
            CloseTypePanel();
            // Posted on every dropdown change, before the new panel opens.
            PostMessage(new TZUIEvent("SWITCH_EDIT_CREATE_PANEL", this, ""));
            Vector2 theVector = new Vector2(0,0);

            // The caption must equal one of these four strings exactly. For any other caption no
            // panel opens and both buttons move to (0,0).
            switch (nodeTypeDropdown.captionText.text)
            {
                case ("Webpage"):
                    webpageCreateHub.OpenWebpagePanel();
                    theVector = webpageCreateHub.createButtonPos;
                    break;
                case ("Image"):
                    imageCreateHub.OpenImagePanel();
                    theVector = imageCreateHub.createButtonPos;
                    break;
                case ("Video"):
                    videoCreateHub.OpenVideoPanel();
                    theVector = videoCreateHub.createButtonPos;
                    break;
                case ("Article"):
                    articleCreateHub.OpenArticlePanel();
                    theVector = articleCreateHub.createButtonPos;
                    break;
                default:
                    break;
            }
            createButton.transform.localPosition = theVector;
            editButton.transform.localPosition = theVector;
            // RevertTipText moves the tip to the new type's position and clears its text.
            // StopAllCoroutines cancels coroutines started on this hub, such as SaveVideoPic from
            // OpenFile.
            nodeEditCreateHubAssistant.RevertTipText(this);
            StopAllCoroutines();
            // In edit mode the fields are refilled by the stored type, not by the newly chosen
            // caption.
            if (openStatus == "EDIT")
            {
                CleanInterface();
                switch (type)
                {
                    case ("WEBPAGE"):
                        webpageCreateHub.SetWebpagePanel(title, imageLink, pageLink);
                        break;
                    case ("IMAGE"):
                        imageCreateHub.SetImagePanel(title, imageLink, viewable);
                        break;
                    case ("VIDEO"):
                        videoCreateHub.SetVideoPanel(title, pageLink);
                        videoCreateHub.EditVideoTrigger(pageLink);
                        break;
                    case ("ARTICLE"):
                        articleCreateHub.SetArticlePanel(title, content, viewable);
                        break;
                    default:
                        // An unrecognised stored type hides the whole interface.
                        createInterface.SetActive(false);
                        break;
                }
            }
            else
            {
                CleanInterface();
            }
            
        }


        // Input: None.
        // Fucntion: Collect the node's info from the type panel.
        // Output: None.
        public void GetNodeInfo()
        {
            // Clears first, so any field the type hub does not write stays "".
            CleanNodeInfo();
            switch (nodeTypeDropdown.captionText.text)
            {
                case ("Webpage"):
                    type = "WEBPAGE";
                    webpageCreateHub.GetWebpagePanelInfo(this);
                    viewable = 1;
                    break;
                case ("Image"):
                    type = "IMAGE";
                    imageCreateHub.GetImagePanelInfo(this);
                    // The toggle is inverted: when it is on, viewable becomes 0.
                    if (imageCreateHub.viewableToggle.isOn)
                    {
                        viewable = 0;
                    }
                    else
                    {
                        viewable = 1;
                    }
                    break;
                case ("Video"):
                    type = "VIDEO";
                    videoCreateHub.GetVideoPanelInfo(this);
                    viewable = 1;
                    break;
                case ("Article"):
                    type = "ARTICLE";
                    articleCreateHub.GetArticlePanelInfo(this);
                    if (articleCreateHub.viewableToggle.isOn)
                    {
                        viewable = 0;
                    }
                    else
                    {
                        viewable = 1;
                    }
                    break;
                // With an unknown caption, type stays "" and viewable keeps its earlier value.
                default:
                    break;
            }
        }


        // Input: None.
        // Fucntion: Clean the node's info.
        // Output: None.
        void CleanNodeInfo()
        {
            // viewable is not reset here; GetNodeInfo and EditIconTrigger set it.
            type = "";
            title = "";
            content = "";
            imageLink = "";
            pageLink = "";
        }


        public void OpenFile()
        {
            // Shows a dialog with the "*" filter, and the extension of the chosen path decides the
            // branch. For example, "clip.MOV" gives ".mov" and takes the video branch.
            openPath = FileBrowser.OpenSingleFile("*");
            print("路径为：" + openPath);
            string sf = Path.GetExtension(openPath).ToLower();
            print("后缀：" + sf);

            // IndexOf returns -1 when the extension is not in the list.
            if (System.Array.IndexOf(pictureArr, sf) != -1)
            {
                print("是图片文件" + sf);
                if (nodeTypeDropdown.captionText.text == "Webpage")
                {
                    // Runs only while the webpage image is "IDLE", so a second pick is ignored
                    // while one is "LOADING".
                    if (webpageCreateHub.imageStatus == "IDLE")
                    {
                        // Writing this field triggers the ShowPicture listener added in Start.
                        webpageCreateHub.webpagePicturePathText.text = openPath;
                        imgPlane = webpageCreateHub.pagePreviewImage;
                        webpageCreateHub.imageStatus = "LOADING"; 
                    }
                }
                else if (nodeTypeDropdown.captionText.text == "Image")
                {
                    imageCreateHub.picturePathText.text = openPath;
                    imgPlane = imageCreateHub.pictureImage;
                }
            }
            else if (System.Array.IndexOf(videoArr, sf) != -1)
            {
                if (nodeTypeDropdown.captionText.text == "Video")
                {
                    print("是视频文件" + sf);
                    videoCreateHub.videoPathText.text = openPath;
                    // The callback receives the extracted frame as a Texture2D. The trailing 10 is
                    // passed through unchanged.
                    VideoImageExtract.Get.GetVideoScaleTexture(openPath, (Texture2D t2d) =>
                    {
                        // If the video image is null by the time the callback runs, nothing is
                        // done.
                        if (videoCreateHub.videoImage == null)
                        {
                            return;
                        }

                        // Fits the thumbnail inside originScale. For example, with originScale
                        // (4,2,1) the ratio is 2. A 300×300 frame gives newScale 1, which is below
                        // 2, so x becomes 4×1/2 = 2 and the scale is (2,2,1). An 800×200 frame
                        // gives 4, so y becomes 2×2/4 = 1 and the scale is (4,1,1).
                        float originRatio = originScale.x / originScale.y;
                        float BaseWidthScale = 0.4f;

                        imgPlane = videoCreateHub.videoImage;
                        ImageScale.Instance.Scale(t2d, BaseWidthScale, (Texture2D t2dd) =>
                          {
                              imgPlane.texture = t2dd;

                              Texture theTexture = imgPlane.texture;
                              float newScale = (float)(theTexture.width) / (float)(theTexture.height);
                              if (newScale < originRatio)
                              {
                                  imgPlane.transform.localScale = new Vector3(
                                     originScale.x * newScale / originRatio,
                                     originScale.y,
                                     originScale.z);
                              }
                              else
                              {
                                  imgPlane.transform.localScale = new Vector3(
                                      originScale.x,
                                      originScale.y * originRatio / newScale,
                                      originScale.z);
                              }
                          }, true);

                        // videoImage is assigned back and its texture cleared, then
                        // SaveVideoPic(t2d) starts as a coroutine on this hub. That means
                        // StopAllCoroutines here also cancels it.
                        videoCreateHub.videoImage = imgPlane;
                        imgPlane.texture = null;
                        StartCoroutine(videoCreateHub.SaveVideoPic(t2d));

                    },10);
                }
            }
            else
            {
                // Files with any other extension are only logged; no field changes.
                print("文件错误,请选择视频或者图片文件");
            }
        }


        // Input: None.
        // Fucntion: Open the create interface.
        // Output: None.
        public void OpenCreateInterface()
        {
            // Clears the panel before switching to "CREATE", so later dropdown changes only clear
            // fields.
            CleanInterface();
            openStatus = "CREATE";
            createInterface.SetActive(true);
            createButton.gameObject.SetActive(true);
            editButton.gameObject.SetActive(false);
            createPanelTitle.gameObject.SetActive(true);
            editPanelTitle.gameObject.SetActive(false);
            nodeEditCreateHubAssistant.RevertTipText(this);
            StopAllCoroutines();
        }


        // Input: None.
        // Fucntion: Close the edit create panel.
        // Output: None.
        public void ClosePanel()
        {
            Debug.Log("close edit create panel");
            openStatus = "";
            CleanInterface();
            createInterface.SetActive(false);
            // Needs a CreateEditPanelTrigger component on createInterface; GetComponent returns
            // null without one.
            createInterface.GetComponent<CreateEditPanelTrigger>().Init();
            // The payload "EDIT_CREATE_PANEL" tells listeners which panel closed.
            PostMessage(new TZUIEvent("CLOSE_PANEL_TRIGGER", this, "EDIT_CREATE_PANEL"));
            nodeEditCreateHubAssistant.RevertTipText(this);
            StopAllCoroutines();
        }


        public void CloseTypePanel()
        {
            articleCreateHub.CloseArticlePanel();
            webpageCreateHub.CloseWebpagePanel();
            videoCreateHub.CloseVideoPanel();
            imageCreateHub.CloseImagePanel();
        }

        /// <summary>
        /// Called with the node to edit. It switches the panel to edit mode and fills it from the
        /// node.
        /// </summary>
        public void EditIconTrigger(TreeNodeInfo treeNodeInfo)
        {
            CleanNodeInfo();
            CleanInterface();
            // openStatus and the node fields are set before the dropdown value changes. That way
            // the ChangeInterface run started by the change sees "EDIT" and the new data.
            openStatus = "EDIT";

            createInterface.SetActive(true);
            createButton.gameObject.SetActive(false);
            editButton.gameObject.SetActive(true);

            createPanelTitle.gameObject.SetActive(false);
            editPanelTitle.gameObject.SetActive(true);

            type = treeNodeInfo.type;
            title = treeNodeInfo.title;
            content = treeNodeInfo.content;
            imageLink = treeNodeInfo.image;
            pageLink = treeNodeInfo.url;
            viewable = treeNodeInfo.viewable;

            // Dropdown indices: ARTICLE 0, IMAGE 1, WEBPAGE 2, VIDEO 3. The Set*Panel calls also
            // run directly here, because Unity's Dropdown does not raise onValueChanged when the
            // value is already the one being set.
            switch (type)
            {
                case ("WEBPAGE"):
                    nodeTypeDropdown.value = 2;
                    webpageCreateHub.SetWebpagePanel(title, imageLink, pageLink);
                    break;
                case ("IMAGE"):
                    nodeTypeDropdown.value = 1;
                    imageCreateHub.SetImagePanel(title, imageLink, viewable);
                    break;
                case ("VIDEO"):
                    nodeTypeDropdown.value = 3;
                    videoCreateHub.SetVideoPanel(title, pageLink);
                    videoCreateHub.EditVideoTrigger(pageLink);
                    break;
                case ("ARTICLE"):
                    nodeTypeDropdown.value = 0;
                    articleCreateHub.SetArticlePanel(title, content, viewable);
                    break;
                default:
                    createInterface.SetActive(false);
                    break;
            }
        }


        void CleanInterface()
        {
            imageCreateHub.CleanImagePanel();
            videoCreateHub.CleanVideoPanel();
            articleCreateHub.CleanArticlePanel();
            webpageCreateHub.CleanWebpagePanel();
            // Clearing this marks that no image upload has started for the current contents.
            localImagePath = null;
        }


        void EditButtonTrigger()
        {
            // Fills the node fields first, so listeners of EDIT_BUTTON_TRIGGER read the current
            // panel values.
            GetNodeInfo();
            PostMessage(new TZUIEvent("EDIT_BUTTON_TRIGGER", this, ""));
        }


        /// <summary>
        /// Reads the path from the field chosen by the caption. Any caption other than "Webpage"
        /// uses the image panel's field.
        /// </summary>
        void ShowPicture(string value)
        {
            string sf="";
            if(nodeTypeDropdown.captionText.text == "Webpage")
            {
                sf = Path.GetExtension(webpageCreateHub.webpagePicturePathText.text).ToLower();
            }
            else
            {
                sf = Path.GetExtension(imageCreateHub.picturePathText.text).ToLower();
            }
            // A path that does not end in a picture extension does nothing. This is the case after
            // a clear or while a path is half typed.
            if (System.Array.IndexOf(pictureArr, sf) != -1)
            {
                if (nodeTypeDropdown.captionText.text == "Webpage")
                {
                    openPath = webpageCreateHub.webpagePicturePathText.text;
                    webpageCreateHub.pagePreviewImage.gameObject.SetActive(false);
                    imgPlane = webpageCreateHub.pagePreviewImage;
                    webpageCreateHub.loadingAnima.SetActive(true);
                }
                else
                {
                    openPath = imageCreateHub.picturePathText.text;
                    imageCreateHub.pictureImage.gameObject.SetActive(false);
                    imgPlane = imageCreateHub.pictureImage;
                    imageCreateHub.loadingAnima.SetActive(true);
                }
                // The image is hidden and the loading animation shown before OPEN_PICTURE_TRIGGER
                // is posted. OpenPictureSuccess reverses both.
                PostMessage(new TZUIEvent("OPEN_PICTURE_TRIGGER", this, ""));
            }            
        }


        void UploadPictureTrigger()
        {
            openPath = FileBrowser.OpenSingleFile("*");
            Debug.Log("路径为：" + openPath);
            string sf = Path.GetExtension(openPath).ToLower();
            Debug.Log("后缀：" + sf);            

            if (System.Array.IndexOf(pictureArr, sf) != -1)
            {
                Debug.Log("是图片文件" + sf);      
                if (nodeTypeDropdown.captionText.text == "Webpage")
                {
                    if(webpageCreateHub.imageStatus == "IDLE")
                    {
                        webpageCreateHub.imageStatus = "LOADING";
                        PostMessage(new TZUIEvent("UPLOAD_PICTURE_TRIGGER", this, ""));
                    }                    
                }
                else
                {
                    PostMessage(new TZUIEvent("UPLOAD_PICTURE_TRIGGER", this, ""));
                }
            }
        }


        /// <summary>
        /// Takes the loaded image plane, makes it the current panel's image and shows it. On the
        /// webpage panel it also sets imageStatus back to "IDLE".
        /// </summary>
        public void OpenPictureSuccess(RawImage imagePlane)
        {
            if (nodeTypeDropdown.captionText.text == "Webpage")
            {
                webpageCreateHub.pagePreviewImage = imagePlane;
                webpageCreateHub.loadingAnima.SetActive(false);
                webpageCreateHub.pagePreviewImage.gameObject.SetActive(true);
                webpageCreateHub.imageStatus = "IDLE";
            }
            else
            {
                imageCreateHub.pictureImage = imagePlane;
                imageCreateHub.loadingAnima.SetActive(false);
                imageCreateHub.pictureImage.gameObject.SetActive(true);
            }
        }


        /// <summary>
        /// Hides both previews and loading animations, shows nullTip in the tip text, and sets the
        /// webpage imageStatus back to "IDLE".
        /// </summary>
        public void UploadPictureMoreBtye(string nullTip)
        {
            webpageCreateHub.loadingAnima.SetActive(false);
            imageCreateHub.loadingAnima.SetActive(false);
            webpageCreateHub.pagePreviewImage.gameObject.SetActive(false);
            imageCreateHub.pictureImage.gameObject.SetActive(false);
            nullValueTip.gameObject.SetActive(true);
            nullValueTip.text = nullTip;
            webpageCreateHub.imageStatus = "IDLE";
        }


        /// <summary>
        /// Cancels coroutines on this hub and records openPath as localImagePath. It then clears
        /// the current preview's texture and shows its loading animation.
        /// </summary>
        public void UploadingTrigger()
        {
            StopAllCoroutines();
            localImagePath = openPath;
            if (nodeTypeDropdown.captionText.text == "Webpage")
            {
                webpageCreateHub.loadingAnima.SetActive(true);
                webpageCreateHub.pagePreviewImage.gameObject.SetActive(false);
                webpageCreateHub.pagePreviewImage.texture = null;
            }
            else
            {
                imageCreateHub.loadingAnima.SetActive(true);
                imageCreateHub.pictureImage.gameObject.SetActive(false);
                imageCreateHub.pictureImage.texture = null;
            }
        }


        /// <summary>
        /// Hides both loading animations, shows both preview images again, and sets the webpage
        /// imageStatus back to "IDLE".
        /// </summary>
        public void UploadPictureFailure()
        {
            nullValueTip.text = "Fail to upload";
            webpageCreateHub.loadingAnima.SetActive(false);
            imageCreateHub.loadingAnima.SetActive(false);
            webpageCreateHub.pagePreviewImage.gameObject.SetActive(true);
            imageCreateHub.pictureImage.gameObject.SetActive(true);
            webpageCreateHub.imageStatus = "IDLE";
        }


        /// <summary>
        /// Writes the returned path into the current panel's path field. That change runs
        /// ShowPicture, which loads the picture if the extension matches.
        /// </summary>
        public void UploadPictureSuccess(string imagePath)
        {

            if (nodeTypeDropdown.captionText.text == "Webpage")
            {
                webpageCreateHub.webpagePicturePathText.text = imagePath;
            }
            else
            {
                imageCreateHub.picturePathText.text = imagePath;
            }
        }


        /// <summary>
        /// The CreateEditPanelTrigger argument is not read; the posted payload is always
        /// "EDIT_CREATE_PANEL".
        /// </summary>
        void MouseOnPanel(CreateEditPanelTrigger theTrigger)
        {
            PostMessage(new TZUIEvent("MOUSE_ON_PANEL", this, "EDIT_CREATE_PANEL"));
        }


        void MouseExitPanel(CreateEditPanelTrigger theTrigger)
        {
            PostMessage(new TZUIEvent("MOUSE_EXIT_PANEL", this, "EDIT_CREATE_PANEL"));
        }
    }
}
