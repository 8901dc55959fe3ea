/*
 * Polls the arrow keys and D every frame and posts KEY_UP events through the hub's message
 * channel, carrying "up", "down" or "D" as the payload.
 */
using UnityEngine.UI;
using UnityEngine;
using CalreRexFramework;

namespace AlriZo
{
	//==================================
	//
	//						键盘输入hub
	//
	//
	//==================================
	public class KeyBoardHub : BaseHub {

        

        // Update is called once per frame
        void Update()
        {

            if (Input.GetKeyUp(KeyCode.UpArrow))
            {
                PostMessage(new KeyEvent("KEY_UP", this, "up"));
            }
            else if (Input.GetKeyUp(KeyCode.DownArrow))
            {
                PostMessage(new KeyEvent("KEY_UP", this, "down"));
            }

            // While an arrow key is held, this posts again on every frame, so listeners get a
            // repeating stream. On the release frame GetKey is already false, so only the release
            // branch above posts.
            if (Input.GetKey(KeyCode.UpArrow))
            {
                PostMessage(new KeyEvent("KEY_UP", this, "up"));
            }
            else if (Input.GetKey(KeyCode.DownArrow))
            {
                PostMessage(new KeyEvent("KEY_UP", this, "down"));
            }
            if (Input.GetKeyUp(KeyCode.D))
            {
                PostMessage(new KeyEvent("KEY_UP", this, "D"));
            }
        }

    }

}
