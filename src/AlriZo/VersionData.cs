using UnityEngine;

namespace AlriZo
{
    public class VersionData : MonoBehaviour
    {
        /// <summary>
        /// This build's version; a larger id in the version XML means an update exists.
        /// </summary>
        public float versionId;
        /// <summary>
        /// Where the version XML is read from.
        /// </summary>
        public string xmlPath;
    }
}
