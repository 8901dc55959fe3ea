using UnityEngine.UI;
using CalreRexFramework;
using Crosstales.FB;

namespace AlriZo
{
    /// <summary>
    /// The open and save buttons: each asks the file dialog for a path and, when one is chosen,
    /// keeps it here and posts BUTTON_LOAD_TREE or BUTTON_SAVE_TREE for CoreController. A cancelled
    /// dialog posts nothing.
    /// </summary>
    public class FileSaveAndLoadHub : BaseHub
    {
        public static string openPath = "";
        public static string savePath = "";
        /// <summary>
        /// On the web the tree comes as this XML text instead of from openPath.
        /// </summary>
        public static string webXmlStr = "";
        public static bool isWeb = false;

        public Button openFileButton;
        public Button saveFileButton;
        public string defaultFileName = "evriVikTree";
        public string fileExtension = "evrivik";

        void Start()
        {
            openFileButton.onClick.AddListener(OpenFile);
            saveFileButton.onClick.AddListener(SaveFile);
        }

        public void OpenFile()
        {
            string path = FileBrowser.OpenSingleFile(fileExtension);
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            openPath = path;
            PostMessage(new TZUIEvent(TZUIEvent.BUTTON_LOAD_TREE, this));
        }

        public void SaveFile()
        {
            string path = FileBrowser.SaveFile(defaultFileName, fileExtension);
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            savePath = path;
            PostMessage(new TZUIEvent(TZUIEvent.BUTTON_SAVE_TREE, this));
        }
    }
}
