/*
 * Shows and hides an about panel, and every close, including the one at Start, also posts a
 * CLOSE_PANEL_TRIGGER message tagged ABOUT_PANEL through the hub's messaging.
 */
using UnityEngine;
using CalreRexFramework;
using UnityEngine.UI;

namespace AlriZo
{
    public class AboutPanelHub : BaseHub
    {
        public GameObject aboutPanel;
        public Button aboutCloseButton;

        void Start()
        {
            aboutCloseButton.onClick.AddListener(CloseAboutPanel);

            CloseAboutPanel();
        }

        public void OpenAboutPanel()
        {
            aboutPanel.SetActive(true);
        }

        public void CloseAboutPanel()
        {
            aboutPanel.SetActive(false);
            PostMessage(new TZUIEvent("CLOSE_PANEL_TRIGGER", this, "ABOUT_PANEL"));
        }

    }
}
