/*
 * Applies the screen size from EnvironSetting. An IsFull value of 0 gives a window, and any other
 * value gives full screen.
 */
using UnityEngine;
using CalreRexFramework;
namespace AlriZo
{
    public class EnvironmentHub : BaseHub
    {
        public void SetConfig()
        {
            if(EnvironSetting.IsFull == 0)
            {
                Screen.SetResolution(EnvironSetting.ScreenWidth, EnvironSetting.ScreenHeight, false);

            }
            else
            {
                Screen.SetResolution(EnvironSetting.ScreenWidth, EnvironSetting.ScreenHeight, true);
            }
        }
    }
}
