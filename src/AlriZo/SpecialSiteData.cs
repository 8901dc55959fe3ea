using UnityEngine;

namespace AlriZo
{
    public class SpecialSiteData : MonoBehaviour
    {
        /// <summary>
        /// A web page whose URL contains one of these opens in the system browser instead of the
        /// embedded one.
        /// </summary>
        public string[] specialSiteArr;
    }
}
