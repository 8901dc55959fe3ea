using UnityEngine;

namespace AlriZo
{
    /// <summary>
    /// Orbit camera: sits on the camera and places it each frame at currentDistance from a pivot,
    /// turned by xDeg (around the vertical) and yDeg (up and down). The pivot is -targetOffset, so
    /// -targetOffset.y is the height the tree saves. ResetPos takes the pivot from target
    /// (CameraHub.originalCamArgu, which holds the set offset).
    /// </summary>
    public class CameraRotate : MonoBehaviour
    {
        public Transform target;
        // Mouse axes and held left button, copied in by InteractiveCtrl when they change.
        public float curMouseX;
        public float curMouseY;
        public float curScroll;
        public bool isLeftDown = false;
        // Off while a node is dragged, a panel is open or the mouse is over UI.
        public bool couldDrag = false;
        public float xDeg;
        public float yDeg;
        /// <summary>
        /// The wanted distance; currentDistance eases toward it.
        /// </summary>
        public float averageDistance = 10f;
        public float currentDistance;
        /// <summary>
        /// The offset in use; it eases toward the wanted offset that UpdateDesireOffset moves.
        /// </summary>
        public Vector3 targetOffset;
        // Degrees per unit of mouse axis, distance per unit of wheel axis.
        public float xSpeed = 5f;
        public float ySpeed = 5f;
        public float zoomRate = 10f;
        public float yMinLimit = -80f;
        public float yMaxLimit = 80f;
        public float minDistance = 1f;
        public float maxDistance = 100f;
        // How fast distance and offset reach the wanted ones; larger is faster.
        public float dampening = 5f;

        private Vector3 desireOffset;

        void Start()
        {
            ResetPos();
        }

        /// <summary>
        /// Moves the wanted pivot by inOffset (the offset is the pivot negated, so "up" raises the
        /// camera); the camera eases there over the next frames.
        /// </summary>
        public void UpdateDesireOffset(Vector3 inOffset)
        {
            desireOffset -= inOffset;
        }

        /// <summary>
        /// Jumps to the set distance (averageDistance), the set angles (xDeg, yDeg) and the pivot
        /// at the target, with nothing left to ease.
        /// </summary>
        public void ResetPos()
        {
            currentDistance = averageDistance;
            targetOffset = -target.position;
            desireOffset = targetOffset;
            PlaceCamera();
        }

        void Update()
        {
            // Angles and distance are clamped only when the user changes them, so values set
            // from a tree file are kept as they are.
            if (isLeftDown && couldDrag)
            {
                xDeg += curMouseX * xSpeed;
                yDeg = Mathf.Clamp(yDeg - curMouseY * ySpeed, yMinLimit, yMaxLimit);
            }
            if (curScroll != 0)
            {
                averageDistance = Mathf.Clamp(averageDistance - curScroll * zoomRate, minDistance, maxDistance);
            }
            currentDistance = Mathf.Lerp(currentDistance, averageDistance, Time.deltaTime * dampening);
            targetOffset = Vector3.Lerp(targetOffset, desireOffset, Time.deltaTime * dampening);
            PlaceCamera();
        }

        private void PlaceCamera()
        {
            Quaternion rotation = Quaternion.Euler(yDeg, xDeg, 0);
            transform.rotation = rotation;
            transform.position = -targetOffset - rotation * Vector3.forward * currentDistance;
        }
    }
}
