/*
 * Forwards highlight requests to PlaneOutline's static OutlineEnter and OutlineExit. Unlike the
 * other hubs, it is a plain MonoBehaviour and posts no messages.
 */
using UnityEngine.Networking;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CalreRexFramework;


namespace AlriZo
{
	//==================================
	//
	//
	// 物体命中高亮hub
	//
	//
	//==================================
	public class OutlineHub : MonoBehaviour {

        public void TriggerOutline(Transform inTransform)
        {
            PlaneOutline.OutlineEnter(inTransform);
        }
        public void CloseOutline()
        {
            PlaneOutline.OutlineExit();
        }
    }

}
