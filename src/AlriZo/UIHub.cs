/*
 * Switches between four top-level UI roots (start, intro, game, end) and toggles a separate debug
 * root. OpenMainUI makes one root the only active entry in uiArr, AddUI activates a root without
 * hiding the rest, and ChangeSingleUI handles debugUI alone.
 */
using UnityEngine;
using UnityEngine.UI;
using CalreRexFramework;
namespace AlriZo
{
    public class UIHub : BaseHub
    {
        //启动界面
        public GameObject startUI;
        //简介界面
        public GameObject introUI;
        //游戏主界面
        public GameObject gameUI;
        //结束界面
        public GameObject endUI;
        //版本界面
        public GameObject debugUI;

        /// <summary>
        /// Every entry must be non-null, since OpenMainUI calls SetActive on each; an entry such as
        /// debugUI placed here is hidden by each OpenMainUI call.
        /// </summary>
        public GameObject[] uiArr;

        /// <summary>
        /// 打开对应主场景UI
        /// </summary>
        /// <param name="name">场景名字</param>
        public void OpenMainUI(string name)
        {
            GameObject mainUI;
            switch (name)
            {
                case "start":
                    mainUI = startUI;
                    break;
                case "intro":
                    mainUI = introUI;
                    break;
                case "game":
                    mainUI = gameUI;
                    break;
                case "end":
                    mainUI = endUI;
                    break;
                default:
                    return;
            }
            // An unassigned root leaves every UI as it was.
            if (mainUI == null)
            {
                return;
            }
            // If mainUI is not in uiArr, every entry is hidden and mainUI itself is not activated.
            for (int i = 0; i < uiArr.Length; i++)
            {
                if (uiArr[i] == mainUI)
                {
                    mainUI.SetActive(true);
                }
                else
                {
                    uiArr[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// 单独控制本UI
        /// </summary>
        /// <param name="inName">UI的名字 debug</param>
        public void ChangeSingleUI(string inName, bool isOn)
        {
            switch (inName)
            {
                // Only "debug" is recognized; any other name does nothing.
                case "debug":
                    debugUI.SetActive(isOn);
                    break;
            }
        }

        /// <summary>
        /// Same name mapping as OpenMainUI, but only activates the root, only if it is listed in
        /// uiArr, and leaves every other root as it was.
        /// </summary>
        public void AddUI(string name)
        {
            GameObject mainUI;
            switch (name)
            {
                case "start":
                    mainUI = startUI;
                    break;
                case "intro":
                    mainUI = introUI;
                    break;
                case "game":
                    mainUI = gameUI;
                    break;
                case "end":
                    mainUI = endUI;
                    break;
                default:
                    return;
            }
            if (mainUI == null)
            {
                return;
            }
            for (int i = 0; i < uiArr.Length; i++)
            {
                if (uiArr[i] == mainUI)
                {
                    mainUI.SetActive(true);
                }

            }
        }


    }
}
