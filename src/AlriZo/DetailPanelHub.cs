/*
 * Fills and shows the detail area from a title plus a URL or text: pictures and videos are
 * downloaded in coroutines, and web pages load in an embedded browser unless the URL matches a
 * special-site entry, which sends it to the system browser. Each open method activates
 * detailPages, shows its own panel and posts DETAIL_PANEL_ON with the kind's name.
 * CloseDetailPanel undoes all of this by clearing texts and textures, stopping every coroutine and
 * disposing the request held in detailRequest. Children of each panel are found by tag (Title,
 * URL, Content), so the panel hierarchies must carry those tags.
 */
using CalreRexFramework;
using System.Collections;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.Networking;
using ZenFulcrum.EmbeddedBrowser;

namespace AlriZo
{
    /// <summary>
    /// Drives the detail area: one of four kinds (image, video, article, web page) is shown at a
    /// time. CloseAllTypePanel runs before each open of the first three, so only that kind stays
    /// active; the web page's browser panel opens over whichever of them was shown last.
    /// </summary>
    public class DetailPanelHub : BaseHub
    {
        /// <summary>
        /// Holds URL substrings; a URL containing any of them opens in the system browser instead
        /// of the embedded one.
        /// </summary>
        public SpecialSiteData specialSiteData;
        public GameObject detailPages;
        public GameObject articlePanel;
        public GameObject imagePanel;
        public GameObject videoPanel;
        /// <summary>
        /// Shown while GetPicture downloads; it is hidden only on success, or else by
        /// CloseDetailPanel.
        /// </summary>
        public GameObject imagePanelLoading;
        public VideoPlayer videoPlayer;
        public Image videoPlayerButtonImage;
        public Sprite playImage;
        public Sprite stopImage;
        public Button[] detailPanelCloseBtnArr;
        public RawImage videoRawImage;
        public RawImage pictureRawImage;
        Texture loadPicture;
        /// <summary>
        /// Holds only the latest request from GetPicture or PlayVideo, so an earlier request still
        /// running is not the one CloseDetailPanel disposes.
        /// </summary>
        UnityWebRequest detailRequest;

        /// <summary>
        /// BrowserInit overwrites this with the browser's parent object, so any value set in the
        /// inspector is replaced.
        /// </summary>
        public GameObject browserPanel;
        public GameObject browserLoading;
        public Browser browser;
        public Button closeBrowserBtn;

        /// <summary>
        /// Its value is playback time in seconds, set each frame by VideoSliderUpdate.
        /// </summary>
        public Slider videoSlider;
        public Scrollbar ArticleScrollbar;

        void Awake()
        {
            // The matching removal is in OnDestroy, so the browser keeps no callback into a
            // destroyed hub.
            browser.onNavStateChange += this.onNavStateChange;
        }
        void onNavStateChange()
        {
            // Keeps the loading indicator in step with the browser: it is shown while a navigation
            // is still loading.
            if (!browser.IsLoaded)
            {
                browserLoading.SetActive(true);
            }
            else
            {
                browserLoading.SetActive(false);
            }
        }
        void OnDestroy()
        {
            browser.onNavStateChange -= this.onNavStateChange;
        }

        void Start()
        {
            //当鼠标划过详情播放视频时触发视频按钮的出现
            Pool.EventPool.OptIn<VideoPlayerEvent>("VideoMouseEnter", VideoMouseEnterTrigger);
            Pool.EventPool.OptIn<VideoPlayerEvent>("VideoMouseExit", VideoMouseExitTrigger);
            Pool.EventPool.OptIn<VideoPlayerEvent>("VideoMouseClick", VideoMouseClickTrigger);

            // Starts at 1, so the button at index 0 gets no listener here.
            for (int i = 1; i < detailPanelCloseBtnArr.Length; i++)
            {
                detailPanelCloseBtnArr[i].onClick.AddListener(CloseDetailPanel);
            }
            closeBrowserBtn.onClick.AddListener(CloseDetailPanel);

            // Runs after the listeners are added, so the browser panel is sent to about:blank and
            // hidden shortly after start.
            BrowserInit();

        }

