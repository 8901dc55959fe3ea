/*
 * Turns the "up" and "down" commands into a vertical step on camRotate's desired offset. Any other
 * string is ignored.
 */
using UnityEngine;
using UnityEngine.UI;


using CalreRexFramework;

namespace AlriZo
{
	//==================================
	//
	//
	// 摄像机的视角移动Hub
	//
	//
	//==================================
	public class CamMoveHub : BaseHub
	{
        public CameraRotate camRotate;
        /// <summary>
        /// The number of units each command moves the camera. "down" applies its negation.
        /// </summary>
        public float upDownStep = 1f;


        public void MoveUpDown(string inDir)
        {
            if (inDir == "up")
            {
                camRotate.UpdateDesireOffset(new Vector3(0, upDownStep, 0));
            }
            else if (inDir == "down")
            {
                camRotate.UpdateDesireOffset(new Vector3(0, -upDownStep, 0));
            }
        }

    }

}
