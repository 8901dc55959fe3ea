/*
 * Switches the end screen between a camera view and a video view, always showing one and hiding
 * the other. Start binds both return buttons to one shared handler and the print button to
 * another, and hides the share interface.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AlriZo {
    public class EndUIHub : CalreRexFramework.BaseHub {
        public Button printButton;
        public Button Camera_returnButton;

        public GameObject cameraUI;
        public GameObject shareInterface;
        public GameObject gongzhonghao;
        public Button Vedio_returnButton;

        public GameObject vedioUI;
        // Start is called before the first frame update
        void Start()
        {
            Camera_returnButton.onClick.AddListener(ReturnButtonTrigger);
            Vedio_returnButton.onClick.AddListener(ReturnButtonTrigger);
            printButton.onClick.AddListener(PrintButtonTrigger);
            shareInterface.SetActive(false);
            
        }
        void PrintButtonTrigger()
        {
           
        }
        void ReturnButtonTrigger()
        {
            
        }
        /// <summary>
        /// After either Open call exactly one of cameraUI and vedioUI is active.
        /// </summary>
        public void OpenCameraEndInterface()
        {
            cameraUI.SetActive(true);
            vedioUI.SetActive(false);
        }
        public void OpenVedioEndInterface()
        {
            cameraUI.SetActive(false);
            vedioUI.SetActive(true);
        }
    }
}
