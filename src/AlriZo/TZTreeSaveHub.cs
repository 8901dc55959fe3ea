/*
 * Writes the in-memory tree and its visual settings to disk in the XML layout that the parser
 * reads. ButtonSave fills a fixed Config skeleton section by section from treeData,
 * treeVisualData, cameraConfig, skyBoxData and uiConfigData, then chooses the destination by
 * platform. Save only supplies an empty default name. Node positions come from the live scene
 * objects in treeVisualData.visualNodeList, not from the loaded initPosition values.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml;
using System.Globalization;
using CalreRexFramework;


namespace AlriZo
{
	//==================================
	//
	//
	// 配置文件保存hub
	//
	//
	//==================================
	
	public class TZTreeSaveHub : BaseHub
    {
        /// <summary>
        /// The directory used on Android. It is overwritten with persistentDataPath on every
        /// Android save.
        /// </summary>
        public string savePathPrefix = "";
        /// <summary>
        /// Used when the caller passes an empty name. On Android it gets the .evrivik extension; on
        /// desktop it is saved as given, relative to the working directory.
        /// </summary>
        public string defaultFileName = "evriVikTree";
        public TreeData treeData;
        public TreeVisualData treeVisualData;
        public SkyboxData skyBoxData;
        public UIConfigData uiConfigData;
        public CameraConfig cameraConfig;

        public void Save(string inFileName="")
        {
            ButtonSave(inFileName);
        }

        public void ButtonSave(string inFileName)
        {

            #region config

            // 创建XMLDocument对象
            XmlDocument doc = new XmlDocument();
            // 加载XML头
            doc.LoadXml("<Config><AllUnits></AllUnits><RootId></RootId>" +
                "<NodeRelations></NodeRelations><Positions></Positions>" +
                "<ExtraUnitInfo></ExtraUnitInfo><Members></Members>" +
                "<TreeStyle></TreeStyle><TreeNodeStyle></TreeNodeStyle>" +
                "<CameraConfig></CameraConfig><VisualEnvironment></VisualEnvironment></Config>");

            // The skeleton already holds every section, including ExtraUnitInfo and Members, which
            // stay empty. Each block below looks up its section by name in this skeleton, so the
            // names must match it.
            XmlNode configNode = doc.SelectSingleNode("Config");
            XmlNode allUnitsNode = configNode.SelectSingleNode("AllUnits");

            // 保存每个node节点
            for (int i = 0; i < treeData.nodeInfoList.Count; ++i)
            {
                TreeNodeInfo node = treeData.nodeInfoList[i];
                XmlElement treeNodeNode = doc.CreateElement("Unit");

                // These attribute and element names mirror what the parser reads back, so renaming
                // any of them breaks loading.
                treeNodeNode.SetAttribute("id", node.id.ToString());
                treeNodeNode.SetAttribute("type", node.type);
                treeNodeNode.SetAttribute("date", node.date);
                treeNodeNode.SetAttribute("viewable", node.viewable.ToString());

                XmlElement titleNode = doc.CreateElement("Title");
                XmlElement contentNode = doc.CreateElement("Content");
                XmlElement imageNode = doc.CreateElement("Image");
                XmlElement urlNode = doc.CreateElement("Url");

                // Title and Content are stored in CDATA so that markup-like text is kept verbatim.
                // Image and Url use InnerText, which the writer escapes.
                XmlCDataSection cdsTitle = doc.CreateCDataSection(node.title);
                XmlCDataSection cdsCtent = doc.CreateCDataSection(node.content);

                titleNode.AppendChild(cdsTitle);
                contentNode.AppendChild(cdsCtent);

                imageNode.InnerText = node.image;
                urlNode.InnerText = node.url;

                treeNodeNode.AppendChild(titleNode);
                treeNodeNode.AppendChild(contentNode);
                treeNodeNode.AppendChild(imageNode);
                treeNodeNode.AppendChild(urlNode);

                allUnitsNode.AppendChild(treeNodeNode);
            }
            
            // 保存配置信息
            XmlNode rootIdNode = configNode.SelectSingleNode("RootId");
            rootIdNode.InnerText = treeData.rootNodeId.ToString();
            
            // 保存节点对
            XmlNode nodePairsNode = configNode.SelectSingleNode("NodeRelations");
            for (int i = 0; i < treeData.nodePairList.Count; ++i)
            {
                NodePair pair = treeData.nodePairList[i];
                XmlElement pairNode = doc.CreateElement("Pair");
                // Written as "A,B", the form the parser splits on the comma. Pairs are saved as
                // they are, without the root and positive-id checks that the parser applies on
                // load.
                pairNode.InnerText = pair.nodeAId + "," + pair.nodeBId ;

                nodePairsNode.AppendChild(pairNode);
            }

            // 保存positions
            XmlNode positionsNode = configNode.SelectSingleNode("Positions");

            for (int i = 0; i < treeVisualData.visualNodeList.Count; ++i)
            {
                GameObject curNode = treeVisualData.visualNodeList[i];
                XmlElement unitNode = doc.CreateElement("Unit");

                // Each scene object is expected to carry a MetaNode. Its id links this world
                // position back to its Unit when the file is loaded.
                unitNode.SetAttribute("id", curNode.GetComponent<MetaNode>().id.ToString());

                // These values are written in the invariant culture, as the parser reads them, so a
                // file loads the same on a machine with another decimal separator.
                unitNode.SetAttribute("x", curNode.transform.position.x.ToString(CultureInfo.InvariantCulture));
                unitNode.SetAttribute("y", curNode.transform.position.y.ToString(CultureInfo.InvariantCulture));
                unitNode.SetAttribute("z", curNode.transform.position.z.ToString(CultureInfo.InvariantCulture));

                positionsNode.AppendChild(unitNode);
            }
            
            // 保存树可视化信息
            XmlNode treeStyle = configNode.SelectSingleNode("TreeStyle");
            XmlElement layerRange = doc.CreateElement("LayerRange");
            layerRange.InnerText = treeVisualData.layerRange.ToString();
            XmlElement layerHeight = doc.CreateElement("LayerHeight");
            layerHeight.InnerText = treeVisualData.layerHeight.ToString();
            XmlElement lineRadius = doc.CreateElement("LineRadius");
            // LineRadius is written in the invariant culture to match the parser's invariant read.
            lineRadius.InnerText = treeVisualData.curveConfig.lineRadius.ToString(CultureInfo.InvariantCulture);
            XmlElement lineColor = doc.CreateElement("LineColor");
            lineColor.InnerText = treeVisualData.curveConfig.lineColor;
            XmlElement curveType = doc.CreateElement("CurveType");
            curveType.InnerText = treeVisualData.curveConfig.curveType;
            XmlElement curveNoteNum = doc.CreateElement("CurveNodeNum");
            curveNoteNum.InnerText = treeVisualData.curveConfig.curveNodeLen.ToString();
            treeStyle.AppendChild(layerRange);
            treeStyle.AppendChild(layerHeight);
            treeStyle.AppendChild(lineRadius);
            treeStyle.AppendChild(lineColor);
            treeStyle.AppendChild(curveType);
            treeStyle.AppendChild(curveNoteNum);
            
            // 保存树节点信息
            XmlNode treeNodeStyle = configNode.SelectSingleNode("TreeNodeStyle");
            XmlElement windowColor = doc.CreateElement("WindowColor");
            // The colors come from treeVisualData's windowConfig, while the parser stores them in
            // its own windowConfig field.
            windowColor.InnerText = treeVisualData.windowConfig.bgColor;
            XmlElement fontColor = doc.CreateElement("FontColor");
            fontColor.InnerText = treeVisualData.windowConfig.fontColor;
            treeNodeStyle.AppendChild(windowColor);
            treeNodeStyle.AppendChild(fontColor);
            
            // 保存相机信息
            XmlNode cameraConfigNode = configNode.SelectSingleNode("CameraConfig");
            XmlElement distance = doc.CreateElement("Distance");
            // All four camera values are written on every save, so files saved here always carry
            // DegreeX and DegreeY, even though the parser treats them as optional.
            distance.InnerText = cameraConfig.CurDistance.ToString(CultureInfo.InvariantCulture);
            XmlElement offsetY = doc.CreateElement("OffsetY");
            offsetY.InnerText = cameraConfig.CurOffsetY.ToString(CultureInfo.InvariantCulture);
            XmlElement degreeX = doc.CreateElement("DegreeX");
            degreeX.InnerText = cameraConfig.DegreeX.ToString(CultureInfo.InvariantCulture);
            XmlElement degreeY = doc.CreateElement("DegreeY");
            degreeY.InnerText = cameraConfig.DegreeY.ToString(CultureInfo.InvariantCulture);
            cameraConfigNode.AppendChild(distance);
            cameraConfigNode.AppendChild(offsetY);
            cameraConfigNode.AppendChild(degreeX);
            cameraConfigNode.AppendChild(degreeY);
            
            // 保存环境可视配置
            XmlNode visualNode = configNode.SelectSingleNode("VisualEnvironment");
            XmlElement skyboxId = doc.CreateElement("SkyboxId");
            // Both ids are written on every save, so the parser's handling of a missing
            // VisualEnvironment section does not apply to these files.
            skyboxId.InnerText = skyBoxData.curSkyId.ToString();
            XmlElement themeId = doc.CreateElement("ThemeId");
            themeId.InnerText = uiConfigData.themeId.ToString();
            visualNode.AppendChild(skyboxId);
            visualNode.AppendChild(themeId);
            #endregion
            
            // 文件名为空时使用默认文件名
            if (inFileName == "")
            {
                // Only an empty string triggers the default; any other name is used unchanged.
                inFileName = defaultFileName;
            }


            // On Android, the file goes into persistentDataPath with the .evrivik extension. On
            // desktop, inFileName is used as the full path. On any other platform, nothing is
            // saved.
            if (Application.platform == RuntimePlatform.Android)
            {
                savePathPrefix = Application.persistentDataPath + "/";
                // For example, the name "tree1" saves to persistentDataPath/tree1.evrivik, which
                // is where LoadDataTriger("tree1") looks on Android.
                doc.Save(savePathPrefix + inFileName + ".evrivik");
            }
            else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer
                || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.LinuxPlayer || Application.platform == RuntimePlatform.LinuxEditor)
            {
                // On desktop and in the editor, the name is the full target path, and no extension
                // is added.
                doc.Save(inFileName); //在Editor模式下设置保存路径
            }
        }

    }

}
