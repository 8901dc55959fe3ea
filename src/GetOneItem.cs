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

        UnityWebRequest joyTest =
           UnityWebRequest.Get("http://203.0.113.10/get/info?id=" + inputField.text);
        yield return joyTest.SendWebRequest();
        if (joyTest.isNetworkError || joyTest.isHttpError)
        { print(" 获取单个信息错误：" + joyTest.error);
            pointTxt.text = " 获取单个信息错误：" + joyTest.error;
        }
        else
        {
            print(" 获取单个信息成功:  " + joyTest.downloadHandler.text);
            pointTxt.text = "获取单个信息成功" ;
            oneItemJson = JsonUtility.FromJson<OneItemJson>(joyTest.downloadHandler.text);
            jsonText.text = "Code:" + oneItemJson.Code + "\n" + "Message:" + oneItemJson.Message + "\n" + "xml_name:" +
                    oneItemJson.Data.xml_name + "\n" + "xml_url:" + oneItemJson.Data.xml_url + "\n" + "xml_jpg:" +
                    oneItemJson.Data.xml_jpg + "\n" + "xml_cover:" + oneItemJson.Data.xml_cover + "\n" +
                    "open:" + oneItemJson.Data.open + "\n" + "top:" + oneItemJson.Data.top;
        }
        joyTest.Dispose();
    }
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
        public int open;
        public int top;
    }

}
