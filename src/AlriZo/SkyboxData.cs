using UnityEngine;

namespace AlriZo
{
    public class SkyboxData : MonoBehaviour
    {
        /// <summary>
        /// Index of the skybox in use; it is saved with the tree.
        /// </summary>
        public int curSkyId;

        public void ResetData()
        {
            curSkyId = 0;
        }
    }
}
