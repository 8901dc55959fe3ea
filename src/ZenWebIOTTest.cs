/*
 * On Start, encodes the texture as PNG and posts it in the form field "pic". The JSON reply is
 * parsed for Data.url, and the image at that URL is then downloaded into the RawImage. Failures at
 * either step are only printed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using Random = UnityEngine.Random;
public class ZenWebIOTTest : MonoBehaviour
{
    private string path = "http://203.0.113.10:8090/do/uploadImg";
    public Texture2D texture;
    public RawImage image;
    MyJson myJson;

    private void Start()
    {
        StartCoroutine("Load");

    }

    IEnumerator Load()
    {
        print("start");

        string url = "";

        // EncodeToPNG needs a texture whose pixels are readable on the CPU.
        byte[] bytes = texture.EncodeToPNG();
        WWWForm form = new WWWForm();
        form.AddBinaryData("pic", bytes, ".jpg");
        UnityWebRequest request = UnityWebRequest.Post(path, form);
        yield return request.SendWebRequest();

        // isNetworkError covers failures to connect, and isHttpError covers error status codes
        // such as 404 or 500.
        if (request.isNetworkError || request.isHttpError)
        { 
            print("错误：" + request.error);
        }
        else
        { 
            print("成功:  " + request.downloadHandler.text);

            // 处理接收到的结果
            myJson = JsonUtility.FromJson<MyJson>(request.downloadHandler.text);

            // The reply must match the MyJson fields by name, for example
            // {"Code":0,"Message":"","Data":{"url":"..."}}.
            url = myJson.Data.url;
            print(url);

            request.Dispose();

            // The second request begins only after the upload has completed and its reply has been
            // parsed.
            WWW www = new WWW(url);
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                print("加载图片成功");

                image.texture = www.texture;
            }
            else
                print("加载图片失败");

            www.Dispose();
        }

        request.Dispose();
        
    }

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
        public string url;
    }
}
