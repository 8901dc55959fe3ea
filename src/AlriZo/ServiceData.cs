using UnityEngine;

namespace AlriZo
{
    public class ServiceData : MonoBehaviour
    {
        /// <summary>
        /// URL the node pictures are uploaded to.
        /// </summary>
        public string servicePath;
        /// <summary>
        /// 1 sends the "cn" field with an upload.
        /// </summary>
        public int serviceID;
        /// <summary>
        /// Key for the embedly service; the version XML supplies it.
        /// </summary>
        public string EMBEDED_KEY;
    }
}
