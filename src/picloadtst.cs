/*
 * Builds a column of 20 copies of the itm prefab under parent and downloads one picture into the
 * RawImage child of each copy. Once the downloads finish, image is shrunk to zero scale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//图片下载加载
public class picloadtst : MonoBehaviour
{
    public GameObject[] itms;
    public GameObject itm;
    public Transform parent;
    public Image image;
    void Start()
    {
        itms = new GameObject[20];
        // y drops by 100 before each placement, so the copies sit at x 1000 with y running 1000,
        // 900 and on down to -900.
        float x = 1000;
        float y = 1100;
        float z = 0;
        for (int i=0;i< itms.Length;i++)
        {
            y -= 100;
            itms[i] = Instantiate(itm);
            itms[i].transform.SetParent(parent);
            itms[i].transform.localScale = new Vector3(1f, 1f, 1f);
            itms[i].transform.position = new Vector3(x, y, z);
            // The names 1 to 20 are what LoadPic uses to find each copy with GameObject.Find.
            itms[i].name = (i + 1).ToString();
            StartCoroutine("LoadPic");//加载图片
        }
    }

    IEnumerator LoadPic()
    {
        int i = 0;
        while (i< itms.Length)
        {
            string path = "http://dmimg.5054399.com/allimg/pkm/pk/22.jpg";
            WWW www = new WWW(path);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                print("Succss");
                {
                    // Each copy is found by its name and a child called RawImage, and both must
                    // exist in the scene for the texture to be assigned.
                    GameObject.Find((i+1).ToString()).transform.Find("RawImage").GetComponent<RawImage>()
                        .texture = www.texture;
                }

            }
            else
            {
                print("wrroy");
            }
            www.Dispose();
            i++;
        }
        // Zero scale hides image once the loop has tried every copy, whether each download
        // succeeded or failed.
        image.transform.localScale = new Vector3(0f, 0f, 0f);
    }
}
