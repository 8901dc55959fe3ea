// Stand-in of the embedded web browser asset's demo HUD: the one in the scene, its pause and its
// switch to the browsing level. The HUD itself is not drawn; it keeps its state and logs it.
using UnityEngine;

namespace ZenFulcrum.EmbeddedBrowser
{
    public class HUDManager : MonoBehaviour
    {
        public static HUDManager Instance { get; private set; }

        public bool paused;
        public bool browseLevelLoaded;

        public void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Pauses the game: the HUD shows its pause state and time stops.
        /// </summary>
        public void Pause()
        {
            paused = true;
            Time.timeScale = 0;
            Debug.Log("HUD paused");
        }

        public void LoadBrowseLevel(bool force)
        {
            browseLevelLoaded = true;
            Debug.Log("HUD loads the browse level" + (force ? " (forced)" : ""));
        }
    }
}
