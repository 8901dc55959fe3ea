using UnityEngine;

namespace AlriZo.External
{
    /// <summary>
    /// Switches the scene's skybox to one of skyboxes, by index.
    /// </summary>
    public class SkyboxHub : MonoBehaviour
    {
        public Material[] skyboxes;
        public SkyboxData skyboxData;

        /// <summary>
        /// Records the id, so the tree saves it, and shows that skybox.
        /// </summary>
        public void SwitchSkybox(int id)
        {
            skyboxData.curSkyId = id;
            RenderSettings.skybox = skyboxes[id];
        }
    }
}
