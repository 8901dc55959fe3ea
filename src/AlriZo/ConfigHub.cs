/*
 * Reads screen width, height and a fullscreen flag from a local XML file into EnvironSetting
 * during Awake. It then posts LOAD_CONFIG_DATA_OVER so listeners can apply them. If the file does
 * not exist, nothing is read and no event is posted.
 */
using CalreRexFramework;
using UnityEngine;
using System.Xml;
using System.IO;
namespace AlriZo
{
    public class ConfigHub : BaseHub
    {
        string _xmlPath;
        public static int width;
        public static int height;
        public static int isfull;

        private void Awake()
        {
            _xmlPath = "./Assets/Xmls/config.xml";
            if (!File.Exists(_xmlPath))
            {
                return;
            }
            addInfo();
            // A zero-delay Invoke posts the event after Awake has returned rather than from inside
            // it.
            Invoke("AddOver", 0f);
        }

        private void addInfo()
        {
            //读取Xml中GameObject
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(_xmlPath);  //加载xml文件
            XmlNode ConfigNode = xmlDoc.SelectSingleNode("Config");
            // A missing element or non-numeric text throws here, which stops Awake before the
            // event is scheduled.
            EnvironSetting.ScreenWidth = int.Parse(ConfigNode["Width"].InnerText);
            EnvironSetting.ScreenHeight = int.Parse(ConfigNode["Height"].InnerText);
            EnvironSetting.IsFull = int.Parse(ConfigNode["IsFull"].InnerText);

        }
        private void AddOver()
        {
            PostMessage(new DataEvent(GlobalEvent.LOAD_CONFIG_DATA_OVER, this));
            return;
        }
    }
}
