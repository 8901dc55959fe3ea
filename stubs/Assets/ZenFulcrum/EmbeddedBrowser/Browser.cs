// Stand-in of the embedded web browser asset's Browser component (a Chromium view in the scene).
// The page is not rendered: a navigation fetches the page through UnityWebRequest to learn its
// HTTP status, then raises the events the callers listen to, over the following frames. Page
// scripts are not run, except that each window.open("url") in a loaded page opens a new window.
using System;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Networking;

namespace ZenFulcrum.EmbeddedBrowser
{
    public class Browser : MonoBehaviour
    {
        /// <summary>
        /// What the browser does when a page opens a new window: nothing, or load it in the browser
        /// the new-window handler makes.
        /// </summary>
        public enum NewWindowAction
        {
            Ignore,
            NewBrowser
        }

        /// <summary>
        /// Raised when a navigation starts and when it ends (IsLoaded tells which).
        /// </summary>
        public event Action onNavStateChange;

        /// <summary>
        /// Raised when a page has loaded, with "status" (the HTTP status, 200 for a page not fetched
        /// over HTTP) and "url". A 404 page loads too.
        /// </summary>
        public event Action<JSONNode> onLoad;

        /// <summary>
        /// Raised when a page could not be fetched, with "error" and "url": ERR_CONNECTION_FAILED
        /// when the server was not reached, ERR_ABORTED when another navigation replaced it.
        /// </summary>
        public event Action<JSONNode> onFetchError;

        public CookieManager CookieManager { get; set; }

        /// <summary>
        /// Where the page's input comes from; null takes no input.
        /// </summary>
        public IBrowserUI UIHandler { get; set; }

        public bool IsLoaded { get; private set; }

        private string url = "";
        private bool loading;
        private bool fetchPage;
        private bool startPending;
        private int loadId;

        private int width;
        private int height;

        private NewWindowAction newWindowAction;
        private INewWindowHandler newWindowHandler;

        private Action pageReplacer;
        private float pageReplacerPriority;

        /// <summary>
        /// Setting it navigates there.
        /// </summary>
        public string Url
        {
            get { return url; }
            set { LoadURL(value, false); }
        }

        /// <summary>
        /// Navigates to url; unless force, a url that is already the current one is not loaded again.
        /// </summary>
        public void LoadURL(string url, bool force)
        {
            if (!force && url == this.url)
            {
                return;
            }
            Navigate(url, true);
        }

        /// <summary>
        /// Shows the given page under url (about:blank when null); nothing is fetched.
        /// </summary>
        public void LoadHTML(string html, string url)
        {
            Navigate(url ?? "about:blank", false);
        }

        /// <summary>
        /// Sets the size, in pixels, the page would render at.
        /// </summary>
        public void Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public void SetNewWindowHandler(NewWindowAction action, INewWindowHandler handler)
        {
            newWindowAction = action;
            newWindowHandler = handler;
        }

        /// <summary>
        /// Queues an action that replaces the current page; of those queued in one frame, the one
        /// with the highest priority runs on the next frame.
        /// </summary>
        public void QueuePageReplacer(Action replacePage, float priority)
        {
            if (pageReplacer == null || priority > pageReplacerPriority)
            {
                pageReplacer = replacePage;
                pageReplacerPriority = priority;
            }
        }

        private void Navigate(string url, bool fetch)
        {
            if (loading)
            {
                RaiseFetchError(this.url, "ERR_ABORTED");
            }
            this.url = url;
            fetchPage = fetch && (url.StartsWith("http://") || url.StartsWith("https://"));
            loading = true;
            IsLoaded = false;
            loadId++;
            startPending = true;
            if (onNavStateChange != null)
            {
                onNavStateChange();
            }
        }

        private void Update()
        {
            if (startPending)
            {
                startPending = false;
                StartCoroutine(Load(loadId));
            }
            if (pageReplacer != null)
            {
                Action replacePage = pageReplacer;
                pageReplacer = null;
                replacePage();
            }
        }

        private IEnumerator Load(int id)
        {
            string loadUrl = url;
            int status = 200;
            string error = null;
            string page = null;
            if (fetchPage)
            {
                UnityWebRequest request = UnityWebRequest.Get(loadUrl);
                yield return request.SendWebRequest();
                if (request.isNetworkError)
                {
                    error = "ERR_CONNECTION_FAILED";
                }
                else
                {
                    status = (int)request.responseCode;
                    page = request.downloadHandler.text;
                }
                request.Dispose();
            }
            else
            {
                yield return null;
            }

            // A later navigation has taken over (and reported this one aborted).
            if (id != loadId)
            {
                yield break;
            }

            loading = false;
            IsLoaded = true;
            if (onNavStateChange != null)
            {
                onNavStateChange();
            }
            if (error != null)
            {
                RaiseFetchError(loadUrl, error);
            }
            else if (onLoad != null)
            {
                JSONNode data = new JSONNode();
                data["status"] = status;
                data["url"] = loadUrl;
                onLoad(data);
            }
            // The page's window.open calls run once it has loaded, unless it was left meanwhile.
            if (page != null && id == loadId)
            {
                OpenWindows(page, loadUrl);
            }
        }

        /// <summary>
        /// Each window.open("url") of the page (the url taken relative to the page) opens a new
        /// window: with NewBrowser, the handler makes a browser and the url loads in it.
        /// </summary>
        private void OpenWindows(string page, string pageUrl)
        {
            if (newWindowAction != NewWindowAction.NewBrowser || newWindowHandler == null)
            {
                return;
            }
            foreach (Match open in Regex.Matches(page, @"window\.open\(\s*[""']([^""']*)[""']"))
            {
                Browser window = newWindowHandler.CreateBrowser(this);
                window.LoadURL(new Uri(new Uri(pageUrl), open.Groups[1].Value).ToString(), true);
            }
        }

        private void RaiseFetchError(string url, string error)
        {
            if (onFetchError != null)
            {
                JSONNode data = new JSONNode();
                data["error"] = error;
                data["url"] = url;
                onFetchError(data);
            }
        }
    }
}
