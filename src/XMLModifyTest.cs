/*
 * Loads an XML file chosen by platform and name, reads its sections and edits the loaded document
 * in memory. LoadDataTriger builds the path and reports in debugText whether the file exists. If
 * it does, addXmlInfo runs one second later; it parses the units, relations, positions and members
 * sections and changes the relations and positions nodes.
 */
using UnityEngine;
using System;
using System.Xml;
using System.IO;
using UnityEngine.UI;
using AlriZo;
public class XMLModifyTest : MonoBehaviour
{
    string _xmlPath;
    public string xmlName="FlowMap";
    public Text debugText;
    private void Start()
    {
        LoadDataTriger();
    }

    public void LoadDataTriger()
    {
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            _xmlPath = Application.dataPath + "/Raw/Xmls/" +xmlName+".xml";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            _xmlPath = "jar:file://" + Application.dataPath + "!/assets/Xmls/" + xmlName + ".xml";
        }
        else
        {
            _xmlPath = Application.dataPath + "/StreamingAssets/Xmls/" + xmlName + ".xml";
        }

        if (!File.Exists(_xmlPath))
        {
            debugText.text = "File Not Found:" + _xmlPath;
            return;
        }
        debugText.text = "File Found:" + _xmlPath;
        // Invoke looks the method up by name, so renaming addXmlInfo breaks this call without a
        // compile error.
        Invoke("addXmlInfo", 1f);

    }

    void addXmlInfo()
    {
        
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, external references in the file are not fetched while loading.
        xmlDoc.XmlResolver = null;
        xmlDoc.Load(_xmlPath);

        XmlNode xmlRoot = xmlDoc.SelectSingleNode("Config");

        XmlNode node1 = xmlRoot.SelectSingleNode("AllUnits");
        foreach(XmlElement e in node1.ChildNodes)
        {
            TreeNodeInfo info = new TreeNodeInfo();
            info.type = e.GetAttribute("type");
            info.date = e.GetAttribute("date");
            // int.Parse throws on a missing or non-numeric id, which stops the whole method.
            info.id = int.Parse(e.GetAttribute("id"));
            info.title = e["Title"].InnerText;
            info.content = e["Content"].InnerText;
            info.image = e["Image"].InnerText;
            info.url= e["Url"].InnerText;
            info.PrintOut();
        }

        XmlNode node2 = xmlRoot.SelectSingleNode("NodeRelations");
        foreach(XmlElement e2 in node2.ChildNodes)
        {
            NodePair pair = new NodePair(-1, -1);
            string[]str=e2.InnerText.Split(',');
            // Entries with fewer than two comma-separated parts are skipped; their pair stays at
            // -1, -1 and is not printed.
            if (str!=null&&str.Length>=2)
            {
                pair.nodeAId = int.Parse(str[0]);
                pair.nodeBId = int.Parse(str[1]);
                pair.PrintOut();
            }
         
        }


        XmlElement xmlElem = xmlDoc.CreateElement("Pair");
        // Random.Range with integers excludes the upper bound, so each number is from 1 to 98.
        xmlElem.InnerText = "New Node:"+UnityEngine.Random.Range(1, 99).ToString()+","+ UnityEngine.Random.Range(1, 99).ToString();
        node2.AppendChild(xmlElem);

        // Removes the third child. With only two original pairs, that is the pair just appended.
        XmlNode n = node2.ChildNodes[2];
        node2.RemoveChild(n);


        XmlNode node3 = xmlRoot.SelectSingleNode("Positions");
        foreach (XmlElement e3 in node3.ChildNodes)
        {
            int originId = int.Parse(e3.GetAttribute("id"));
            // Each position's id is replaced by a random one from 1 to 98.
            e3.SetAttribute("id", UnityEngine.Random.Range(1, 99).ToString());
        }
        

        XmlElement xmlElem2 = xmlDoc.CreateElement("Unit");
        xmlElem2.SetAttribute("NewNode","I am new node");
        xmlElem2.SetAttribute("id","45");
        xmlElem2.SetAttribute("x","1");
        xmlElem2.SetAttribute("y","2");
        xmlElem2.SetAttribute("z","3");
        node3.AppendChild(xmlElem2);

        // The first child is removed after the append, so in an empty section the new Unit itself
        // is removed.
        XmlNode n2 = node3.ChildNodes[0];
        node3.RemoveChild(n2);

        // Members are only logged, as id and Name text.
        foreach (XmlElement e4 in xmlRoot.SelectSingleNode("Members").ChildNodes)
        {
            Debug.Log(int.Parse(e4.GetAttribute("id")) + "," + e4["Name"].InnerText);
        }

    }
}
