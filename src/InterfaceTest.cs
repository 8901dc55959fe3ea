/*
 * Sends one search request at start with the Str value set on the component and prints the reply.
 * NumberAdd sends a view-count request for a given id the same way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class InterfaceTest : MonoBehaviour
{
    public int ID;
    public string Str;
    void Start()
    {
        StartCoroutine(SearchItem(Str));//搜索测试
    }


    void Update()
    {

    }
    //数量增加
    IEnumerator NumberAdd(int id)
    {
        UnityWebRequest request =
           UnityWebRequest.Get("http://203.0.113.10/view/count?id="+id);
        yield return request.SendWebRequest();
        if (request.isNetworkError || request.isHttpError)
        { print("阅读错误：" + request.error); }
        else
        { print("阅读成功：" + request.downloadHandler.text); }
    }

    //搜索
    IEnumerator SearchItem(string str)
    {
        UnityWebRequest request =
           UnityWebRequest.Get("http://203.0.113.10/search?search=" + UnityWebRequest.EscapeURL(str));
        yield return request.SendWebRequest();
        if (request.isNetworkError || request.isHttpError)
        { print("搜索错误：" + request.error); }
        else
        { print("搜索成功：" + request.downloadHandler.text); }
        request.Dispose();
    }
}
