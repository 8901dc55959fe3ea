/*
 * Shows a paged list of items fetched from an HTTP server and lets the user change each item's top
 * and open flags or register a view. ReceiveMessage turns button messages into coroutines.
 * getAllList or SearchItem parse the reply into allItemJson, ResolvingJson builds one label per
 * record into jsonArray, and StartLayout replaces the rows with one prefab clone per record. Each
 * row loads its cover through LoadPicAll, which counts finished loads in loadNumber and hides
 * hideImage once every row is done. Rows are named by their 1-based position, and
 * UpdateButtonClick finds them by that name to read the toggles before UpdateItem posts a signed
 * form.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CalreRexFramework;
using UnityEngine.Rendering;
using System;
using UnityEngine.UI;


public class AllItemController : BaseController
{
    /// <summary>
    /// Prefab cloned once per row by StartLayout. It must have children named RawImage, Text,
    /// TopToggle, OpenToggle, UpdateButton and ViewButton, because StartLayout looks each one up by
    /// that name.
    /// </summary>
    public GameObject item;

    public AllItemHub allItemHub;

    /// <summary>
    /// Rows on screen, where items[i] shows allItemJson.Data[i]. Its Length also tells NextPage
    /// whether the last fetch returned a full page.
    /// </summary>
    [HideInInspector]
    public GameObject[] items;
    /// <summary>
    /// Last reply whose Code was 0. It is replaced only on such a reply, so a failed fetch rebuilds
    /// the previous rows.
    /// </summary>
    public AllItemJson allItemJson;
    /// <summary>
    /// One label per record, in the same order as allItemJson.Data. Rebuilt by ResolvingJson.
    /// </summary>
    [HideInInspector]
    public string[] jsonArray;

    /// <summary>
    /// 1-based page sent as the page query parameter. PrePage keeps it at 1 or more.
    /// </summary>
    public int pageNumber = 1;
    /// <summary>
    /// Rows requested per page. NextPage compares the row count against it.
    /// </summary>
    public int pageAmount = 10;
    /// <summary>
    /// Sent unchanged as the admin query parameter of the list request.
    /// </summary>
    public int admin;
    /// <summary>
    /// Cover loads finished since the last fetch started. Compared with items.Length in LoadPicAll.
    /// </summary>
    public int loadNumber;


    [HideInInspector]
    public string pic;

    /// <summary>
    /// Dispatches on msgName. Any other message name is ignored.
    /// </summary>
    public override void ReceiveMessage(BaseEvent inMessage, BaseManager sender)
    {
        if (inMessage.msgName == "GET_ALL_ITEMS_BUTTON")
        {
            // StopAllCoroutines also stops unfinished cover loads and any pending update or view
            // request, so their counts never arrive. loadNumber restarts at zero for the new rows,
            // and hideImage covers the list until their covers finish.
            loadNumber = 0;
            StopAllCoroutines();
            allItemHub.hideImage.gameObject.SetActive(true);
            // Uses the current pageNumber, so this button reloads the page already shown.
            StartCoroutine(getAllList(pageNumber, pageAmount, admin));
        }
        else if (inMessage.msgName == "PRE_PAGE_BUTTON")
        {
            PrePage();
        }
        else if (inMessage.msgName == "NEXT_PAGE_BUTTON")
        {
            NextPage();
        }
        else if (inMessage.msgName == "GET_SEARCH_BUTTON")
        {
            loadNumber = 0;
            StopAllCoroutines();
            allItemHub.hideImage.gameObject.SetActive(true);
            // The raw input text is passed on; SearchItem escapes it for the URL.
            StartCoroutine(SearchItem(allItemHub.searchInputField.text));
        }
    }

    /// <summary>
    /// Waits 0.1 s, then requests one page. For example, Number 2, Amount 10 and Admin 0 give
    /// page=2&amp;limit=10&amp;admin=0. A Code of 0 replaces allItemJson and rebuilds jsonArray
    /// before the layout.
    /// </summary>
    IEnumerator getAllList(int Number, int Amount, int Admin)
    {
        yield return new WaitForSeconds(0.1f);

        using (UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequest.Get("http://203.0.113.10/last/list?page="+Number+"&limit="+Amount+"&admin="+Admin))
        {
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                print("最新的列表错误：" + www.error);
                allItemHub.pointTxt.text = "最新的列表错误：" + www.error;
            }
            else
            {
                try
                {
                    // JsonUtility.FromJson throws on malformed text, which lands in the catch
                    // below and leaves allItemJson unchanged.
                    var json = JsonUtility.FromJson<AllItemJson>(www.downloadHandler.text);

                    if (json.Code == 0)
                    {
                        allItemJson = json;
                        print("最新的列表成功:  " + www.downloadHandler.text);
                        allItemHub.pointTxt.text = "最新的列表成功 ";

                        ResolvingJson();
                    }
                    else
                    {
                        print("错误，Code不为0");
                    }
                }
                catch
                {
                    print("Json 解析错误");
                    allItemHub.pointTxt.text = "Json 解析错误";
                }


            }
            // StartLayout runs whether or not the request and parse succeeded, so it rebuilds rows
            // from allItemJson, the last answer whose Code was 0.
            www.Dispose();
            StartLayout();
        }
    }
    /// <summary>
    /// Builds one label per record. For example, id 7, xml_name a, open 2, top 1 and view_count 5
    /// give "id:7    xml_name:a    open:2    top:1    view_count: 5". It must run after allItemJson
    /// changes and before StartLayout, which reads jsonArray[i] for every Data index.
    /// </summary>
    public void ResolvingJson()
    {
        jsonArray = new string[allItemJson.Data.Length];

        for (int i = 0; i < jsonArray.Length; i++)
        {

            jsonArray[i] = "id:" + allItemJson.Data[i].id + "    xml_name:" + allItemJson.Data[i].xml_name + "    open:" + allItemJson.Data[i].open + "    top:" + allItemJson.Data[i].top + "    view_count: " + allItemJson.Data[i].view_count;

        }

    }
    public void StartLayout()
    {
        for (int i = 0; i < items.Length; i++)
        {

            Destroy(items[i].gameObject);
        }

        // Sized to the new record count. NextPage relies on this length.
        items= new GameObject[allItemJson.Data.Length];
        // With zero rows no cover load runs to hide hideImage, so it is hidden here.
        if (items.Length == 0)
        {
            allItemHub.hideImage.gameObject.SetActive(false);
        }

        for (int i = 0; i < items.Length; i++)
        {
            items[i] = Instantiate(item);
            // SetParent keeps the world scale by default, which can change the local scale under a
            // UI parent, so localScale is reset to 1 afterwards.
            items[i].transform.SetParent(allItemHub.parent);
            items[i].transform.localScale = new Vector3(1,1,1);
            // Row 0 is named "1", row 1 "2", and so on. UpdateButtonClick finds the row by this
            // name.
            items[i].name = (i + 1).ToString();

            var rawImage = items[i].transform.Find("RawImage").GetComponent<RawImage>();
            // Starts one cover load per row. Each load adds 1 to loadNumber when it ends.
            StartCoroutine(LoadPicAll(allItemJson.Data[i].xml_jpg, rawImage));

            items[i].transform.Find("Text").GetComponent<Text>().text = jsonArray[i];
            var topToggle = items[i].transform.Find("TopToggle").GetComponent<Toggle>();
            var openToggle = items[i].transform.Find("OpenToggle").GetComponent<Toggle>();

            // The for loop shares one variable i, so index is copied per iteration. Without the
            // copy, each listener would see i's final value.
            int index = i;
            var id = allItemJson.Data[index].id;
            var top = allItemJson.Data[index].top;
            var open = allItemJson.Data[index].open;

            items[i].transform.Find("UpdateButton").GetComponent<Button>().onClick.AddListener(delegate 
            {
                UpdateButtonClick(index);


            });
            // top 1 turns the toggle on and any other value turns it off. UpdateButtonClick maps
            // it back as on 1, off 2.
            if (top == 1)
            {
                topToggle.isOn = true;
            }
            else
            {
                topToggle.isOn = false;
            }

            // open 2 turns the toggle on and any other value turns it off. UpdateButtonClick maps
            // it back as on 2, off 1.
            if (open == 2)
            {
                openToggle.isOn = true;
            }
            else
            {
                openToggle.isOn = false;
            }

            // The record id is captured when the row is built.
            items[i].transform.Find("ViewButton").GetComponent<Button>().onClick.AddListener(delegate 
            {
                ViewButtonClick(id);

            });
        }
    }

    /// <summary>
    /// Every finished load counts toward loadNumber, success or not. With zero rows no load runs,
    /// and StartLayout hides hideImage itself.
    /// </summary>
    IEnumerator LoadPicAll(string picpath, RawImage rawImage)
    {
        // picpath is the record's xml_jpg. On error the RawImage keeps whatever texture it already
        // had.
        using (WWW www = new WWW(picpath))
        {
            yield return www;
            if (www.isDone && www.error == null)
            {
                rawImage.texture = www.texture;
            }
            else
            {
                Debug.Log(www.error);
            }
            www.Dispose();
            loadNumber++;
            print("Load pic over" + loadNumber);

            // Exact equality: with 10 rows, the tenth finished load hides hideImage.
            if(loadNumber== items.Length)
            {
                allItemHub.hideImage.gameObject.SetActive(false);
            }

        }


    }


   



    


   



    /// <summary>
    /// Reads the row's toggles as they are now and converts them to server values. For example,
    /// open on and top off send open=2 and top=2. The request is then left to UpdateItem.
    /// </summary>
    public void UpdateButtonClick(int index)
    {
        // Finds the row by the name StartLayout gave it, index + 1.
        var top = GameObject.Find((index + 1).ToString()).gameObject.transform.Find("TopToggle").gameObject.GetComponent<Toggle>();
        var open = GameObject.Find((index + 1).ToString()).gameObject.transform.Find("OpenToggle").gameObject.GetComponent<Toggle>();

        int isOpen = 0;
        int isTop = 0;

        // The id is read from allItemJson at click time, so the row index must still match the
        // current data.
        var id = allItemJson.Data[index].id;
        if (open.isOn)
        {
            isOpen = 2;
            print(id +  ":is open:" + isOpen);
        }
        else
        {
            isOpen = 1;
            print(id + ":is not open:" + isOpen);
        }

        if (top.isOn)
        {
            isTop = 1;
            print(id + ":is Top:" + isTop);
        }
        else
        {
            isTop = 2;
            print(id + ":is not Top:" + isTop);
        }

        print("id:" + id);
        print("open:" + isOpen);
        print("top:" + isTop);

        StartCoroutine(UpdateItem(id, isTop, isOpen));
    }
    /// <summary>
    /// Waits 0.1 s, then posts id, top, open, random and sign. The sign is the MD5 of a string
    /// built from today's date, the random number and a fixed key.
    /// </summary>
    IEnumerator UpdateItem(int id, int topWhether, int openWhether)
    {
        yield return new WaitForSeconds(0.1f);

        WWWForm upform = new WWWForm();

        System.DateTime dateTime = DateTime.Now;
        // Formatting as yyyy-MM-dd, splitting on '-' and rejoining gives eight digits in yyyyMMdd
        // order.
        string date = dateTime.ToString("yyyy-MM-dd");
        char[] delimiterChars = { '-' };
        
        string[] time = date.Split(delimiterChars);
        date = time[0] + time[1] + time[2];

        //随机get
        int random = UnityEngine.Random.Range(10000, 100000);
        //当日get
        string signId = "day=" + date + "&random=" + random.ToString() + "&secret=YOUR_SECRET";
        // random falls in 10000..99999, because the int Range upper bound is exclusive, so it
        // always has five digits. It is also sent as its own field.
        var md5Sign = FileHandle.GetMD5(signId);
        Debug.LogError("md5Sign " + md5Sign);

        upform.AddField("id", id);
        upform.AddField("top", topWhether);
        upform.AddField("open", openWhether);
        upform.AddField("sign", md5Sign);
        upform.AddField("random", random.ToString());

        using (UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequest.Post("http://203.0.113.10/do/update", upform))
        {
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                print("更新错误：" + www.error);
                allItemHub.pointTxt.text = "更新错误：" + www.error;
            }
            else
            {
                try
                {
                    var updateJson = JsonUtility.FromJson<UpdateJson>(www.downloadHandler.text);

                    if (updateJson.Code == 0)
                    {
                        print("更新成功:  " + www.downloadHandler.text);
                        // On Code 0, the raw reply text is shown in pointTxt.
                        allItemHub.pointTxt.text = "更新成功" + www.downloadHandler.text;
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
    public void ViewButtonClick(int id)
    {

        StartCoroutine(ViewItem(id));
    }
    /// <summary>
    /// Requests view/count for one id and only reports the outcome. The row's view_count label
    /// changes only on the next fetch.
    /// </summary>
    IEnumerator ViewItem(int id)
    {
        using (UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequest.Get("http://203.0.113.10/view/count?id=" + id))
        {
            yield return www.SendWebRequest();
            if (www.isHttpError || www.isNetworkError)
            {
                print("阅读失败：" + www.error);
                allItemHub.pointTxt.text = "阅读错误：" + www.error;
            }
            else
            {
                try
                {
                    print(www.downloadHandler.text);
                    var viewJson = JsonUtility.FromJson<ViewJson>(www.downloadHandler.text);
                    if (viewJson.Code == 0)
                    {
                        print("阅读成功：");
                        allItemHub.pointTxt.text = "阅读成功：";

                    }
                    else
                    {
                        print("错误，Code不为0");
                    }

                }
                catch
                {
                    print("Json 解析失败");
                }
                
            }

            www.Dispose();
        }
    }
    /// <summary>
    /// The page is decremented before the check. At page 1 the method returns without a request,
    /// and what is still loading goes on.
    /// </summary>
    public void PrePage()
    {
        pageNumber--;
        print("上一页,现在：" + pageNumber);
        if (pageNumber < 1)
        {
            pageNumber = 1;
            print("已经到达最前页");
            return;
        }
        loadNumber = 0;
        StopAllCoroutines();
        allItemHub.hideImage.gameObject.SetActive(true);
        // Reloads with pageAmount rows for the new, lower page.
        StartCoroutine(getAllList(pageNumber, pageAmount, admin));

    }
    /// <summary>
    /// A full page suggests more may follow. With pageAmount 10, a page of 10 rows advances and a
    /// page of 7 stops. A last page holding exactly pageAmount rows still allows one more step.
    /// </summary>
    public void NextPage()
    {
        if (items.Length == pageAmount)
        {
            loadNumber = 0;
            StopAllCoroutines();
            allItemHub.hideImage.gameObject.SetActive(true);
            pageNumber++;
            // items.Length equals pageAmount on this path.
            StartCoroutine(getAllList(pageNumber, items.Length, admin));
        }
        else
        {
            print("已经到达最后一页");
        }

    }
    /// <summary>
    /// Searches by escaped text, with null sent as an empty string. A Code of 0 replaces
    /// allItemJson as a page fetch would, but pageNumber is unchanged. PrePage and NextPage after a
    /// search therefore fetch list pages again.
    /// </summary>
    IEnumerator SearchItem(string str)
    {
        using (UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequest.Get("http://203.0.113.10/search?search=" + UnityEngine.Networking.UnityWebRequest.EscapeURL(str ?? "")))
        {
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                print("搜索错误：" + www.error);
                allItemHub.pointTxt.text = "搜索错误：" + www.error;
            }
            else
            {
                try
                {
                    var json = JsonUtility.FromJson<AllItemJson>(www.downloadHandler.text);
                    if (json.Code == 0)
                    {
                        allItemJson = json;
                        print("搜索成功：" + www.downloadHandler.text);
                        allItemHub.pointTxt.text = "搜索成功";
                        ResolvingJson();
                    }
                    else
                    {
                        print("错误，Code不为0");
                    }
                }
                catch
                {
                    print("Json 解析错误");
                    allItemHub.pointTxt.text = "Json 解析错误";
                }
               
            }

            www.Dispose();
            // As in getAllList, the layout is rebuilt even when the request or parse failed.
            StartLayout();
        }
    }
   
    /// <summary>
    /// Shape parsed by JsonUtility. Field names must match the JSON keys exactly.
    /// </summary>
    [Serializable]
    public class AllItemJson
    {
        public int Code;

        public string Message;
        
        public OneItemInnerJson[] Data;

    }
    /// <summary>
    /// One record. id goes back in update and view requests, xml_jpg is the cover URL LoadPicAll
    /// fetches, and open and top set the row toggles.
    /// </summary>
    [Serializable]
    public class OneItemInnerJson
    {
        public int id;

        public string xml_name;

        public string xml_url;

        public string xml_jpg;

        public string xml_cover;

        public int open;

        public int top;

        public int view_count;

    }

    [Serializable]
    public class UpdateJson
    {
        public int Code;

        public string Message;

        public string Data;
    }
    [Serializable]
    public class ViewJson
    {
        public int Code;

        public string Message;

        public string Data;
    }
}
