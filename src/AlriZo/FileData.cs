using UnityEngine;

namespace AlriZo
{
    public class FileData : MonoBehaviour
    {
        /// <summary>
        /// Empty means no file is open; ResetData restores that.
        /// </summary>
        public string openFilePath="";
        public void ResetData()
        {
            openFilePath = "";
        }
    }
}