        #region 四种详情界面UI信息设定
        /// <summary>
        /// 开启图片类详情面板
        /// </summary>
        /// <param name="title">标题</param>
        /// <param name="url">图片链接</param>
        public void OpenImagePanel(string title, string url)
        {
            // Clears the previous picture first, so an empty URL or a failed download leaves the
            // image blank instead of stale.
            pictureRawImage.texture = null;
            OpenDetailPanel();
            CloseAllTypePanel();
            imagePanel.SetActive(true);

            foreach (Transform child in imagePanel.transform)
            {
                if (child.tag == "Title")
                {
                    child.GetComponent<TextMeshProUGUI>().text = title;
                }
                if (child.tag == "URL")
                {
                    pictureRawImage.texture = null;
                    // An empty URL starts no download; one download starts for each child tagged
                    // URL.
                    if (url != "")
                    {
                        StartCoroutine(GetPicture(url));
                    }


                }
            }
            PostMessage(new TZUIEvent("DETAIL_PANEL_ON", this,"image"));
        }
        /// <summary>
        /// 开启视频类详情面板
        /// </summary>
        /// <param name="title">标题</param>
        /// <param name="url">视频链接</param>
        public void OpenVideoPanel(string title, string url)
        {
            OpenDetailPanel();
            CloseAllTypePanel();
            videoPanel.SetActive(true);
            // The texture and slider stay cleared until PlayVideo has sized the new video, so no
            // frame of the last one shows.
            videoRawImage.texture = null;
            videoSlider.gameObject.SetActive(false);
            foreach (Transform child in videoPanel.transform)
            {
                if (child.tag == "Title")
                {
                    child.GetComponent<TextMeshProUGUI>().text = title;
                }
                if (child.tag == "URL")
                {
                    StartCoroutine(PlayVideo(url));
                }
            }
            PostMessage(new TZUIEvent("VIDEO_PLAY_TRIGGER", this, ""));
            PostMessage(new TZUIEvent("DETAIL_PANEL_ON", this,"video"));
        }
        /// <summary>
        /// 开启文章类详情面板
        /// </summary>
        /// <param name="title">标题</param>
        /// <param name="content">内容</param>
        public void OpenArticlePanel(string title, string content)
        {
            OpenDetailPanel();
            CloseAllTypePanel();
            articlePanel.SetActive(true);
            foreach (Transform child in articlePanel.transform)
            {
                if (child.tag == "Title")
                {
                    child.GetComponent<TextMeshProUGUI>().text = title;
                }
                if (child.tag == "Content")
                {
                    child.GetComponent<TMP_InputField>().text = content;
                    // The scrollbar check is deferred by a coroutine because its size only
                    // reflects the new text after layout.
                    StartCoroutine(IsShowScrollbar(ArticleScrollbar));
                }
            }
            PostMessage(new TZUIEvent("DETAIL_PANEL_ON", this, "article"));
        }



