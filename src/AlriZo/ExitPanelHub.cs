/*
 * Shows a quit confirmation: the panel starts hidden, OpenExitPanel shows it, the quit button ends
 * the application and the return button hides it again, posting CLOSE_PANEL_TRIGGER tagged
 * EXIT_PANEL so listeners know it closed.
 */
using UnityEngine;
using UnityEngine.UI;
using CalreRexFramework;

namespace AlriZo
{
    public class ExitPanelHub : BaseHub
    {
        public GameObject exitPanel;

        public Button quitButton;

        public Button returnButton;


        void Start()
        {
            exitPanel.SetActive(false);
            quitButton.onClick.AddListener(ExitEXE);
            returnButton.onClick.AddListener(NotExit);
        }

        public void OpenExitPanel()
        {
            exitPanel.SetActive(true);
        }

        public void ExitEXE()
        {
            Application.Quit();
        }

        public void NotExit()
        {
            exitPanel.SetActive(false);
            PostMessage(new TZUIEvent("CLOSE_PANEL_TRIGGER", this, "EXIT_PANEL"));
        }
    }
}
