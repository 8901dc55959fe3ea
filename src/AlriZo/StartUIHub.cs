using QuariDex.Base.Instance;
using CalreRexFramework;
using UnityEngine;
using UnityEngine.UI;

namespace AlriZo {
    // Input: None.
    // Fucntion: Shows the start UI.
    // Output: None.
    public class StartUIHub : BaseHub
    {
        // Start button.
        public Button startButton;

        public void Start()
        {
            // Init runs before the listener is added, so it cannot depend on the start button
            // being wired.
            Init();
            Configuration();
        }


        // Input: None.
        // Fucntion: Set the trigger to initial the attribute.
        // Output: None.
        void Configuration()
        {
            startButton.onClick.AddListener(() => StartButtonTrigger());            
        }

        
        // Input: None.
        // Fucntion: Tigger the start button.
        // P.s. Send the TZTreeEvent("TZ_DATA_LOAD_OVER").
        // Output: None.
        void StartButtonTrigger()
        {
            // Posting TZ_DATA_LOAD_OVER is what begins loading; this hub does nothing more after
            // the click.
            PostMessage(new TZTreeEvent("TZ_DATA_LOAD_OVER",this));
        }


        public void Init()
        {

        }


        public void ShowSelectionUI()
        {
            
        }
        

        void CloseBuildingImage()
        {
            
        }

    }
}
