/*
 * At startup, sets a windowed resolution from the Width and Height elements of ./xmls/config.xml,
 * resolved against the working directory. Without that file, the resolution is left alone.
 */
using System.IO;
using System.Xml;
using UnityEngine;

public class ConfigXmlsReader : MonoBehaviour
{
    private string _xmlPath;

    private void Awake()
    {
        _xmlPath = "./xmls/config.xml";

        if (!File.Exists(_xmlPath))
        {
            return;
        }

        addXmlInfo();
    }

    private void addXmlInfo()
    {
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, external DTDs and entities are not fetched during Load.
        xmlDoc.XmlResolver = null;
        xmlDoc.Load(_xmlPath);

        XmlNode node = xmlDoc.SelectSingleNode("Config");

        // int.Parse throws if either element is missing or not a whole number.
        int width = int.Parse(node["Width"].InnerText);
        int height = int.Parse(node["Height"].InnerText);

        Screen.SetResolution(width, height, false);
    }
}
