/*
 * Runs two network tasks as coroutines. JsonExtract fetches a JSON description of a web page,
 * fills webpageTitle and webpagePicturePath, and posts SET_TITLE_IMAGE_TRIGGER or
 * GET_IMAGE_FAILURE. GetXml starts one second after Start if both localized arrays have at least
 * two slots. It downloads a remote XML config and writes the version, download links, tip texts
 * and an API key into this hub and serviceData. The jsonRequest field holds the request in flight
 * so the timeout handler can dispose of it.
 */
using CalreRexFramework;
using System.Collections;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Globalization;

namespace AlriZo
{
    public class DownloadHub : BaseHub
    {
        /// <summary>
        /// DataContractJsonSerializer matches these public fields to JSON keys by name; a key
        /// absent from the body leaves its field null.
        /// </summary>
        public class JsonInfo
        {
            public string thumbnail_url;
            public string title;
            public string url;
        }
        public VersionData versionData;
        public ServiceData serviceData;
        //从网页获取的json数据
        public string webpageTitle;
        public string webpagePicturePath;
        /// <summary>
        /// Seconds JsonExtract waits for a response before JsonExtractOverTime fires.
        /// </summary>
        public float overTime;//json请求时间限制
        UnityWebRequest jsonRequest;
        //从xml获取的下载数据
        public float versionID;
        public string versionName;
        public string[] downloadLink;
        public string[] downloadTipText;
        void Start()
        {
            Init();
            // DownloadWebConfig writes indices 0 and 1 of both arrays, so the XML fetch is
            // scheduled only when both have room for that.
            if (downloadLink.Length >= 2 && downloadTipText.Length >= 2)
            {
                Invoke("DownloadXmlTrigger", 1f);
            }
        }
        /// <summary>
        /// Each call starts a new JsonExtract coroutine, and jsonRequest then points at the most
        /// recent request.
        /// </summary>
        public void GetTitleAndImageTrigger(string url)
        {
            StartCoroutine(JsonExtract(url));
        }
        /// <summary>
        /// Clears the JSON results to empty strings.
        /// </summary>
        public void Init() {
            webpageTitle = "";
            webpagePicturePath = "";
        }
        /// <summary>
        /// Reached only through the Invoke in JsonExtract. StopAllCoroutines ends every coroutine
        /// on this hub, so the waiting JsonExtract never resumes to post a second event. The stored
        /// request is then disposed.
        /// </summary>
        public void JsonExtractOverTime() {
            PostMessage(new DataEvent(GlobalEvent.GET_IMAGE_FAILURE, this));
            StopAllCoroutines();
            jsonRequest.Dispose();
        }
        IEnumerator JsonExtract(string jsonUrl)
        {
            print(jsonUrl);
            yield return new WaitForEndOfFrame();
            UnityWebRequest request = jsonRequest = UnityWebRequest.Get(jsonUrl);
            // The timeout is armed before sending and cancelled once the request completes; if it
            // fires first, a failure is posted, all coroutines on this hub stop, including a
            // running GetXml, and the request is aborted.
            Invoke("JsonExtractOverTime", overTime);
            yield return request.SendWebRequest();
            CancelInvoke("JsonExtractOverTime");
            // isHttpError covers error status codes and isNetworkError covers failed connections.
            // Either one posts GET_IMAGE_FAILURE and leaves the previous title and picture
            // unchanged.
            if (request.isHttpError || request.isNetworkError)//出现错误
            {
                Debug.Log("Download Error:" + request.error);
                PostMessage(new DataEvent(GlobalEvent.GET_IMAGE_FAILURE, this));
            }
            else
            {
                string dataStr = request.downloadHandler.text;
                DataContractJsonSerializer deseralizer = new DataContractJsonSerializer(typeof(JsonInfo));
                // ReadObject reads from a stream, so the body text is turned back into UTF-8
                // bytes.
                System.IO.MemoryStream msIn = new System.IO.MemoryStream(Encoding.UTF8.GetBytes(dataStr));
                JsonInfo json;
                try
                {
                    json = (JsonInfo)deseralizer.ReadObject(msIn);
                }
                catch (System.Runtime.Serialization.SerializationException)
                {
                    // A body that is not JSON (an HTML page) ends the loading as a failure.
                    PostMessage(new DataEvent(GlobalEvent.GET_IMAGE_FAILURE, this));
                    request.Dispose();
                    yield break;
                }
                // Keys missing from the JSON arrive as null here and are stored as null.
                webpageTitle = json.title;
                webpagePicturePath = json.thumbnail_url;
                PostMessage(new DataEvent(GlobalEvent.SET_TITLE_IMAGE_TRIGGER, this));
                print("标题为:" + json.title);
                print("封面地址为:" + json.thumbnail_url);
            }
            // Disposes the request on both the success and the HTTP-error paths; the parse-failure
            // path disposes it before its own yield break.
            request.Dispose();
        }

        public void DownloadXmlTrigger()
        {
            StartCoroutine(GetXml());
        }
        IEnumerator GetXml()
        {
            yield return new WaitForEndOfFrame();
            // The address comes from versionData.xmlPath; no timeout is armed for this request.
            UnityWebRequest request = UnityWebRequest.Get(versionData.xmlPath);
            yield return request.SendWebRequest();
            if (request.isNetworkError || request.isHttpError)
			{
                // On failure only the error is logged; no event is posted and every field keeps
                // its previous value.
                ZenDebug.Log(request.error);
            }
            else
            {
                string TextReceived = request.downloadHandler.text;
                DownloadWebConfig(TextReceived);
            }
            request.Dispose();
        }
        public void DownloadWebConfig(string xmlData)
        {
            print("in xml->");
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(xmlData);
            XmlNode xmlRoot = xmlDoc.SelectSingleNode("Config");
            // float.Parse uses the invariant culture, so "1.5" reads the same under a locale with
            // comma decimals. Any missing element throws and stops the rest of this method.
            this.versionID = float.Parse(xmlRoot["VersionId"].InnerText, CultureInfo.InvariantCulture);
            this.versionName = xmlRoot["VersionName"].InnerText;
            // Each localized pair puts the EN element at index 0 and the SC element at index 1,
            // matching EN = 0 and CN = 1 in MultiLanguageHub.
            XmlNode downloadLinkRoot = xmlRoot.SelectSingleNode("DownloadLink");
            this.downloadLink[0] = downloadLinkRoot["EN"].InnerText;
            this.downloadLink[1] = downloadLinkRoot["SC"].InnerText;
            XmlNode descRoot = xmlRoot.SelectSingleNode("Desc");
            this.downloadTipText[0] = descRoot["EN"].InnerText;
            this.downloadTipText[1] = descRoot["SC"].InnerText;
            this.serviceData.EMBEDED_KEY = xmlRoot["EmbedlyAPI"].InnerText;
            // Links, tips and the key are written either way, but the event goes out only for a
            // non-zero VersionId and a non-empty VersionName; a VersionId of "0" updates
            // everything silently.
            if (this.versionID != 0 && this.versionName != "")
            {
                //发送有新版本下载的事件
                PostMessage(new DataEvent(GlobalEvent.GET_VERSION_DATA_OVER, this));
            }
        }
    }
}
