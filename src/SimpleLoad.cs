/*
 * Puts an image on imgPlane: either a built-in icon chosen by a type string or a texture
 * downloaded from a URL. The plane is then resized so the picture keeps its aspect ratio inside
 * the plane's starting size. Awake records that starting scale, which every later resize uses as
 * the bounding box, and in demo mode starts a download from a random list entry. A download passes
 * the texture through ImageScale, sets the result on the plane, then calls any registered callback
 * with 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class SimpleLoad : MonoBehaviour
{
    private string[] titleArr = new string[]
    {
        "标题1",
        "香港1",
        "测试1",
        "Title1",
        "Who",
        "OK",
        "COOL",
        "JAPAN"
    };

    private string[] imgUrlArr = new string[]
    {
        "https://www.tripsavvy.com/thmb/ECtjdddU27xAEiV2ItqI7vYZ54w=/950x0/filters:no_upscale():max_bytes(150000):strip_icc()/panoramic-skyline-and-cityscape-of-city-hongkong-544144869-5a08d5d3494ec90037f7cfff.jpg",
        "https://pixel.nymag.com/imgs/daily/vulture/2018/05/02/02-a-better-tomorrow.w700.h467.jpg",
        "https://cdn.retrojunk.com/file/rj-media-image/749_3faebb2754.jpg",
        "https://images.adsttc.com/media/images/5cd9/77c9/284d/d14d/6200/0001/slideshow/497_CI_1904_001.jpg?1557755840",
        "http://image.wenweipo.com/2016/11/28/a27a.jpg",
        "https://miro.medium.com/max/3840/1*8LY_QaSzsYCveSTMl5D0-g.png",
        "http://tip.touch.com.lb/wp-content/uploads/2018/07/Design-Thinking-Edited.jpg",
        
        "https://www.pinclipart.com/picdir/big/114-1145236_a-crisp-design-black-frame-glasses-png-clipart.png",
        "https://lh3.googleusercontent.com/-JP-fP_U9VGk/WIqxag5TYTI/AAAAAAAAHLQ/9BcXvK7i7cc/Paint%252520Designs%252520on%252520Textured%252520Wall%25255B7%25255D.png?imgmax=800",
        
        "http://www.demo-images.example/imgs/1.jpg",
        "http://www.demo-images.example/imgs/2.jpg",
        "http://www.demo-images.example/imgs/3.jpg",
        "http://www.demo-images.example/imgs/4.jpg",
        "http://www.demo-images.example/imgs/5.jpg",
        "http://www.demo-images.example/imgs/6.jpg",
        "http://www.demo-images.example/imgs/7.jpg",
        "http://www.demo-images.example/imgs/8.jpg",
        "http://www.demo-images.example/imgs/9.jpg",
        "http://www.demo-images.example/imgs/10.jpg",
        "http://www.demo-images.example/imgs/11.jpg",
        "http://www.demo-images.example/imgs/12.jpg",
        "http://www.demo-images.example/imgs/13.jpg",
        "http://www.demo-images.example/imgs/14.jpg",
    };

    public bool isDemoTest = true;
    public Texture2D articleIcon;
    public Texture2D imageIcon;
    public Texture2D videoIcon;
    public Texture2D audioIcon;
    public Texture2D webPageIcon;
    public Texture2D webVideoIcon;
    public Texture2D pdfIcon;
    public Texture2D treeIcon;
    
    public GameObject imgPlane;
    /// <summary>
    /// Zero until Awake; every resize divides by its x and y, so sizing relies on Awake having run.
    /// </summary>
    private Vector3 origianlScale = Vector3.zero;
    /// <summary>
    /// Textures larger than these on either side are scaled down in the download path below.
    /// </summary>
    public float minWidth = 200;
    public float minHeight = 200;
    
    /// <summary>
    /// Single slot: AddLoadCallback replaces any earlier action.
    /// </summary>
    private Action<int> loadCallback;

    void Awake()
    {
        if (isDemoTest)
        {
            // Random.Range on ints leaves out its maximum, so the index stays inside the array.
            string inImgUrl = imgUrlArr[UnityEngine.Random.Range(0, imgUrlArr.Length)];
            Debug.Log("Start Fetch:" + inImgUrl);
            StartCoroutine(DownloadImage(inImgUrl));
        }
        // StartCoroutine above runs only up to its first yield, so this is set before the download
        // result reads it.
        origianlScale = imgPlane.transform.localScale;
    }

    /// <summary>
    /// Unknown types, null included, fall back to the article icon.
    /// </summary>
    public void LoadDefaultIcon(string type)
    {
        Texture tUse;
        if (type == "ARTICLE")
        {
            tUse = articleIcon;   
        } else if (type == "IMAGE")
        {
            tUse = imageIcon;
        } else if (type == "WEBPAGE")
        {
            tUse = webPageIcon;
        } else if (type == "VIDEO")
        {
            tUse = videoIcon;
        } else if (type == "WEBVIDEO")
        {
            tUse = webVideoIcon;
        } else if (type == "AUDIO")
        {
            tUse = audioIcon;
        } else if (type == "PDF")
        {
            tUse = pdfIcon;
        } else if (type == "TREE")
        {
            tUse = treeIcon;
        } else
        {
            tUse = articleIcon;
        }
        Resize(tUse);
        imgPlane.GetComponent<Renderer>().material.mainTexture = tUse;
    }

    /// <summary>
    /// Fits the texture's aspect into the original plane box by shrinking one axis. From a 2x1 box
    /// (ratio 2), a 100x100 texture gives x = 2 * 1 / 2 = 1. A 400x100 texture (ratio 4) keeps x at
    /// 2 and gets y = 1 * 2 / 4 = 0.5.
    /// </summary>
    void Resize(Texture inTexture)
    {
        float originRatio = origianlScale.x / origianlScale.y;
        float useRatio = (float)inTexture.width / (float)inTexture.height;
        if (useRatio < originRatio)
        {
            imgPlane.transform.localScale = new Vector3(origianlScale.x * useRatio / originRatio, origianlScale.y, origianlScale.z);
        }
        else
        {
            imgPlane.transform.localScale = new Vector3(origianlScale.x, origianlScale.y * originRatio / useRatio, origianlScale.z);
        }
    }

    public void TriggerLoad(string imageUrl)
    {
        string useImageUrl = imageUrl;
        // IndexOf > 0 needs the marker after the first character; otherwise the URL is used
        // unchanged.
        if (useImageUrl.IndexOf("media-bucket.example") > 0)
        {
            string targetString = useImageUrl;
            // Inserts "thumb" before the last dot, so "x/pic.png" becomes "x/picthumb.png".
            string pureFileName = targetString.Substring(0, targetString.LastIndexOf("."));
            string suffix = targetString.Substring(targetString.LastIndexOf("."), targetString.Length - targetString.LastIndexOf("."));
            print(pureFileName);
            print(suffix);
            useImageUrl = pureFileName + "thumb" + suffix;
        }
        Debug.Log("Start Fetch:" + useImageUrl);
        StartCoroutine(DownloadImage(useImageUrl));
    }

    IEnumerator DownloadImage(string MediaUrl)   
    {
        UnityWebRequest request1 = UnityWebRequestTexture.GetTexture(MediaUrl);   
        yield return request1.SendWebRequest();
        Debug.Log("Media Url:" + MediaUrl);
        // On error the plane is left as it was, but the request is still disposed and the callback
        // still runs.
        if (request1.isNetworkError || request1.isHttpError)
        { 
            Debug.Log(request1.error);
        }
        else if (request1.downloadHandler is DownloadHandlerTexture)
        {
            float originalRatio = origianlScale.x / origianlScale.y;
            float imgRatio = 0.4f;
            float widthRate = (request1.downloadHandler as DownloadHandlerTexture).texture.width / minWidth;
            float heightRate = (request1.downloadHandler as DownloadHandlerTexture).texture.height / minHeight;
            // imgRatio is the reciprocal of the smaller rate. With 200 minimums, an 800x400
            // texture gives rates 4 and 2, so imgRatio is 0.5. Textures within 200 on both sides
            // get 1.
            if (widthRate > 1.0f || heightRate > 1.0f)
            {
                if (widthRate > heightRate)
                {
                    imgRatio = 1.0f / heightRate;
                }
                else
                {
                    imgRatio = 1.0f / widthRate;
                }
            }
            else
            {
                imgRatio = 1.0f;
            }
            var textureX = (request1.downloadHandler as DownloadHandlerTexture).texture;
            // The lambda sets the texture returned by ImageScale and refits the plane, using the
            // ratio captured before the call.
            ImageScale.Instance.Scale(textureX, imgRatio, (t2d) =>
            {
                imgPlane.GetComponent<Renderer>().material.mainTexture = t2d;
                imgTextureResize(originalRatio);
            }, true, true);
        }
        // Runs after success and failure alike; UnloadUnusedAssets then frees assets no longer
        // referenced.
        request1.Dispose();
        Resources.UnloadUnusedAssets();
        if (loadCallback != null)
        {
            loadCallback(0);
        }
    }

    /// <summary>
    /// Same fit as Resize, but reads the texture currently on the material, so the fit follows
    /// whatever ImageScale produced.
    /// </summary>
    void imgTextureResize(float originalRatio)
    {
        Texture imgToTestRatio = imgPlane.GetComponent<Renderer>().material.mainTexture;
        float imgResizeRatio = (float)imgToTestRatio.width / (float)imgToTestRatio.height;
        if (imgResizeRatio < originalRatio)
        {
            imgPlane.transform.localScale = new Vector3(origianlScale.x * imgResizeRatio / originalRatio, origianlScale.y, origianlScale.z);
        }
        else
        {
            imgPlane.transform.localScale = new Vector3(origianlScale.x, origianlScale.y * originalRatio / imgResizeRatio, origianlScale.z);
        }
    }

    
    // Update is called once per frame
    void Update()
    {
        
    }

    public void AddLoadCallback(Action<int> action)
    {
        loadCallback = action;
    }

    public void RemoveLoadCallback()
    {
        loadCallback = null;
    }
}
