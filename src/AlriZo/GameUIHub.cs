/*
 * Turns the tree-editing buttons into named event-pool messages, each posted with an empty
 * payload, so the actual node work happens in the listeners for those names. Start wires every
 * button and also listens for ADD_ICON_CLICK, which is forwarded as CREATE_BUTTON_TRIGGER. The
 * only condition checked here is on reset, which is blocked while the main panel is open.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AlriZo {
    public class GameUIHub : CalreRexFramework.BaseHub {
        public Button delButton;
        public Text delId;

        public Button delRelButton;
        public InputField delRelId;

        public Button connectButton;
        public Text connectId1;
        public Text connectId2;

        public Button saveButton;
        public InputField saveFileText;

        public Button createButton;

        public Button loadButton;
        public InputField loadTreeIdText;

        public Button removeAllButton;

        public Button resetButton;

        public StatusData statusData;
        

        // Start is called before the first frame update
        void Start() {
            delButton.onClick.AddListener(DelButtonTrigger);
            delRelButton.onClick.AddListener(DelRelButtonTrigger);
            connectButton.onClick.AddListener(ConnectButtonTrigger);
            saveButton.onClick.AddListener(SaveButtonTrigger);
            createButton.onClick.AddListener(CreateButtonTrigger);
            removeAllButton.onClick.AddListener(RemoveAllTrigger);
            loadButton.onClick.AddListener(LoadTreeTrigger);
            resetButton.onClick.AddListener(ResetTrigger);
            // Clicks on an add icon arrive as events, not button clicks, and are handled by
            // CreateNodeTrigger.
            Pool.EventPool.OptIn<AddIcon>("ADD_ICON_CLICK", CreateNodeTrigger);
            
        }

        public void CreateButtonTrigger()
        {
            // CREATE_NODE differs from CREATE_BUTTON_TRIGGER, which CreateNodeTrigger posts for
            // add-icon clicks.
            PostMessage(new TZUIEvent("CREATE_NODE",this,""));
        }
        public void DelButtonTrigger()
        {
            PostMessage(new TZUIEvent("DEL_NODE_TEST_TRIGGER",this,""));
        }
        public void DelRelButtonTrigger() {
            PostMessage(new TZUIEvent("DEL_NODE_REL_TRIGGER",this,""));
        }
        public void ConnectButtonTrigger() {
            PostMessage(new TZUIEvent("UPDATE_NODE_RELATION",this,""));
        }
        public void SaveButtonTrigger() {
            PostMessage(new TZUIEvent("SAVE_XML",this,""));
        }
        public void RemoveAllTrigger()
        {
            PostMessage(new TZUIEvent("CLEAN_TREE",this,""));
        }

        public void LoadTreeTrigger()
        {
            PostMessage(new TZUIEvent("LOAD_TREE_TRIGGER", this, ""));
        }
        public void ResetTrigger()
        {
            // While statusData reports the main panel as on, a reset click does nothing.
            if(!statusData.isMainPanelOn())
            {
                PostMessage(new TZUIEvent("RESET_TREE", this, ""));
            }
            
        }
        /// <summary>
        /// The AddIcon argument is not read; any add-icon click posts the same message.
        /// </summary>
        public void CreateNodeTrigger(AddIcon ad)
        {
            PostMessage(new TZUIEvent("CREATE_BUTTON_TRIGGER", this, ""));
        }
    }
}
