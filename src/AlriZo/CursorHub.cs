/*
 * Switches the mouse cursor by state string, with one texture per state and a shared hot spot and
 * cursor mode. Any unknown string restores the system cursor.
 */
using UnityEngine;
using CalreRexFramework;

namespace AlriZo
{
    public class CursorHub : BaseHub
    {
        public Texture2D onPanelTexture;
        public Texture2D onDragTexture;
        public Texture2D onImgTexture;
        public Texture2D onClickTexture;
        /// <summary>
        /// onCouldPreview serves ON_IMAGE_VIEW and onForbidPreview serves ON_IMAGE_FORBID.
        /// </summary>
        public Texture2D onCouldPreview;
        public Texture2D onForbidPreview;

        /// <summary>
        /// A hot spot of (0,0) puts the click point at the texture's top-left corner.
        /// </summary>
        public Vector2 hotSpot = new Vector2(0f, 0f);
        public CursorMode cursorMode = CursorMode.Auto;

        void Start()
        {

        }

        public void ChangeCursor(string inCursor)
        {
            if (inCursor == "ON_PANEL")
            {
                Cursor.SetCursor(onPanelTexture, hotSpot, cursorMode);
            }
            else if (inCursor == "ON_DRAG")
            {
                Cursor.SetCursor(onDragTexture, hotSpot, cursorMode);
            }
            else if(inCursor == "ON_CLICK")
            {
                Cursor.SetCursor(onClickTexture, hotSpot, cursorMode);
            }
            else if(inCursor == "ON_IMAGE_VIEW")
            {
                Cursor.SetCursor(onCouldPreview, hotSpot, cursorMode);
            }
            else if(inCursor == "ON_IMAGE_FORBID")
            {
                Cursor.SetCursor(onForbidPreview, hotSpot, cursorMode);
            }
            else
            {
                // A null texture resets to the default cursor, with a zero hot spot instead of the
                // configured one.
                Cursor.SetCursor(null, Vector2.zero, cursorMode);
            }
        }          
    }
}
