/*
 * Fetches one work by the id typed into inputField when upBtn is clicked. The JSON reply is parsed
 * into OneItemJson, and its fields are written as labelled lines into jsonText, while pointTxt
 * carries the status.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

//获得单个制作信息
public class GetOneItem : MonoBehaviour
{
    public GameObject upBtn;
    public Text pointTxt;
    public InputField inputField;
    public Text jsonText;
    public OneItemJson oneItemJson;
    void Start()
    {
        pointTxt.text = "";
        EventTriggerListener.Get(upBtn).onClick = upClick;
    }
    void upClick(GameObject go)
    {
        // An empty field stops the request and asks for an id. Any other text, numeric or not, is
        // sent as typed.
        if (inputField.text == "")
        {
            pointTxt.text = "请输入id";
            return;
        }
        StartCoroutine(getOneInfo());
    }
    IEnumerator getOneInfo()
    {
        yield return new WaitForSeconds(0.1f);

        UnityWebRequest request =
           UnityWebRequest.Get("http://203.0.113.10/get/info?id=" + inputField.text);
        yield return request.SendWebRequest();
        if (request.isNetworkError || request.isHttpError)
        { print(" 获取单个信息错误：" + request.error);
            pointTxt.text = " 获取单个信息错误：" + request.error;
        }
        else
        {
            print(" 获取单个信息成功:  " + request.downloadHandler.text);
            pointTxt.text = "获取单个信息成功" ;
            // JsonUtility fills fields by exact name, so Code, Message and Data must match the
            // reply's keys, including case.
            oneItemJson = JsonUtility.FromJson<OneItemJson>(request.downloadHandler.text);
            jsonText.text = "Code:" + oneItemJson.Code + "\n" + "Message:" + oneItemJson.Message + "\n" + "xml_name:" +
                    oneItemJson.Data.xml_name + "\n" + "xml_url:" + oneItemJson.Data.xml_url + "\n" + "xml_jpg:" +
                    oneItemJson.Data.xml_jpg + "\n" + "xml_cover:" + oneItemJson.Data.xml_cover + "\n" +
                    "open:" + oneItemJson.Data.open + "\n" + "top:" + oneItemJson.Data.top;
        }
        request.Dispose();
    }
    /// <summary>
    /// Marked serializable so JsonUtility can fill it and its nested Data object.
    /// </summary>
    [System.Serializable]
    public class OneItemJson //返回Json数据类
    {
        public int Code;
        public string Message;
        public OneItemInnerJson Data;
    }
    [System.Serializable]
    public class OneItemInnerJson //返回Json数据内部类
    {
        public string xml_name;
        public string xml_url;
        public string xml_jpg;
        public string xml_cover;
        /// <summary>
        /// open and top are integer flags. GameManager sends open as 1 or 2 and top as 0 or 1.
        /// </summary>
        public int open;
        public int top;
    }

}
