/*
 * Drives the start stage of the game status loop. InitProcess opens the "start" main UI and sets
 * the status to IDLE_LOOP. Half a second later, JumpToCore sets the status to GAME_READY.
 * Separately, when LOAD_CONFIG_DATA_OVER arrives, environmentHub is asked to apply the loaded
 * settings.
 */
using UnityEngine;
using UnityEngine.UI;
using CalreRexFramework;

namespace AlriZo
{
    public class StartController : BaseController
    {
        public UIHub uiHub;
        public TreeGenHub treeGenHub;
        public TreeData treeData;
        public TreeVisualData treeVisualData;
        public EnvironmentHub environmentHub;
        public string StartStatus;
        public float TimeToCloser;
        public float TimeToSelection;
        public override void ReceiveMessage(BaseEvent inMessage, BaseManager sender)
        {
            if (inMessage.msgName == GlobalEvent.LOAD_CONFIG_DATA_OVER)
            {
                environmentHub.SetConfig();
            }
        }
        public override void InitProcess()
        {
            Debug.Log("Init Process:" + this.name);
            uiHub.OpenMainUI("start");
            GameStatus.GAME_STATUS = "IDLE_LOOP";
            // Invoked by name, so renaming JumpToCore means changing this string too.
            Invoke("JumpToCore", 0.5f);
        }
        public override void IdleLoop()
        {
        }
        private void JumpToCore()
        {
            GameStatus.GAME_STATUS = "GAME_READY";
        }
        private void ConfigData()
        {

            // Logs how many nodes treeData currently holds.
            Debug.Log("Tree Data:" + treeData.nodeInfoList.Count);

        }
        public override void IntroLoop()
        {

        }

        public override void SelectionProcess()
        {

        }
        public override void SettingProcess()
        {

        }
    }
}
