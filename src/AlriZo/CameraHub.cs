/*
 * Moves the camera pivot and the CameraRotate values between two sets of numbers from
 * CameraConfig: the current values (CurOffsetY, CurDistance, DegreeX, DegreeY) or the defaults
 * (OffsetY, Distance, with both angles zeroed).
 */
using UnityEngine;
using CalreRexFramework;
namespace AlriZo
{
    public class CameraHub : BaseHub
    {
        public CameraRotate cameraRotate;
        public Transform originalCamArgu;
        public CameraConfig cameraConfig;
        public GameObject mainCamera;

        public void SetCamArgu()
        {
            // Only the pivot's height comes from config; its x and z are forced to 0.
            originalCamArgu.position = new Vector3(0, cameraConfig.CurOffsetY, 0);
            cameraRotate.averageDistance = cameraConfig.CurDistance;
            cameraRotate.xDeg = cameraConfig.DegreeX;
            cameraRotate.yDeg = cameraConfig.DegreeY;
        }

        public void ResetCamArgu()
        {
            originalCamArgu.position = new Vector3(0, cameraConfig.OffsetY, 0);
            cameraRotate.averageDistance = cameraConfig.Distance;
            cameraRotate.xDeg = 0;
            cameraRotate.yDeg = 0;
        }
        public void ResetPos()
        {
            cameraRotate.ResetPos();
        }
    
        /// <summary>
        /// Toggles whether CameraRotate accepts mouse drags.
        /// </summary>
        public void SetCamRotateStatus(bool couldDrag)
        {
            cameraRotate.couldDrag = couldDrag;
        }
    }
}
