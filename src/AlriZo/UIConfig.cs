using UnityEngine;

namespace AlriZo
{
    public class UIConfig : MonoBehaviour
    {
        /// <summary>
        /// Seconds after an accepted tree load during which further loads are dropped.
        /// </summary>
        public float loadForbidTime = 2f;
    }
}
