using UnityEngine;
using CalreRexFramework;

namespace AlriZo
{
    public class EndController : BaseController
    {
        public UIHub uiHub;
        public EndUIHub endUIHub;
        public NetworkHub networkHub;
        public override void GameEndReady()
        {
            Debug.Log("Game End Ready");
            GameStatus.GAME_STATUS = "GAME_END_LOOP";
            // After 5 seconds the status returns to INIT, which restarts the init flow.
            Invoke("CleanUpProcess", 5f);
        }
        public override void GameEndLoop()
        {
            Debug.Log("Game End LOOP");
        }
        public override void CleanUpProcess()
        {
            GameStatus.GAME_STATUS = "INIT";
        }
        public override void GameExitProcess()
        {
        }
    }
}
