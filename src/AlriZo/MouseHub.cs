/*
 * Polls the mouse every frame. Presses and releases of the left and right buttons are posted as
 * MOUSE_DOWN or MOUSE_UP events. The right button's down/up state and both buttons' held state are
 * kept in public flags. Pointer movement and scroll are cached in curMouseX, curMouseY and
 * curScroll for listeners to read, and MOUSE_IO_UPDATE is posted whenever any of them differs from
 * the previous frame's value.
 */
using UnityEngine.UI;
using UnityEngine;
using CalreRexFramework;

namespace AlriZo
{
	//==================================
	//
	//						顶层Hub
	//
	//
	//==================================
	public class MouseHub : BaseHub {

        public Text debugText;
        public float curMouseX;
        public float curMouseY;
        public float curScroll;
        public bool isLeftDown = false;
        public bool isLeftHeldDown = false;
        public bool isLeftUp = false;
        public bool isRightDown = false;
        public bool isRightHeldDown = false;
        public bool isRightUp = false;

        // Update is called once per frame
        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                PostMessage(new MouseEvent("MOUSE_DOWN", this, "left_down"));
            }
            if (Input.GetMouseButtonUp(0))
            {
                PostMessage(new MouseEvent("MOUSE_UP", this, "left_up"));
            }

            if (Input.GetMouseButtonDown(1))
            {
                isRightDown = true;
                isRightUp = false;
                PostMessage(new MouseEvent("MOUSE_DOWN", this, "right_down"));
            }
            if (Input.GetMouseButtonUp(1))
            {
                isRightDown = false;
                isRightUp = true;
                PostMessage(new MouseEvent("MOUSE_UP", this, "right_up"));
            }

            // Both held flags are cleared and then re-read on every frame, so each is true only on
            // frames where GetMouseButton reports that button down.
            isLeftHeldDown = false;
            isRightHeldDown = false;
            if (Input.GetMouseButton(0))
            {
                isLeftHeldDown = true;
            }
            if (Input.GetMouseButton(1))
            {
                isRightHeldDown = true;
            }

            // Comparing against the cached readings means no event is posted on consecutive frames
            // with identical values, such as a still mouse reporting zero.
            if (curMouseX != Input.GetAxis("Mouse X") || curMouseY != Input.GetAxis("Mouse Y") || curScroll != Input.GetAxis("Mouse ScrollWheel"))
            {
                curMouseX = Input.GetAxis("Mouse X");
                curMouseY = Input.GetAxis("Mouse Y");
                curScroll = Input.GetAxis("Mouse ScrollWheel");
                PostMessage(new TZIOEvenet("MOUSE_IO_UPDATE", this));
            }
        }
    }

}
