/*
 * Offers a static ON_DEBUG flag, true by default, and a static Log method.
 */
using UnityEngine;

namespace AlriZo{
    public class ZenDebug : MonoBehaviour
    {
        public static bool ON_DEBUG = true;

        public static void Log(string msg)
        {
        }
    }
}
