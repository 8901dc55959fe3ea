/*
 * Acts as the central message hub for a scene where a tree of nodes and links is loaded, built,
 * edited and saved. ReceiveMessage compares each message name in an if/else chain and acts on the
 * shared data objects (treeData, treeVisualData, statusData) through the hub components. Unless a
 * branch returns early, it then passes the same message to seven helper controllers, giving itself
 * as leader. Loading happens in two steps: TriggerLoad hands the data objects to the parser, and
 * only a later TZ_DATA_LOAD_OVER message runs ConfigTree, which gives the same objects to the
 * generators and unit hubs and builds the scene. TreeCleanUp empties everything before a new load.
 */
using UnityEngine;
using UnityEngine.UI;
using CalreRexFramework;
using AlriZo;
using AlriZo.External;

//the core controller consolidation will reals the door for coding changing , and easy to see data flow.
namespace AlriZo
{
	public class CoreController : BaseController
    {
        //public data module
        [Header("Data Module")]
        public TreeData treeData ;
        public TreeVisualData treeVisualData ;
        public StatusData statusData;
        public CameraConfig cameraConfig;
        public UIConfig uiConfig;
        // public scripts
        [Header("Core Script Module")]
        public UIHub uiHub;
        public GameUIHub gameUIHub;
        public TreeGenHub treeGenHub;
        public CurveGenHub curveGenHub;
        public NodeLODViewHub nodeLODViewHub;
        public CamMoveHub camMoveHub;
        public DragClusterHub dragClusterHub;
        public CameraFacingHub cameraFacingHub;
        public TZTreeSaveHub treeSaveHub;
        public TZTreeParserHub tzTreeParserHub;
        /*Unit*/
        public UnitDetailHub unitDetailHub;
        public UnitLinkHub unitLinkHub;
        public UnitAddHub unitAddHub;
        public UnitEditHub unitEditHub;
        public UnitDelHub unitDelHub;
        public OutlineHub outlineHub;
        /*Controller*/
        public CursorHub cursorHub;
        public HelpCurveHub helpCurveHub;
        public DataHub dataHub;
        public CoreUIAssistant coreUIAssistant;
        public CoreDataAssistant coreDataAssistant;
        public UnitCtrl unitCtrl;
        public DetailPageCtrl detailPageCtrl;
        public CreatoinEditCtrl creationEditCtrl;
        public InteractiveCtrl interactiveCtrl;
        public WebReqCtrl webReqCtrl;
        public MouseHub mouseHub;
        public CameraHub cameraHub;
        public CameraEffectsHub cameraEffectHub;
        //Game Logic
        private float loopTick = 2.0f;
        /// <summary>
        /// Min (x) and max (y) of the random horizontal distance that SetNewNodePos uses when
        /// placing a new node.
        /// </summary>
        public Vector2 newNodeRadiusRange;
        /// <summary>
        /// Min (x) and max (y) of the random height used by SetNewNodePos.
        /// </summary>
        public Vector2 newNodeHeight;
        /// <summary>
        /// Time.time of the last load that was accepted; another load request within
        /// uiConfig.loadForbidTime seconds of it is ignored.
        /// </summary>
        private float lastLoadTick;
        /// <summary>
        /// Holds the id of the last node deleted through the delete messages; -1 until a deletion
        /// runs.
        /// </summary>
        public int delNodeId = -1;
        public AudioHub audioHub;
        public NavigationHub navigationHub;
        public NodeEditCreateHub nodeEditCreateHub;
        public StyleHub styleHub;
        public DetailPanelHub detailPanelHub;
        public AboutPanelHub aboutPanelHub;
        public TooltipHub tooltipHub;
        public UploadHub uploadHub;
        public DownloadHub downloadHub;
        public MultiLanguageHub multiLanguageHub;
        public VersionDataHub versionDataHub;
        public SkyboxHub skyboxHub;
        public UIConfigHub uIConfigHub;
        public ExitPanelHub exitPanelHub;

        /// <summary>
        /// When true, GameReadyProcess loads defaultTreeId at start.
        /// </summary>
        public bool autoLoad = true;
        public string defaultTreeId = "3ZenTree";
        /// <summary>
        /// Id typed in the load box, kept so DelayLoadTree can reload it.
        /// </summary>
        private string readyLoadTreeId="";
        /* External Data*/
        public FileData fileData;  
        public SkyboxData skyboxData;    
        public UIConfigData uiConfigData;    

