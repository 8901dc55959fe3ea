/*
 * When a page load reports status 404, shows the HTML from the "ExplainUnzip" text resource,
 * pauses the HUD if one exists and sets timeScale to 1. An ERR_ABORTED fetch error queues a page
 * replacer with an empty callback.
 */
using UnityEngine;
using ZenFulcrum.EmbeddedBrowser;


namespace ZenFulcrum.EmbeddedBrowser {
[RequireComponent(typeof(Browser))]
public class ExplainUnzip : MonoBehaviour {
	public void Start() {
		Browser browser = GetComponent<Browser>();
		browser.onLoad += (data) => {
			if ((int)data["status"] == 404) {
				browser.LoadHTML(Resources.Load<TextAsset>("ExplainUnzip").text, null);
				if (HUDManager.Instance) 
					HUDManager.Instance.Pause();
				Time.timeScale = 1;
			}
		};

		browser.onFetchError += (data) => {
			if ((string)data["error"] == "ERR_ABORTED") {
				browser.QueuePageReplacer(() => {
				}, 1);
			}
		};
	}
}

}
