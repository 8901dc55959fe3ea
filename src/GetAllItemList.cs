/*
 * A button-driven version of the latest-list fetch. A click on upBtn requests page 1 with up to
 * 100 items, prints the raw body and shows only a success or error message in pointTxt. The items
 * themselves are not parsed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class GetAllItemList : MonoBehaviour
{
    public GameObject upBtn;
    public Text pointTxt;
    void Start()
    {
        pointTxt.text = "";
        EventTriggerListener.Get(upBtn).onClick = upClick;
    }

    void upClick(GameObject go)
    {
        StartCoroutine(getAllList());
    }

    IEnumerator getAllList()
    {
        yield return new WaitForSeconds(0.1f);

        UnityWebRequest request =
           UnityWebRequest.Get("http://203.0.113.10/last/list?page=1&limit=100");
        yield return request.SendWebRequest();
        if (request.isNetworkError || request.isHttpError)
        { print("最新的列表错误：" + request.error);
            pointTxt.text = "最新的列表错误：" + request.error;
        }
        else
        {
            print("最新的列表成功:  " + request.downloadHandler.text);
            pointTxt.text = "最新的列表成功 ";
        }
        request.Dispose();
    }
}
