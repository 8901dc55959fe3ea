/*
 * A key-driven harness for the REST calls. Key 2 uploads a work file with a cover, 3 fetches the
 * latest list, 4 fetches item 4, 5 marks item 5 as top and 6 fetches the top list. Each coroutine
 * waits 0.1 seconds, sends one UnityWebRequest, prints the body or error and disposes the request.
 * The two form posts share a signing scheme: a day stamp and a five-digit random number are hashed
 * by GetMD5, and the random number is also sent as a form field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class GameManager : MonoBehaviour
{
    public RawImage imgPlane;
    void Start()
    {
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Alpha2))
        {
            StartCoroutine(UploadFile());
        }
        if (Input.GetKeyUp(KeyCode.Alpha3))
        {
            StartCoroutine(getAllList());
        }
        if (Input.GetKeyUp(KeyCode.Alpha4))
        {
            StartCoroutine(getOneInfo(4));
        }
        if (Input.GetKeyUp(KeyCode.Alpha5))
        {
            StartCoroutine(UploadTop(5));
        }
        if (Input.GetKeyUp(KeyCode.Alpha6))
        {
            StartCoroutine(getTopList());
        }
    }

    /// <summary>
    /// Posts the RawImage texture as PNG bytes under the field pic, then parses the reply with the
    /// MyJson type to log its message and url.
    /// </summary>
    IEnumerator UploadPicture()
    {
        yield return new WaitForSeconds(0.1f);
        // imgPlane.texture must be a readable Texture2D, or the cast and EncodeToPNG fail.
        byte[] bs = ((Texture2D)imgPlane.texture).EncodeToPNG();
        WWWForm form = new WWWForm();
        form.AddBinaryData("pic", bs, ".jpg");
        UnityWebRequest request =
           UnityWebRequest.Post("http://203.0.113.10/do/uploadImg", form);
        yield return request.SendWebRequest();
        if (request.isNetworkError || request.isHttpError)
        { print("上传图片错误：" + request.error); }
        else
        {
            print("上传图片成功:  " + request.downloadHandler.text);
            ZenWebIOTTest.MyJson myJson = JsonUtility.FromJson<ZenWebIOTTest.MyJson>(request.downloadHandler.text);
            Debug.LogError(myJson.Message);
            Debug.LogError(myJson.Data.url);
        }
        request.Dispose();
    }
    /// <summary>
    /// 创作上传接口
    /// </summary>
    /// <returns></returns>
    IEnumerator UploadFile()
    {
        yield return new WaitForSeconds(0.1f);
        byte[] bs = ((Texture2D)imgPlane.texture).EncodeToPNG();

        WWWForm form = new WWWForm();
        // UnityWebRequest.Get on a local path reads the file, and its bytes come back in
        // downloadHandler.data.
        UnityWebRequest xmlFiles = UnityWebRequest.Get("D:/MyTree.3zen");
        yield return xmlFiles.SendWebRequest();
        UnityWebRequest tuFiles = UnityWebRequest.Get("D:/tu.jpg");
        yield return tuFiles.SendWebRequest();
        // If either read failed, both requests are disposed and the coroutine stops before any
        // upload. The first error found is reported.
        if (xmlFiles.error != null || tuFiles.error != null)
        {
            print("读取文件错误：" + (xmlFiles.error ?? tuFiles.error));
            xmlFiles.Dispose();
            tuFiles.Dispose();
            yield break;
        }

        DateTime dt = DateTime.Now;
        string day = dt.ToString("yyyy-MM-dd");
        string[] ss = day.Split('-');
        // Splitting on dashes and rejoining gives an eight-digit year, month and day stamp.
        day = ss[0] + ss[1] + ss[2];
        // The integer overload of Range excludes the upper bound, so the value is always five
        // digits, from 10000 to 99999.
        int ranNum = UnityEngine.Random.Range(10000, 100000);
        // The hashed string holds day, open and random in this fixed order, plus a trailing field.
        // open=2 and the random value are sent again below, while the day is not sent at all.
        string signId = "day=" + day + "&open=2" + "&random=" + ranNum + "&secret=YOUR_SECRET";
        string md5Sign = GetMD5(signId);
        Debug.LogError("md5Sign " + md5Sign);
        Debug.LogError(xmlFiles.downloadHandler.data);
        // The file bytes go under the fields xml and cover, and the third argument is the file
        // name given to each part.
        form.AddBinaryData("xml", xmlFiles.downloadHandler.data, ".3zen");
        form.AddBinaryData("cover", tuFiles.downloadHandler.data, ".jpg");
        // The read requests are disposed only after their bytes have been copied into the form.
        xmlFiles.Dispose();
        tuFiles.Dispose();
        form.AddField("open","2");
        form.AddField("sign", md5Sign);
        form.AddField("random",ranNum.ToString());
        UnityWebRequest request =
           UnityWebRequest.Post("http://203.0.113.10/do/upload", form);
        yield return request.SendWebRequest();
        if (request.isNetworkError || request.isHttpError)
        { print("上传新的制作错误：" + request.error); }
        else
        { print("上传新的制作成功:  " + request.downloadHandler.text); }
        request.Dispose();
    }
    //主要的加密方法--MD5加密(不可逆)
    public string GetMD5(string msg)
    {
        System.Security.Cryptography.MD5CryptoServiceProvider md5Hash = new System.Security.Cryptography.MD5CryptoServiceProvider();
        byte[] bs = System.Text.Encoding.UTF8.GetBytes(msg);
        byte[] hashBytes = md5Hash.ComputeHash(bs, 0, bs.Length);
        md5Hash.Clear();
        //拼接MD5加密后的数据
        string md5Str = "";
        for (int i = 0; i < hashBytes.Length; i++)
        {
            md5Str = md5Str + System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }
        md5Str = md5Str.PadLeft(32, '0');
        return md5Str;
    }
    /// <summary>
    /// 最新的列表
    /// </summary>
    /// <returns></returns>
    IEnumerator getAllList()
    {
        yield return new WaitForSeconds(0.1f);

        // Requests page 1 of the latest list with five items per page, and the body is only
        // printed.
        UnityWebRequest request =
           UnityWebRequest.Get("http://203.0.113.10/last/list?page=1&limit=5");
        yield return request.SendWebRequest();
        if (request.isNetworkError || request.isHttpError)
        { print("最新的列表错误：" + request.error); }
        else
        { print("最新的列表成功:  " + request.downloadHandler.text); }
        request.Dispose();
    }
    /// <summary>
    /// 获取单个制作
    /// </summary>
    /// <returns></returns>
    IEnumerator getOneInfo(int pId)
    {
        yield return new WaitForSeconds(0.1f);

        // The int id is appended straight into the query string.
        UnityWebRequest request =
           UnityWebRequest.Get("http://203.0.113.10/get/info?id="+ pId);
        yield return request.SendWebRequest();
        if (request.isNetworkError || request.isHttpError)
        { print(" 获取单个信息错误：" + request.error); }
        else
        { print(" 获取单个信息成功:  " + request.downloadHandler.text); }
        request.Dispose();
    }

    /// <summary>
    /// 设置精品摆放
    /// Id
    /// Top–设置精品状态: 0-设置为非精品;1-设置为精品
    /// </summary>
    /// <returns></returns>
    IEnumerator UploadTop(int pId)
    {
        yield return new WaitForSeconds(0.1f);
        byte[] bs = ((Texture2D)imgPlane.texture).EncodeToPNG();
        WWWForm form = new WWWForm();

        DateTime dt = DateTime.Now;
        string day = dt.ToString("yyyy-MM-dd");
        string[] ss = day.Split('-');
        day = ss[0] + ss[1] + ss[2];
        //随机数不能为同一个
        int ranNum = UnityEngine.Random.Range(10000, 100000);
        // Unlike UploadFile, this signature covers only day and random, even though open is still
        // posted.
        string signId = "day=" + day+"&random=" + ranNum + "&secret=YOUR_SECRET";
        string md5Sign = GetMD5(signId);
        Debug.LogError("md5Sign " + md5Sign);

        form.AddField("id", pId);
        form.AddField("top", 1);//0 为取消 1为设置精品
        form.AddField("open", 2);//1为审核2为显示
        form.AddField("sign", md5Sign);
        form.AddField("random", ranNum.ToString());

        UnityWebRequest request =
           UnityWebRequest.Post("http://203.0.113.10/do/update", form);
        yield return request.SendWebRequest();
        if (request.isNetworkError || request.isHttpError)
        { print("设置精品错误：" + request.error); }
        else
        { print("设置精品成功:  " + request.downloadHandler.text); }
        request.Dispose();
    }
    /// <summary>
    /// 精品列表
    /// </summary>
    /// <returns></returns>
    IEnumerator getTopList()
    {
        yield return new WaitForSeconds(0.1f);

        // Same flow as getAllList, but against the top-list endpoint.
        UnityWebRequest request =
           UnityWebRequest.Get("http://203.0.113.10/last/top?page=1&limit=5");
        yield return request.SendWebRequest();
        if (request.isNetworkError || request.isHttpError)
        { print("精品列表错误：" + request.error); }
        else
        { print("精品列表成功:  " + request.downloadHandler.text); }
        request.Dispose();
    }
}