        /// <summary>
        /// 当滚动条（文章界面里）的大小为1时隐藏，否则激活
        /// </summary>
        /// <param name="bar">scrollbar</param>
        IEnumerator IsShowScrollbar(Scrollbar bar)
        {
            yield return new WaitForEndOfFrame();
            // A size below 1 means the text is longer than the view, so the bar is needed; 1 means
            // everything fits.
            if (bar.size < 1)
            {
                bar.gameObject.SetActive(true);
            }
            else
            {
                bar.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 视频播放
        /// </summary>
        /// <param name="path">视频链接</param>
        IEnumerator PlayVideo(string path)
        {
            // Path.GetExtension keeps the dot, and the check below is case-sensitive, so only a
            // path ending in exactly ".mp4" plays.
            string extension = Path.GetExtension(path);
            UnityWebRequest request = detailRequest = UnityWebRequestTexture.GetTexture(path);
            // The response only confirms the URL is reachable; the VideoPlayer then streams from
            // the same path itself.
            yield return request.SendWebRequest();
            if (request.isNetworkError || request.isHttpError)
            {
                Debug.Log(request.error);
            }
            else if (extension != ".mp4")
            {
                Debug.Log("Video extension error");
            }
            else
            {
                videoPlayer.url = path;
                // Play then Pause makes the player load the clip, and the half-second wait lets
                // width and height become available before sizing.
                videoPlayer.Play();
                videoPlayer.Pause();
                yield return new WaitForSeconds(0.5f);
                print(videoPlayer.width);
                print(videoPlayer.height);
                int w = int.Parse(videoPlayer.width.ToString());
                int h = int.Parse(videoPlayer.height.ToString());
                // Fits the video inside 700 by 425 while keeping its ratio, with integer division;
                // for 1920×1080, h becomes 1080·700/1920 = 393 and w 700; for 800×1000, first
                // 700×875, then w = 700·425/875 = 340 and h = 425.
                if (w > 700)
                {
                    h = h * 700 / w;
                    w = 700;
                }
                if (h > 425)
                {
                    w = w * 425 / h;
                    h = 425;
                }
                videoRawImage.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(w, h);

                // Taken with GetTemporary; CleanDetailPanel hands it back when the panel closes.
                RenderTexture rt = RenderTexture.GetTemporary(w, h);
                videoPlayer.targetTexture = rt;
                videoRawImage.texture = rt;
                videoPlayerButtonImage.sprite = null;
                videoPlayerButtonImage.color = new Color(1, 1, 1, 0);
                videoPlayer.Play();
                videoSlider.minValue = 0;
                // Clip length in seconds, frames over frames per second, so the slider's range
                // matches videoPlayer.time.
                videoSlider.maxValue = (float)videoPlayer.frameCount / videoPlayer.frameRate;
                // The slider's width follows the video's, taking 705 as full width; a 340-wide
                // video scales it to about 0.48.
                videoSlider.GetComponent<RectTransform>().localScale = new Vector3(w / 705f, 1, 1);
                videoSlider.gameObject.SetActive(true);
                StartCoroutine(VideoSliderUpdate());
            }
            // Runs on every outcome, including errors and wrong extensions.
            request.Dispose();
        }
        /// <summary>
        /// 从URL获得图片
        /// </summary>
        /// <param name="path">图片链接</param>
        IEnumerator GetPicture(string path)
        {
            imagePanelLoading.SetActive(true);
            UnityWebRequest request = detailRequest = UnityWebRequestTexture.GetTexture(path);
            yield return request.SendWebRequest();
            if (request.isNetworkError || request.isHttpError)
            {
                Debug.Log(request.error);
            }
            else
            {
                print("加载成功");
                // 1.6 is the widest shape the picture may take; the scale keeps the texture's
                // ratio, using x = ratio, y = 1 for narrower images and x = 1.6, y = 1.6/ratio for
                // wider ones, so a 2:1 image gets (1.6, 0.8) and a 4:3 one (1.33, 1).
                float originRatio = 1.6f;
                float scaleRatio = 1f;
                RawImage imgPlane = pictureRawImage;
                // The texture and scale are set inside the callback handed to ImageScale.Scale,
                // not directly from the download.
                ImageScale.Instance.Scale(((DownloadHandlerTexture)request.downloadHandler).texture, scaleRatio, (Texture2D t2d) =>
                {
                    imgPlane.texture = t2d;

                    //根据图片大小来设置RawImage比例
                    Texture texture = imgPlane.texture;
                    float imgRatio = (float)texture.width / (float)texture.height;
                    if (imgRatio < originRatio)
                    {
                        imgPlane.transform.localScale = new Vector3(imgRatio, 1f, 1f);
                    }
                    else
                    {
                        imgPlane.transform.localScale = new Vector3(originRatio, originRatio / imgRatio, 1f);
                    }
                }, true, false);
                imagePanelLoading.SetActive(false);
            }
            request.Dispose();
        }
        #endregion

        #region 清理和关闭详情界面
        //开启详情界面
        private void OpenDetailPanel()
        {
            detailPages.SetActive(true);
        }
        /// <summary>
        /// 关闭详情界面
        /// </summary>
        public void CloseDetailPanel()
        {
            // VIDEO_PLAY_TRIGGER is posted only if the video or browser panel is still active, the
            // same event OpenVideoPanel and OpenBrowserPanel post when opening.
            if (videoPanel.activeSelf)
            {
                PostMessage(new TZUIEvent("VIDEO_PLAY_TRIGGER", this, ""));
            }
            else if (browserPanel.activeSelf)
            {
                PostMessage(new TZUIEvent("VIDEO_PLAY_TRIGGER", this, ""));

            }
            // CloseBrowser comes before CleanDetailPanel, so the page is blanked and cookies
            // cleared on every close, whichever kind was shown.
            CloseBrowser();
            CleanDetailPanel();
            // Stops the slider loop and any pending download, so a late response cannot fill a
            // panel that is already closed; the download's request is aborted.
            StopAllCoroutines();
            if (detailRequest != null)
            {
                detailRequest.Dispose();
            }
            detailPages.SetActive(false);
            imagePanelLoading.SetActive(false);
            PostMessage(new TZUIEvent("CLOSE_PANEL_TRIGGER", this, "DETAIL_PANEL"));
            PostMessage(new TZUIEvent("DETAIL_PANEL_OFF", this,""));
        }
        /// <summary>
        /// 关闭所有详情界面类型
        /// </summary>
        public void CloseAllTypePanel()
        {
            // The browser panel is hidden here too, so opening an image, video or article also
            // closes any open web page.
            imagePanel.SetActive(false);
            videoPanel.SetActive(false);
            articlePanel.SetActive(false);
            browserPanel.SetActive(false);
        }
        #endregion
        #region VideoButton交互触发
        void VideoMouseEnterTrigger(VideoPlayerEvent vpe)
        {
            // Makes the button visible and shows the action a click would take: stop while
            // playing, play otherwise.
            videoPlayerButtonImage.color = new Color(1, 1, 1, 1);
            if (videoPlayer.isPlaying)
            {
                videoPlayerButtonImage.sprite = stopImage;
            }
            else
            {
                videoPlayerButtonImage.sprite = playImage;
            }
        }
        void VideoMouseExitTrigger(VideoPlayerEvent vpe)
        {

            videoPlayerButtonImage.sprite = null;
            // An alpha of 0 with no sprite hides the button without deactivating it, so it still
            // receives pointer events.
            videoPlayerButtonImage.color = new Color(1, 1, 1, 0);
        }
        void VideoMouseClickTrigger(VideoPlayerEvent vpe)
        {
            // Toggles playback and swaps the sprite to the next action, so it matches what
            // VideoMouseEnterTrigger would show.
            if (videoPlayer.isPlaying)
            {
                videoPlayerButtonImage.sprite = playImage;
                videoPlayer.Pause();

            }
            else
            {
                videoPlayerButtonImage.sprite = stopImage;
                videoPlayer.Play();
            }
        }
        #endregion
        #region 内置浏览器设置和内置浏览器触发
        void BrowserInit()
        {
            browserPanel = browser.transform.parent.gameObject;
            // A cookie manager is attached here because CloseBrowser clears all cookies on each
            // close.
            browser.CookieManager = new CookieManager(browser);
            // Invoked by name after 0.01 s, so the browser is blanked and its panel hidden just
            // after initialisation.
            Invoke("CloseBrowser", 0.01f);
        }
        void CloseBrowser()
        {
            browser.LoadURL("about:blank", true);
            browser.CookieManager.ClearAll();
            browserPanel.SetActive(false);
            // Resets the browser's local position on each close, undoing any offset it was given.
            browser.transform.localPosition = new Vector3(0,0,0);
        }
        /// <summary>
        /// 打开浏览器界面或链接到系统默认浏览器
        /// </summary>
        /// <param name="_url">链接</param>
        public void OpenBrowserPanel(string _url)
        {
            bool isSpecialSite = false;
            if (specialSiteData.specialSiteArr.Length != 0)
            {
                for (int i = 0; i < specialSiteData.specialSiteArr.Length; i++)
                {
                    // Plain substring test, so an entry also matches when it appears anywhere in
                    // the URL, including the path or query. The first matching entry opens the
                    // system browser once.
                    if (_url.Contains(specialSiteData.specialSiteArr[i]))
                    {
                        // The embedded browser is left untouched in this case; only close messages
                        // are posted so other panels treat the detail area as closed.
                        Application.OpenURL(_url);
                        isSpecialSite = true;
                        PostMessage(new TZUIEvent("CLOSE_PANEL_TRIGGER", this, "DETAIL_PANEL"));
                        PostMessage(new TZUIEvent("DETAIL_PANEL_OFF", this,""));
                        break;
                    }
                }
            }
            if (!isSpecialSite)
            {
                // This path does not call CloseAllTypePanel, so the browser panel opens over
                // whatever detail panel was last shown.
                PostMessage(new TZUIEvent("DETAIL_PANEL_ON", this, "webpage"));
                PostMessage(new TZUIEvent("VIDEO_PLAY_TRIGGER", this, ""));
                if (_url != "")
                {
                    browser.LoadURL(_url, true);
                    browserPanel.SetActive(true);
                }
                else
                {
                    // An empty URL opens nothing, and the detail area closes itself after 0.1 s
                    // instead.
                    Invoke("CloseDetailPanel", 0.1f);
                }
            }
        }


        #endregion

        IEnumerator VideoSliderUpdate()
        {
            // Loops until stopped, which happens only through StopAllCoroutines in
            // CloseDetailPanel.
            while (true)
            {
                yield return new WaitForEndOfFrame();
                videoSlider.value = (float)videoPlayer.time;
            }
        }

        /// <summary>
        /// 清理详情界面信息
        /// </summary>
        private void CleanDetailPanel()
        {
            foreach (Transform child in imagePanel.transform)
            {
                pictureRawImage.texture = null;
                if (child.tag == "Title")
                {
                    child.GetComponent<TextMeshProUGUI>().text = "";
                }

            }
            // The temporary render texture taken in PlayVideo is returned here; this must come
            // before targetTexture is cleared, since that is the only reference to it.
            if (videoPlayer.targetTexture != null)
            {
                RenderTexture.ReleaseTemporary(videoPlayer.targetTexture);
            }
            foreach (Transform child in videoPanel.transform)
            {
                videoPlayer.targetTexture = null;
                if (child.tag == "Title")
                {
                    child.GetComponent<TextMeshProUGUI>().text = "";
                }

            }
            // Only text is cleared here; the article scrollbar keeps its state until the next
            // IsShowScrollbar check.
            foreach (Transform child in articlePanel.transform)
            {
                if (child.tag == "Title")
                {
                    child.GetComponent<TextMeshProUGUI>().text = "";
                }
                if (child.tag == "Content")
                {
                    child.GetComponent<TMP_InputField>().text = "";
                }
            }
        }
    }
}
