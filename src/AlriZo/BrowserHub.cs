/*
 * Hosts an embedded browser in a panel that hides itself shortly after Start. Opening loads a
 * non-empty URL and shows the panel, while closing blanks the page, clears cookies and hides it.
 */
using UnityEngine;
using CalreRexFramework;
using ZenFulcrum.EmbeddedBrowser;
using UnityEngine.UI;

namespace AlriZo
{
    public class BrowserHub : BaseHub
    {
        public GameObject browserParent;
        public Browser browser;

        public Button closeBtn;

        void Start()
        {
            closeBtn.onClick.AddListener(CloseBrowser);

            browserParent = browser.transform.parent.gameObject;

            // The browser gets its own cookie manager so that CloseBrowser can clear all cookies.
            browser.CookieManager = new CookieManager(browser);

            //close the panel after a few frames
            Invoke("CloseBrowser", 0.01f);
        }

        void CloseBrowser()
        {
            browser.LoadURL("about:blank", true);

            browser.CookieManager.ClearAll();

            browserParent.SetActive(false);

            //avoid block the scroll view after the panel is deactived
            browser.transform.localPosition = new Vector3(0, 0, 0);
        }

        public void OpenURL(string _url)
        {
            if (_url != "")
            {
                browser.LoadURL(_url, true);
                browserParent.SetActive(true);
            }
        }

    }
}
