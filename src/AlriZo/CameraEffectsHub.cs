/*
 * Shows or hides the filter overlay by enabling or disabling effectImg's rendering; the image
 * object itself stays in the hierarchy.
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
	// 摄像机滤镜Hub
	//
	//
	//==================================
	public class CameraEffectsHub : BaseHub {
        public Image effectImg;

        public void EffectCtrl(bool isOn)
        {
            if (isOn)
            {
                effectImg.enabled = true;
            }
            else
            {
                effectImg.enabled = false;
            }
        }

    }

}
