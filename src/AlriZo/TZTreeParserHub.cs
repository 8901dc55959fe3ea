/*
 * Loads the tree configuration from an .evrivik XML file and fills the shared data objects: nodes,
 * relations, positions, line and window style, camera, skybox and theme. LoadDataTriger picks a
 * file path for the platform. It then reaches addXmlInfo in one of two ways: on Android and iOS, a
 * coroutine that first copies a default file if needed; elsewhere, a delayed Invoke.
 * ButtonAddXmlInfo parses at once, from a given path or from a web string. addXmlInfo posts
 * TZ_DATA_LOAD_OVER only after every section has been read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Xml;
using System.Globalization;
using CalreRexFramework;
using Random = System.Random;


namespace AlriZo
{
	//==================================
	//
	//
	// 配置文件解析hub
	//
	//
	//==================================
	public class TZTreeParserHub : BaseHub
    {

        public string xmlName = "FlowMap";
        public TreeData treeData;
        public TreeUsersNodeData usersData;
        public TreeVisualData treeVisualData;
        public SkyboxData skyboxData;
        public UIConfigData uiConfigData;
        public CameraConfig cameraConfig;
        public WindowConfig windowConfig;
        public Text debugText;


        /// <summary>
        /// The file that addXmlInfo loads when it is not reading web data. It is set by
        /// LoadDataTriger or ButtonAddXmlInfo before any parse.
        /// </summary>
        string _xmlPath;
        public bool isAndroid = false;
        public bool isWin = false;
        public bool isIOS = false;

        public void LoadDataTriger(string inXMLFile)
        {
            xmlName = inXMLFile;

            // Mobile players read the user's file from the writable persistentDataPath. Desktop
            // and other platforms read directly from StreamingAssets under dataPath.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                isIOS = true;
                _xmlPath = Application.persistentDataPath + "/" + xmlName + ".evrivik";
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                isAndroid = true;
                _xmlPath = Application.persistentDataPath + "/" + xmlName + ".evrivik";
            }
            else if (Application.platform == RuntimePlatform.WindowsPlayer)
            {
                isWin = true;
                _xmlPath = Application.dataPath + "/StreamingAssets/" + xmlName + ".evrivik";
            }
            else
            {
                _xmlPath = Application.dataPath + "/StreamingAssets/" + xmlName + ".evrivik";
            }

            // Existing data objects are reused, so parsed nodes and pairs are added to whatever
            // treeData already holds.
            if (treeData == null)
            {
                treeData = new TreeData();
            }
            if (usersData == null)
            {
                usersData = new TreeUsersNodeData();
            }
            
            if (isAndroid)
            {
                // The coroutine is started by its name as a string, so renaming the method breaks
                // this call without a compile error. Parsing happens after the coroutine's delay.
                StartCoroutine("AndroidXmlInfo");
                return;
            }

            if (isIOS)
            {
                StartCoroutine("IOSXmlInfo");
                return;
            }

            if (isWin)
            {
                // A missing file on a Windows player ends the load without parsing and without
                // posting any event, so TZ_DATA_LOAD_OVER is not sent.
                if (!File.Exists(_xmlPath))
                {
                    return;
                }
                else
                {
                    // Invoke finds the method by its name, so DelayaddXmlInfo must keep that name.
                    // Parsing runs 0.5 seconds later.
                    Invoke("DelayaddXmlInfo", 0.5f);
                    return;
                }
            }

            //WebGL、Editor
            {
                // Editor, WebGL and any other platform parse after the same delay without checking
                // that the file exists, so a missing file makes xmlDoc.Load throw.
                Invoke("DelayaddXmlInfo", 0.5f);
                return;
            }
        }

        private void addXmlInfo(bool isWeb = false, string WebData = "")
        {
            Debug.Log("开始调用AddXmlInfo");
            // 解析Xml配置文件
            XmlDocument xmlDoc = new XmlDocument();//创建一个XML文档实例
            // With no resolver set, external entities or DTDs referenced by the file are not
            // fetched.
            xmlDoc.XmlResolver = null;
            if (isWeb)
            {
                xmlDoc.LoadXml(WebData);//读取字符串形式的 XML 文档
            }
            else
            {
                xmlDoc.Load(_xmlPath);//读取 XML 文件
            }

            // Each section is looked up under the Config root. A missing AllUnits, RootId,
            // NodeRelations, Positions, TreeStyle, TreeNodeStyle, CameraConfig or Members element
            // throws and stops the load. Only VisualEnvironment, DegreeX and DegreeY are checked
            // for absence.
            XmlNode configNode = xmlDoc.SelectSingleNode("Config");

            // 迭代 AllUnits 获取所有节点元素
            XmlNodeList nodeList = configNode.SelectSingleNode("AllUnits").ChildNodes;

            foreach (XmlElement xe in nodeList)
            {
                TreeNodeInfo node = new TreeNodeInfo();
                node.type = xe.GetAttribute("type");
                node.date = xe.GetAttribute("date");
                // id and viewable use int.Parse, so a missing or non-numeric attribute throws and
                // stops the whole load. A missing Title, Content, Image or Url child throws as
                // well.
                node.id = int.Parse(xe.GetAttribute("id"));
                node.viewable = int.Parse(xe.GetAttribute("viewable"));
                node.title = xe["Title"].InnerText;
                node.content = xe["Content"].InnerText;
                node.image = xe["Image"].InnerText;
                node.url = xe["Url"].InnerText;

                node.PrintOut();
                treeData.nodeInfoList.Add(node);
                // On a duplicate id, the dictionary entry is overwritten while nodeInfoList keeps
                // both entries. maxNodeId keeps the largest id seen; for example, ids 3, 7 and 5
                // leave it at 7 if it started lower.
                treeData.idNodeInfoDict[node.id] = node;
                if (node.id > treeData.maxNodeId)
                {
                    treeData.maxNodeId = node.id;
                }
            }

            // RootId
            treeData.rootNodeId = int.Parse(configNode["RootId"].InnerText);
            Debug.Log("Root Node Id:" + treeData.rootNodeId);

            // NodeRelations
            XmlNodeList nodeRelations = configNode.SelectSingleNode("NodeRelations").ChildNodes;


            foreach (XmlElement xe in nodeRelations)
            {
                // RootId is read before this loop because the filter needs it. A pair is kept only
                // when both ids are positive, they differ, and the second id is not the root. With
                // root 1, "1,4" is kept, while "4,1", "4,4" and "0,4" are dropped. Text without a
                // comma is skipped, and values after the second are ignored.
                NodePair pair = new NodePair(-1, -1);
                string[] ids = xe.InnerText.Split(',');
                if (ids != null && ids.Length >= 2)
                {
                    pair.nodeAId = int.Parse(ids[0]);
                    pair.nodeBId = int.Parse(ids[1]);
                    if (pair.nodeAId != pair.nodeBId && pair.nodeAId > 0 && pair.nodeBId > 0 && pair.nodeBId != treeData.rootNodeId)
                    {
                        treeData.nodePairList.Add(pair);
                    }
                    pair.PrintOut();
                }
            }

            // Positions
            XmlNodeList posiList = configNode.SelectSingleNode("Positions").ChildNodes;
            foreach (XmlElement xe in posiList)
            {
                int curId = int.Parse(xe.GetAttribute("id"));
                // Positions are applied only to ids already loaded from AllUnits. Coordinates are
                // parsed in the invariant culture, so "1.5" reads the same whatever the system's
                // decimal separator.
                if (treeData.idNodeInfoDict.TryGetValue(curId, out TreeNodeInfo curNode))
                {
                    treeData.idNodeInfoDict[curId].initPosition = new Vector3(float.Parse(xe.GetAttribute("x"), CultureInfo.InvariantCulture),
                        float.Parse(xe.GetAttribute("y"), CultureInfo.InvariantCulture),
                        float.Parse(xe.GetAttribute("z"), CultureInfo.InvariantCulture));
                    treeData.idNodeInfoDict[curId].PrintOut();
                }
            }
            
            // TreeStyle
            XmlNode treeStyle = configNode.SelectSingleNode("TreeStyle");
            // TryParse sets its target to 0 when the text is not a number, so a bad value resets
            // the field rather than keeping its earlier value.
            int.TryParse(treeStyle["LayerRange"].InnerText, out treeVisualData.layerRange);
            int.TryParse(treeStyle["LayerHeight"].InnerText, out treeVisualData.layerHeight);
            float.TryParse(treeStyle["LineRadius"].InnerText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out treeVisualData.curveConfig.lineRadius);
            treeVisualData.curveConfig.lineColor = treeStyle["LineColor"].InnerText;
            treeVisualData.curveConfig.curveType = treeStyle["CurveType"].InnerText;
            int.TryParse(treeStyle["CurveNodeNum"].InnerText, out treeVisualData.curveConfig.curveNodeLen);
            // NodeStyle
            XmlNode treeNodeStyle = configNode.SelectSingleNode("TreeNodeStyle");
            windowConfig.bgColor = treeNodeStyle["WindowColor"].InnerText;
            windowConfig.fontColor = treeNodeStyle["FontColor"].InnerText;

            // CameraConfig
            XmlNode cameraConfigNode = configNode.SelectSingleNode("CameraConfig");
            float.TryParse(cameraConfigNode["Distance"].InnerText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out cameraConfig.CurDistance);
            float.TryParse(cameraConfigNode["OffsetY"].InnerText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out cameraConfig.CurOffsetY);
            // DegreeX and DegreeY may be absent, in which case cameraConfig keeps the angles it
            // already had.
            if (cameraConfigNode["DegreeX"] != null)
            {
                float.TryParse(cameraConfigNode["DegreeX"].InnerText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out cameraConfig.DegreeX);
            }
            if (cameraConfigNode["DegreeY"] != null)
            {
                float.TryParse(cameraConfigNode["DegreeY"].InnerText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out cameraConfig.DegreeY);
            }
            
            // VisualEnvironment
            XmlNode visualEnv = configNode.SelectSingleNode("VisualEnvironment");
            // The whole VisualEnvironment section is optional. A missing SkyboxId or ThemeId
            // leaves the current value in place.
            if (visualEnv != null && visualEnv["SkyboxId"] != null)
            {
                int.TryParse(visualEnv["SkyboxId"].InnerText, out skyboxData.curSkyId);
            }

            if (visualEnv != null && visualEnv["ThemeId"] != null)
            {
                int.TryParse(visualEnv["ThemeId"].InnerText, out uiConfigData.themeId);
            }
            
            // Members
            XmlNodeList memberList = configNode.SelectSingleNode("Members").ChildNodes;

            // Members are only logged, but each must still have a numeric id and a Name child, or
            // the load throws before the completion event.
            foreach (XmlElement xe in memberList)
            {
                Debug.Log(int.Parse(xe.GetAttribute("id")) + "," + xe["Name"].InnerText);
            }

            // The isEmpty flags are cleared and the event is posted last, so listeners only see
            // fully parsed data. An exception earlier leaves the flags as they were and posts
            // nothing.
            treeData.isEmpty = false;
            treeVisualData.isEmpty = false;
            PostMessage(new TZTreeEvent("TZ_DATA_LOAD_OVER", this));
        }

        public void ButtonAddXmlInfo(string path)
        {
            _xmlPath = path;
            if (treeData == null)
            {
                treeData = new TreeData();
            }
            if (usersData == null)
            {
                usersData = new TreeUsersNodeData();
            }

            // In web mode the XML comes from FileSaveAndLoadHub.webXmlStr, and the path argument
            // only updates _xmlPath.
            if (!FileSaveAndLoadHub.isWeb)
            {
                addXmlInfo();
            }
            else
            {
                addXmlInfo(true, FileSaveAndLoadHub.webXmlStr);
            }
        }

        /// <summary>
        /// A parameterless wrapper, because Invoke can only call methods without arguments. It
        /// parses from _xmlPath.
        /// </summary>
        public void DelayaddXmlInfo()
        {
            addXmlInfo();
        }

        /// <summary>
        /// If the user file is missing, it is copied from the default in StreamingAssets and then
        /// parsed.
        /// </summary>
        IEnumerator AndroidXmlInfo()
        {
            yield return new WaitForSeconds(0.5f);
            // On Android, StreamingAssets sits inside the application package, so the default file
            // is fetched with WWW rather than File. If the request fails, nothing is copied or
            // parsed and no event is posted.
            if (!File.Exists(_xmlPath))
            {
                string tmptPath = Application.streamingAssetsPath + "/Xmls/default.evrivik";
                WWW wws_read = new WWW(tmptPath);
                yield return wws_read;
                if (string.IsNullOrEmpty(wws_read.error))
                {
                    File.WriteAllText(_xmlPath, wws_read.text);
                    addXmlInfo();
                }
            }
            else
            {
                addXmlInfo();
            }
        }

        /// <summary>
        /// Same as on Android: the first launch copies the default and parses it. Note that the
        /// default's path here has no Xmls folder.
        /// </summary>
        IEnumerator IOSXmlInfo()
        {
            yield return new WaitForSeconds(0.5f);
            if (!File.Exists(_xmlPath))
            {
                string tmptPath = Application.streamingAssetsPath + "/default.evrivik";
                // If the default file is missing too, the coroutine ends without parsing or
                // posting.
                if (File.Exists(tmptPath))
                {
                    string infos = File.ReadAllText(tmptPath);
                    File.WriteAllText(_xmlPath, infos);
                    addXmlInfo();
                }
            }
            else
            {
                addXmlInfo();
            }
        }


    }

}
