/*
 * Keeps the URL field in step with the browser on every navigation change, except while the user
 * is editing it. Finishing an edit navigates to the typed URL.
 */
using UnityEngine;
using ZenFulcrum.EmbeddedBrowser;
using UnityEngine.UI;

namespace ZenFulcrum.EmbeddedBrowser {
/**
Simplest possible example that demos how to create a basic web browser window.
*/
[RequireComponent(typeof(Browser))]
public class SimpleController : MonoBehaviour {
	Browser browser;

	public InputField urlInput;

	public void Start() {
		browser = GetComponent<Browser>();

		browser.onNavStateChange += () => {
			if (!urlInput.isFocused) {
				urlInput.text = browser.Url;
			}
		};
		urlInput.onEndEdit.AddListener((v) => {
			// onEndEdit also fires when focus is lost. Only Enter or keypad Enter navigates; any
			// other ending restores the current URL.
			if (Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.KeypadEnter)) {
				urlInput.DeactivateInputField();
				GoToURLInput();
			}
			else {
				urlInput.text = browser.Url;
			}
		});
	}

	public void GoToURLInput() {
		browser.Url = urlInput.text;
	}
}

}
