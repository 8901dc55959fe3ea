/*
 * Shows the update tip when a reported version number exceeds the local versionData.versionId, and
 * posts UPDATE_TIP_TRIGGER when the tip's button is clicked.
 */
using UnityEngine.Networking;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CalreRexFramework;


namespace AlriZo
{
	//==================================
	//
	//
	// 版本更新hub
	//
	//
	//==================================
	public class VersionDataHub : BaseHub {

        public VersionData versionData;
        public GameObject updateTip;

        void Start()
        {
            // updateTip must carry a Button component for the click listener to be attached.
            if (updateTip != null)
            {
                updateTip.GetComponent<Button>().onClick.AddListener(UpdateTipTirgger);
            }
        }

        public void CompareData(float ID, string Name)
        {
            // Only a strictly greater ID shows the tip. Name is not used.
            if (ID > versionData.versionId)
            {
                updateTip.SetActive(true);
            }
        }
        public void UpdateTipTirgger()
        {
            PostMessage(new DataEvent("UPDATE_TIP_TRIGGER", this));
        }
        public void OpenDownloadPage(string downloadPageURL)
        {
            // An empty URL is ignored; any other string goes to Application.OpenURL unchanged.
            if (downloadPageURL != "")
            {
                Application.OpenURL(downloadPageURL);
            }
        }

    }

}