        //Editor
        public Text debugText;

        

        /// <summary>
        /// Handles this controller's own messages first, then forwards the message to the helper
        /// controllers. The early returns (load rate limit, reset or clean on an empty tree) also
        /// stop that forwarding.
        /// </summary>
        public override void ReceiveMessage(BaseEvent inMessage, BaseManager sender)
        {
            //change function logic to controller instead
            if (inMessage.msgName == "LOAD_TREE_TRIGGER")
			{
                Debug.Log("LOAD TRREE TRIGGER");
                // Example: loadForbidTime 3, last load at 10.0 and message at 11.5 gives 1.5 < 3,
                // so the request is dropped and lastLoadTick stays at 10.0.
                if(Time.time-lastLoadTick<uiConfig.loadForbidTime){
                    Debug.Log("too much freq load");
                    return;
                }
                // An empty id does nothing. An existing tree is cleared first so the parser fills
                // reset data objects.
                if (gameUIHub.loadTreeIdText.text.Length > 0){
                    readyLoadTreeId=gameUIHub.loadTreeIdText.text;
                    if (!treeData.isEmpty){
                        TreeCleanUp(); 
                    }
                    TriggerLoad(readyLoadTreeId);
                    lastLoadTick=Time.time;
                }
			}
            else if( inMessage.msgName=="BUTTON_LOAD_TREE"){
                if(Time.time-lastLoadTick<uiConfig.loadForbidTime){
                    Debug.Log("too much freq load");
                    return;
                }
                if (!treeData.isEmpty)
                {
                    TreeCleanUp();
                }
                // The file-based load uses the static open path from FileSaveAndLoadHub instead of
                // a tree id, and also records that path in fileData.
                tzTreeParserHub.treeData = treeData;
                tzTreeParserHub.treeVisualData = treeVisualData;
                tzTreeParserHub.ButtonAddXmlInfo(FileSaveAndLoadHub.openPath);
                if(fileData!=null){
                    fileData.openFilePath = FileSaveAndLoadHub.openPath;
                }
                lastLoadTick=Time.time;
            }
            else if (inMessage.msgName == "TZ_DATA_LOAD_OVER"){
                print("TZTreeEvent.TZ_DATA_LOAD_OVER->"+inMessage.msgName);
                currentEvent = inMessage;
                currentSender = sender;
                ConfigTree();
                // The null checks let a scene without skybox or UI config hubs still finish
                // building the tree.
                if(skyboxHub!=null){
                    skyboxHub.SwitchSkybox(skyboxData.curSkyId);
                }
                if(uIConfigHub!=null){
                    // The theme sets its own line colour; the tree's colour from the file is put
                    // back after it.
                    string treeLineColor = treeVisualData.curveConfig.lineColor;
                    styleHub.SwitchThemeColor(uIConfigHub.uIConfigData.themeId);
                    styleHub.SetLineColor(treeLineColor);
                }
            }
			else if (inMessage.msgName == "RESET_TREE")
			{
                print("reset a tree");
                // Acts only when both data objects hold a tree; it replaces the tree with a single
                // root node and restores the camera's settings and position.
                if (treeData.isEmpty || treeVisualData.isEmpty){
                    return;
                }
				TreeCleanUp();
                CreateRootNode();
                cameraHub.ResetCamArgu();
				cameraHub.ResetPos();
			}
            else if (inMessage.msgName == "DEL_NODE_TEST_TRIGGER"){
                print("TZUIEvent.DEL_NODE_TEST_TRIGGER");
                print("del Note id:" + delNodeId.ToString());
                // The id comes from the debug text box; int.TryParse yields 0 when the text is not
                // a number. The node is removed from both the node set and the curves.
                int.TryParse(gameUIHub.delId.text,out delNodeId);
                treeGenHub.RemoveNodeById(delNodeId,false,true);
                curveGenHub.RemoveNodeWithId(delNodeId,false);
            }
            else if(inMessage.msgName == "DEL_NODE_TRIGGER"){
                // Same removal as the test branch, but the id comes from the unit's delete button,
                // and icons are refreshed afterward.
                delNodeId=unitDelHub.curTriggerId;
                print("del Note id:" + delNodeId.ToString());
                treeGenHub.RemoveNodeById(delNodeId,false,true);
                curveGenHub.RemoveNodeWithId(delNodeId,false);
                treeGenHub.UpdateIconStatus();
            }
            else if(inMessage.msgName=="UPDATE_NODE_RELATION"){
                print("UPDATE NODE RELATION");
                // Unparsable text gives id 0 for that side of the pair.
                int.TryParse(gameUIHub.connectId1.text,out int id1);
                int.TryParse(gameUIHub.connectId2.text,out int id2);
                print(id1.ToString()+","+id2.ToString());
                treeGenHub.AddRelationPair(new NodePair(id1,id2));
            }
			else if (inMessage.msgName == "SAVE_XML")
			{
				print("XML SAVE");
				treeSaveHub.Save(gameUIHub.saveFileText.text);
			}
            else if (inMessage.msgName=="BUTTON_SAVE_TREE"){
				treeSaveHub.ButtonSave(FileSaveAndLoadHub.savePath);
                if(fileData!=null){
                    fileData.openFilePath = FileSaveAndLoadHub.savePath;
                }
            }
            else if (inMessage.msgName == "CREATE_NODE")
			{
				print("CREATE NODE");
                // On an empty tree the id counters restart at rootNodeId 1 and maxNodeId 0, as in
                // CreateRootNode.
                if (treeData.isEmpty || treeVisualData.isEmpty)
                {
                    treeData.rootNodeId = 1;
                    treeData.maxNodeId = 0;
                }

                nodeEditCreateHub.GetNodeInfo();
				// When the panel input fails CouldCreate, no node is made and the empty-field tip
				// is shown instead.
				if(nodeEditCreateHub.nodeEditCreateHubAssistant.CouldCreate(nodeEditCreateHub)){
					nodeEditCreateHub.nodeEditCreateHubAssistant.RevertTipText(nodeEditCreateHub);
					int new_Node_Id = treeGenHub.AddNewNode(nodeEditCreateHub.type, nodeEditCreateHub.title, nodeEditCreateHub.content, nodeEditCreateHub.imageLink, nodeEditCreateHub.pageLink,nodeEditCreateHub.viewable);
					treeGenHub.DisplaySingleNode(new_Node_Id);
					treeGenHub.UpdateUnitStyleAt(new_Node_Id);
					// A curTriggerId of -1 means creation did not start from a node's add button,
					// so the node gets a random spot around the origin. Otherwise it is placed as
					// a child of that node and linked to it.
					if(unitAddHub.curTriggerId!=-1){
						coreUIAssistant.GenChildPos(treeVisualData.idVisualNodeDict[unitAddHub.curTriggerId],treeVisualData.idVisualNodeDict[new_Node_Id],this);
						treeGenHub.AddRelationPair(new NodePair(unitAddHub.curTriggerId,new_Node_Id));
					}
					else{
						SetNewNodePos(new_Node_Id,Vector3.zero);
					}
					treeGenHub.LinkIconStatusChg(new_Node_Id);
					// Marking both objects non-empty lets later CLEAN_TREE and RESET_TREE messages
					// act on this tree.
					treeData.isEmpty = false;
					treeVisualData.isEmpty = false;
				}
				else{
					nodeEditCreateHub.nodeEditCreateHubAssistant.NullValueTip(nodeEditCreateHub);
				}
			}
			else if (inMessage.msgName == "CLEAN_TREE")
			{
                print("CLEAN TREE");
                if (treeData.isEmpty || treeVisualData.isEmpty)
                {
                    return;
                }
                TreeCleanUp();
			}
			else if (inMessage.msgName == "MOUSE_UP")
			{
				print("global mouse up");
				// Finishes a link started by ON_CREATE_LINK. A ray of up to 1000 units is cast
				// from the mouse; a hit on a child named FrontImg or Frame links its parent
				// MetaNode to the start node, unless both are the same node, and the curves are
				// rebuilt.
				if(helpCurveHub.isOnObj){
					RaycastHit hit;
					if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 1000f))
                    {
                    Debug.Log("You selected the " + hit.transform.name); // ensure you picked right object
                    if (hit.transform.name == "FrontImg"||hit.transform.name == "Frame")
                    {
						MetaNode metaNode=hit.transform.parent.gameObject.GetComponent<MetaNode>();
						if(metaNode!=null&&metaNode.id!=helpCurveHub.curLinkNodeId)
						{print("Meta Node:"+metaNode.id);
						treeGenHub.AddRelationPair(new NodePair(metaNode.id, helpCurveHub.curLinkNodeId));
						treeGenHub.LinkIconStatusChg(helpCurveHub.curLinkNodeId);
						curveGenHub.Excute(true);}
                    }
					}
				}
				// Link mode is cleared on every mouse up, whether or not a link was made.
				helpCurveHub.curLinkNodeId=-1;
				helpCurveHub.isOnObj=false;
			}
            //Link Panel
            else if(inMessage.msgName=="ON_CREATE_LINK"){
                // Starts link mode from the unit's link button; the MOUSE_UP branch completes or
                // cancels it.
                coreUIAssistant.CloseAllPanels(this,"");
				statusData.SetStatus("MOUSE_UNIT_INTERACTIVE","ON_LINK_LINE_CREATE");
                helpCurveHub.curLinkNodeId=unitLinkHub.curTriggerId;
                helpCurveHub.isOnObj=true;
            }
            else if(inMessage.msgName=="ON_DEL_LINK"){
				coreUIAssistant.CloseAllPanels(this,"");
                // Removes that node's relation and its curves. The curve removal passes true here,
                // while node deletion passes false.
                int idDeleteLink=unitLinkHub.curTriggerId;
                treeGenHub.RemovePairRel(idDeleteLink);
                curveGenHub.RemoveNodeWithId(idDeleteLink,true);
                treeGenHub.LinkIconStatusChg(idDeleteLink);
            }
            else if(inMessage.msgName=="DEL_NODE_REL_TRIGGER"){
                print(inMessage.msgName);
                print(gameUIHub.delRelId.text);
                int.TryParse(gameUIHub.delRelId.text,out int tempDelRel);
                treeGenHub.RemovePairRel(tempDelRel);
                curveGenHub.RemoveNodeWithId(tempDelRel,true);
            }

