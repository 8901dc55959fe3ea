using UnityEngine;

namespace AlriZo
{
    public class NowLanguage : MonoBehaviour
    {
        /// <summary>
        /// 0 English, 1 Chinese; the index into every language array.
        /// </summary>
        public int language;
    }
}
