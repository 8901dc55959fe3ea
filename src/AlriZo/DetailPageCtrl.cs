/*
 * Turns the camera effect on and off as the detail panel opens and closes, calls
 * audioHub.IsBGMPlay on VIDEO_PLAY_TRIGGER, and ignores other message names.
 */
using CalreRexFramework;
using UnityEngine;
using UnityEngine.UI;


namespace AlriZo {
	public class DetailPageCtrl : MonoBehaviour {
        public CoreController curLeader;

        public void ReceiveMessage(BaseEvent inMessage,BaseManager sender,CoreController leader) {
			if (inMessage.msgName == "DETAIL_PANEL_ON") {
                leader.cameraEffectHub.EffectCtrl(true);
			} else if (inMessage.msgName == "DETAIL_PANEL_OFF") {
                leader.cameraEffectHub.EffectCtrl(false);
            } else if (inMessage.msgName == "VIDEO_PLAY_TRIGGER") {
                leader.audioHub.IsBGMPlay();
            }
		}
	}
}
