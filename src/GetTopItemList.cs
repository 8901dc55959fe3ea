/*
 * Fetches the top list, page 1 with up to 100 items, when upBtn is clicked. The reply is parsed
 * into TopItemJson and every entry is rendered as a labelled block in jsonText, headed by the
 * reply's Code and Message.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;


public class GetTopItemList : MonoBehaviour
{
    public GameObject upBtn;
    public Text pointTxt;
    public Text jsonText;
    public TopItemJson topItemJson;
    void Start()
    {
        pointTxt.text = "";
        EventTriggerListener.Get(upBtn).onClick = upClick;
    }

    void upClick(GameObject go)
    {
        StartCoroutine(getTopList());
    }
    IEnumerator getTopList()
    {
        yield return new WaitForSeconds(0.1f);

        UnityWebRequest request =
           UnityWebRequest.Get("http://203.0.113.10/last/top?page=1&limit=100");
        yield return request.SendWebRequest();
        if (request.isNetworkError || request.isHttpError)
        { print("精品列表错误：" + request.error);
            pointTxt.text = "精品列表错误：" + request.error;
        }
        else
        {
            print("精品列表成功:  " + request.downloadHandler.text);
            pointTxt.text = "精品列表成功";
            topItemJson = JsonUtility.FromJson<TopItemJson>(request.downloadHandler.text);
            // One string is built per returned entry. An empty Data array makes the join empty, so
            // only the header line and blank line show.
            string[] s = new string[topItemJson.Data.Length];
            for (int i= 0; i < s.Length; i++)
            {
                s[i] = 
                    "id:"+topItemJson.Data[i].id + "\n" +
                    "xml_name:" + topItemJson.Data[i].xml_name + "\n" + 
                    "xml_url:" + topItemJson.Data[i].xml_url + "\n" + 
                    "xml_jpg:" +topItemJson.Data[i].xml_jpg + "\n" + 
                    "xml_cover:" + topItemJson.Data[i].xml_cover + "\n" +
                    "open:"+ topItemJson.Data[i].open + "\n" + "top:" 
                    + topItemJson.Data[i].top;
            }
            // Blocks are separated by a blank line, so two entries render as block one, an empty
            // line, then block two.
            string s2 = string.Join("\n\n",s);
            jsonText.text = "Code:" + topItemJson.Code + "  Message:"
                + topItemJson.Message +"\n\n"+s2;
        }
        request.Dispose();
    }
    [System.Serializable]
    public class TopItemJson //返回Json数据类
    {
        public int Code;
        public string Message;
        /// <summary>
        /// An array of the nested type lets JsonUtility fill a JSON array under Data. This nested
        /// type has the same name as GetOneItem's but adds id.
        /// </summary>
        public OneItemInnerJson[] Data;
    }
    [System.Serializable]
    public class OneItemInnerJson //返回Json数据内部类
    {
        public int id;
        public string xml_name;
        public string xml_url;
        public string xml_jpg;
        public string xml_cover;
        public int open;
        public int top;
    }
}