            // Helpers run after this controller's own handling. For example, on TZ_DATA_LOAD_OVER,
            // ConfigTree has built the tree before InteractiveCtrl resets the camera.
            coreUIAssistant.ReceiveMessage(inMessage,sender,this);
            coreDataAssistant.ReceiveMessage(inMessage,sender,this);
            unitCtrl.ReceiveMessage(inMessage,sender,this);
            detailPageCtrl.ReceiveMessage(inMessage,sender,this);
            creationEditCtrl.ReceiveMessage(inMessage,sender,this);
            interactiveCtrl.ReceiveMessage(inMessage,sender,this);
            webReqCtrl.ReceiveMessage(inMessage,sender,this);
			
		}

        /// <summary>
        /// Sets the game loop status, optionally requests the default tree, marks no panel as open
        /// and opens the main UI. Building the tree waits for the TZ_DATA_LOAD_OVER message.
        /// </summary>
        public override void GameReadyProcess()
        {
			Debug.Log("Gaming Ready Process:"+this.name);
			Debug.Log("Game Start");
			GameStatus.GAME_STATUS = "GAME_LOOP";

            if(autoLoad==true)
            {
                TriggerLoad(defaultTreeId);
            }

            

            statusData.SetStatus("CUR_OPEN_UI","IDLE");
            uiHub.OpenMainUI("game");
        }

        
        private void DelayLoadTree(){
            TriggerLoad(readyLoadTreeId);
        }

		/// <summary>
		/// Removes scene objects before resetting the data objects. After uiConfigData is reset,
		/// its themeId is applied again. Resources.UnloadUnusedAssets then frees assets that the
		/// removed objects no longer reference.
		/// </summary>
		public void TreeCleanUp(){
            treeGenHub.RemoveAllNodes();
			curveGenHub.RemoveAllNodes();
			curveGenHub.ResetData();
			treeData.ResetData();
			treeVisualData.ResetData();
            skyboxData.ResetData();
            uiConfigData.ResetData();
            styleHub.SwitchThemeColor(uiConfigData.themeId);
            if(fileData!=null){
                fileData.ResetData();
            }
			TreeNodeQueue.Instance.Clear();
            Resources.UnloadUnusedAssets();
		}

        /// <summary>
        /// The parser is given the current data objects right before each load, so it fills the
        /// same instances the rest of the scene uses.
        /// </summary>
        private void TriggerLoad(string treeId){
            tzTreeParserHub.treeData = treeData;
            tzTreeParserHub.treeVisualData = treeVisualData;
            tzTreeParserHub.LoadDataTriger(treeId);
        }
        /// <summary>
        /// Generates the plane, relations and positions, then node data and icons. Curves and
        /// level-of-detail views run after that. The remaining hubs only get the data references
        /// here, so they keep those from the last ConfigTree call.
        /// </summary>
        public void ConfigTree(){
            treeGenHub.treeData = treeData;
            treeGenHub.treeVisualData = treeVisualData;

			
			Debug.Log("Game Ready:"+treeData.nodeInfoList.Count);
			treeGenHub.GenPlane();
			treeGenHub.GenNodeRelations();
			treeGenHub.GenNodePostions();
            treeGenHub.TriggerNodeLoadData();
			treeGenHub.UpdateIconStatus();

			curveGenHub.treeData = treeData;
			curveGenHub.treeVisualData = treeVisualData;
			curveGenHub.Trigger();

            nodeLODViewHub.treeVisualData=treeVisualData;
            nodeLODViewHub.treeData = treeData;
            nodeLODViewHub.TriggerRun();
            

            treeSaveHub.treeVisualData=treeVisualData;
            treeSaveHub.treeData = treeData;
            unitDetailHub.treeData=treeData;
            unitLinkHub.treeData=treeData;
            unitAddHub.treeData=treeData;
            unitDelHub.treeData=treeData;
            unitEditHub.treeData=treeData;
            helpCurveHub.treeVisualData=treeVisualData;

			styleHub.treeVisualData=treeVisualData;
			cameraFacingHub.treeVisualData=treeVisualData;
        }

        public override void GamingLoop()
        {
            
        }
       
        /// <summary>
        /// True whenever the CUR_OPEN_UI status holds anything other than "IDLE".
        /// </summary>
        public bool isPanelOn(){
            return (statusData.QueryStatus("CUR_OPEN_UI")!="IDLE");
        }
        public override void GamePauseProcess()
        {
            
        }

        //If we want to add new node without positions
        private void SetNewNodePos(int newNodeId, Vector3 basePosition)
        {
            // Picks a random angle and radius around basePosition. Example: radius range (5,10), r
            // = 8, theta = π/2 gives x ≈ 0 and z = 8, with y taken from newNodeHeight. The root
            // node is always moved to the origin.
            GameObject newNode = treeVisualData.idVisualNodeDict[newNodeId];
            float theta = Random.Range(0f, 2 * Mathf.PI);
            float r = Random.Range(newNodeRadiusRange.x,newNodeRadiusRange.y);
            newNode.transform.position = basePosition + new Vector3(r * Mathf.Cos(theta), Random.Range(newNodeHeight.x,newNodeHeight.y), r * Mathf.Sin(theta));
            if (newNodeId == treeData.rootNodeId)
            {
                newNode.transform.position = Vector3.zero;
            }
        }

        /// <summary>
        /// Creates nothing when both data objects already report a tree. Otherwise it resets the id
        /// counters and adds an "ARTICLE" node titled "root node" at the origin.
        /// </summary>
        public void CreateRootNode()
        {
            if (treeData.isEmpty || treeVisualData.isEmpty)
            {
                treeData.rootNodeId = 1;
                treeData.maxNodeId = 0;
            }
            else{
                return;
            }
            int new_Node_Id = treeGenHub.AddNewNode("ARTICLE", "root node", "root node", "", "",0);
            treeGenHub.DisplaySingleNode(new_Node_Id);
            SetNewNodePos(new_Node_Id, Vector3.zero);
            treeData.isEmpty = false;
            treeVisualData.isEmpty = false;
        }
    }
}
