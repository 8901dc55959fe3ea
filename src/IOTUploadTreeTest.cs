/*
 * On Start, uploads a fixed tree file and a texture as a new item. It loads default.3zen from
 * streaming assets, encodes the texture as JPG, and posts both with open=2, a random number and an
 * MD5 sign. NewForm builds the form and the sign, and Load sends it and parses the reply into
 * myJson.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
public class IOTUploadTreeTest : MonoBehaviour
{
    public Texture2D texture;
    public XmlDocument xml = new XmlDocument();
    public RawImage image;
    public int random;

    MyJson myJson;
    string path = "http://203.0.113.10:8090/do/upload";
    // Start is called before the first frame update
    void Start()
    {
        // Range's int upper bound is exclusive, so random falls in 10000..99998.
        random = UnityEngine.Random.Range(10000, 99999);
        xml.XmlResolver = null;
        // The tree is read from the streaming assets folder, wherever the build keeps it.
        xml.Load(Application.streamingAssetsPath + "/Xmls/default.3zen");
        NewForm();
    }


    void NewForm()
    {
        // EncodeToJPG requires the texture to be readable.
        byte[] bytes = texture.EncodeToJPG();

        WWWForm upform = new WWWForm();
        upform.AddBinaryData("cover", bytes, ".jpg");
        upform.AddBinaryData("xml", System.Text.Encoding.UTF8.GetBytes(xml.OuterXml), ".3zen");
        upform.AddField("open", 2);
        upform.AddField("random", random);
         string sign;
        string day ;
        // Builds yyyyMMdd by hand, zero-padding month and day below 10. For example, month 3 and
        // day 7 give the year followed by "03" and "07", while month 11 and day 7 give the year
        // followed by "11" and "07".
        if (DateTime.Today.Month < 10 && DateTime.Today.Day < 10)
        {
             day = DateTime.Today.Year.ToString() + "0" + DateTime.Today.Month.ToString() + "0" + DateTime.Today.Day.ToString();

        }
        else if (DateTime.Today.Month >= 10 && DateTime.Today.Day < 10)
        {
             day = DateTime.Today.Year.ToString() + DateTime.Today.Month.ToString() + "0" + DateTime.Today.Day.ToString();
        }
        else if (DateTime.Today.Month < 10 && DateTime.Today.Day >= 10)
        {
             day = DateTime.Today.Year.ToString() + "0" + DateTime.Today.Month.ToString() + DateTime.Today.Day.ToString();
        }
        else
        {
             day = DateTime.Today.Year.ToString() + DateTime.Today.Month.ToString() + DateTime.Today.Day.ToString();
        }

        print(day);
        // The MD5 of this string is sent as sign. Its open=2 and random repeat the values already
        // added to the form.
        sign = "day=" + day + "&open=2&random=" +random+"&secret=YOUR_SECRET";



        upform.AddField("sign",FileHandle.GetMD5(sign));

        // The form goes to Load as a coroutine, so the upload finishes on a later frame.
        StartCoroutine(Load(upform));
        
    }



    IEnumerator Load(WWWForm upform)
    {
       
        using (UnityWebRequest www = UnityWebRequest.Post(path, upform))
        {
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                print("错误：" + www.error);
               
            }
            else
            {
                print("成功:  " + www.downloadHandler.text);
            
                 // myJson is set only when the request succeeded.
                 myJson=JsonUtility.FromJson<MyJson>(www.downloadHandler.text); 

                print(myJson);
            }

            www.Dispose();
        }

    }



    /// <summary>
    /// Reply shape for JsonUtility; Data carries the new item's id.
    /// </summary>
    [Serializable]
    public class MyJson
    {
        public int Code;

        public string Message;

        public MyData Data;

    }

    [Serializable]
    public class MyData
    {
        public int id;
    }
}
