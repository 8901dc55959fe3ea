/*
 * Logs the load state of the Browser on this object each time its navigation state changes: one
 * message while loading and another once loaded.
 */
using UnityEngine;
using ZenFulcrum.EmbeddedBrowser;

public class BrowserTest : MonoBehaviour
{
    private Browser browser;

    private void Awake()
    {
        browser = GetComponent<Browser>();

        browser.onNavStateChange += onNavStateChange;
    }

    private void onNavStateChange()
    {
        if (!browser.IsLoaded)
        {
            Debug.LogError("正在加载...");
        }
        else
        {
            Debug.LogError("加载完成...");
        }
    }

    void OnDestroy()
    {
        browser.onNavStateChange -= onNavStateChange;
    }
}
