/*
 * Uploads a new item built from two local files the user picks, a .3zen file and a .jpg cover.
 * ReceiveMessage routes button messages. OpenFile and OpenPic store dialog results in filePath and
 * picPath, and UpLoad reads the open toggle and starts UploadFile once both paths are set.
 * UploadFile reads both files, adds them with the open flag, title, random number and MD5 sign to
 * a form, posts it and shows the reply in josnText.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CalreRexFramework;
using UnityEngine;
using UnityEngine.Networking;
public class UploadNewItemController : BaseController
{
    public UploadNewItemHub uploadNewItemHub;

    public string filePath;

    public string picPath;

    /// <summary>
    /// Open toggle on gives 2 and off gives 1, the same mapping AllItemController uses.
    /// </summary>
    public int openWhether;
    public override void ReceiveMessage(BaseEvent inMessage, BaseManager sender)
    {
        if (inMessage.msgName == "FILE_BUTTON_ONCLICK")
        {

            OpenFile();

        }
        else if (inMessage.msgName == "PIC_BUTTON_ONCLICK")
        {
            OpenPic();
        }
        else if (inMessage.msgName == "UPLOAD_BUTTON_ONCLICK")
        {
            UpLoad();

        }
    }

    public void OpenFile()
    {
        // filePath is assigned before the empty check, so cancelling the dialog clears an earlier
        // choice.
        filePath = FileHandle.GetFilePathByOpenDialog("3zen");
        if (filePath == "")
        {
            return;
        }
        print(filePath);
    }

    public void OpenPic()
    {
        // Same rule as OpenFile: an empty result replaces the previous picPath.
        picPath = FileHandle.GetFilePathByOpenDialog("jpg");
        if (picPath == "")
        {
            return;
        }
        print(picPath);

    }
    public void UpLoad()
    {
        // openWhether is updated even when the path check below refuses the upload.
        if (uploadNewItemHub.openToggle.isOn)
        {
            openWhether = 2;
        }
        else
        {
            openWhether = 1;
        }
        print(openWhether);

        if (filePath == "" || picPath == "")
        {
            print("有内容是空");
            return;
        }

        StartCoroutine(UploadFile());
    }

    IEnumerator UploadFile()
    {
        //获取转化的文件信息
        yield return new WaitForSeconds(0.1f);

        WWWForm form = new WWWForm();

        //Load xml
        UnityWebRequest xmlFiles = UnityWebRequest.Get(filePath);

        yield return xmlFiles.SendWebRequest();

        //Load 图片
        UnityWebRequest tuFiles = UnityWebRequest.Get(picPath);
        yield return tuFiles.SendWebRequest();
        // If either read failed, the first non-null error is logged and both requests are disposed
        // before stopping.
        if (xmlFiles.error != null || tuFiles.error != null)
        {
            print("读取文件错误：" + (xmlFiles.error ?? tuFiles.error));
            xmlFiles.Dispose();
            tuFiles.Dispose();
            yield break;
        }



        System.DateTime dateTime = DateTime.Now;
        string date = dateTime.ToString("yyyy-MM-dd");
        char[] delimiterChars = { '-' };
        string[] time = date.Split(delimiterChars);
        // yyyy-MM-dd split on '-' and rejoined gives eight digits in yyyyMMdd order.
        date = time[0] + time[1] + time[2];

        //随机get
      int random = UnityEngine.Random.Range(10000, 100000);
        //当日get
        string signId = "day=" + date + "&open=" + openWhether + "&random=" + random.ToString() + "&secret=YOUR_SECRET";

        var md5Sign = FileHandle.GetMD5(signId);

        Debug.LogError("md5Sign " + md5Sign);
        //设置一些参数
        Debug.LogError(xmlFiles.downloadHandler.data);

        // The two binary parts are named xml and cover, with the extensions passed as their file
        // names.
        form.AddBinaryData("xml", xmlFiles.downloadHandler.data, ".3zen");
        form.AddBinaryData("cover", tuFiles.downloadHandler.data, ".jpg");
        xmlFiles.Dispose();
        tuFiles.Dispose();

        form.AddField("open", openWhether);
        form.AddField("sign", md5Sign);
        form.AddField("random", random.ToString());
        form.AddField("title", uploadNewItemHub.titleInputField.text);


        using (UnityWebRequest www = UnityWebRequest.Post("http://203.0.113.10/do/upload", form))
        {
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                print("上传新的制作错误：" + www.error);
            }
            else
            {
                try
                {
                    print("上传新的制作成功:  " + www.downloadHandler.text);
                    UpLoadJson upLoadJson = JsonUtility.FromJson<UpLoadJson>(www.downloadHandler.text);
                    if (upLoadJson.Code == 0)
                    {
                        Debug.LogError(upLoadJson.Message);
                        Debug.LogError(upLoadJson.Data.id);

                        // On Code 0, shows Code, Message, id and title on separate lines.
                        uploadNewItemHub.josnText.text = " Code:"+upLoadJson.Code+ "\n Message:"+upLoadJson.Message+ "\n id:"+upLoadJson.Data.id+ "\n title:"+upLoadJson.Data.title;
                    }
                    else
                    {
                        print("错误，Code不为0");
                    }
                }
                catch
                {
                    print("Josn 解析失败");
                }

            }
            www.Dispose();


        }

    }
    /// <summary>
    /// Reply shape for JsonUtility. Data is read for id and title.
    /// </summary>
    [Serializable]
    public class UpLoadJson
    {
        public int Code;

        public string Message;

        public NewResultInfo Data;
    }
}
