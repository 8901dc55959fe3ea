/*
 * Listens for KEY_UP events. On the "D" key it flips the global DebugData flag and shows or hides
 * the "debug" UI to match. Other keys and other message names are ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using CalreRexFramework;

namespace AlriZo
{
    public class DebugController : BaseController
    {
        public UIHub uiHub;
        public override void ReceiveMessage(BaseEvent inMessage, BaseManager sender)
        {
            if (inMessage.msgName == GlobalEvent.KEY_UP)
            {
                KeyEvent s_Event = inMessage as KeyEvent;
                // Keeps the sender of the latest handled key event.
                currentSender = sender;
                switch (s_Event.keyValue)
                {
                    case "D":
                        DebugPanelOnOff();
                        break;
                }
            }
        }
        private void DebugPanelOnOff()
        {
            // The flag is flipped first, so the UI call always receives the new state.
            DebugData.IS_DEUBG_ON = !DebugData.IS_DEUBG_ON;
            uiHub.ChangeSingleUI("debug", DebugData.IS_DEUBG_ON);
        }
    }
}
