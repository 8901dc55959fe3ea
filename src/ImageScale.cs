/*
 * Resizes textures off the main thread and returns the result through a callback. Scale copies the
 * source pixels on the calling thread and queues a request. Update walks the queue each frame and
 * starts a background task for each new request. Once a task is done, Update builds the texture on
 * the main thread, optionally crops it to a square, calls back and drops the request. Each
 * ScaleData carries its own state, which is how the task and Update meet.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

public class ImageScale : MonoBehaviour
{
    List<ScaleData> scaleDataList = new List<ScaleData>();

    /// <summary>
    /// Looks up a GameObject named GameManager, creating it if absent, then reuses or adds this
    /// component there. VideoImageExtract.Get finds its host the same way.
    /// </summary>
    public static ImageScale Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject tempObj = GameObject.Find("GameManager");
                if (tempObj == null)
                {
                    tempObj = new GameObject("GameManager");
                }
                instance = tempObj.GetComponent<ImageScale>();
                if (instance == null)
                {
                    instance = tempObj.AddComponent<ImageScale>();
                }
            }
            return instance;
        }
    }
    private static ImageScale instance;

    void Update()
    {
        int scaleDataListCount = scaleDataList.Count;
        if (scaleDataListCount == 0)
        {
            return;
        }
        // Only the first maxThreadCount entries are looked at in a frame; later ones wait until
        // earlier ones are removed.
        for (int i = 0; i < scaleDataListCount; i++)
        {
            if (i >= maxThreadCount)
            {
                break;
            }
            ScaleData scaleData = scaleDataList[i];
            switch (scaleData.state)
            {
                case 0:
                    try
                    {
                        ImageHandle(scaleData);
                    }
                    catch (System.Exception e)
                    {
                        Debug.LogError(e.ToString ());
                    }
                    break;
                case 1:
                    break;
                case 2:
                    ImageScaleFinish(scaleData);
                    // Removing at i and stepping i back keeps the loop on the entry that slid into
                    // this slot; the count is lowered to match.
                    scaleDataList.RemoveAt(i);
                    scaleDataListCount--;
                    i--;
                    break;
                // A failed task is logged and dropped without calling the callback.
                case -1:
                    Debug.LogError("图片处理失败!");
                    scaleDataList.RemoveAt(i);
                    scaleDataListCount--;
                    i--;
                    break;
            }
        }
    }

    private int curThreadCount = 0;
    private const int maxThreadCount = 32;

    int gcCount = 0;

    /// <summary>
    /// 缩放图片异步方法
    /// </summary>
    /// <param name="scrTex"> 要缩放的纹理 </param>
    /// <param name="scale"> 缩放倍数 </param>
    /// <param name="isDestroyTex"> id缩放完成后是否销毁之前的纹理 </param>
    public void Scale(Texture2D scrTex, float scale, Action<Texture2D> callback, bool isDestroyTex = false, bool isSquare = false)
    {

        // Pixels and size are read here, on the calling thread, so the task works on its own
        // array. The source must allow pixel reads.
        Color32[] oldColors = scrTex.GetPixels32();
        int oldWidth = scrTex.width;
        int oldHeight = scrTex.height;

        ScaleData scaleData = new ScaleData();
        scaleData.scrTex = scrTex;
        scaleData.oldColors = oldColors;
        scaleData.oldWidth = oldWidth;
        scaleData.oldHeight = oldHeight;
        scaleData.scale = scale;
        scaleData.callback = callback;
        scaleData.isDestroyTex = isDestroyTex;
        scaleData.isSquare = isSquare;

        scaleDataList.Add(scaleData);
    }

    private void ImageHandle(ScaleData scaleData)
    {
        // Marking the request as in progress before the task starts keeps Update from starting it
        // again next frame.
        scaleData.state = 1;
        // A fault anywhere in the task is caught by the continuation, which sets state to -1 so
        // Update drops the request.
        Task.Run(() =>
        {
            // Sizes are truncated: scale 0.5 on a 101x60 image gives 50x30.
            scaleData.newWidth = (int)(scaleData.oldWidth * scaleData.scale);
            scaleData.newHeight = (int)(scaleData.oldHeight * scaleData.scale);
            
            int w1 = scaleData.newWidth;
            int h1 = scaleData.newHeight;

            // At scale 1 the copied pixels are passed through unchanged.
            if (scaleData.scale == 1)
            {
                scaleData.newColors = scaleData.oldColors;
                scaleData.state = 2;
                return;
            }

            // Nearest-neighbour sampling: each new pixel takes the old pixel at its coordinates
            // times 1/scale, truncated. With scale 0.5, intervalW is 2, so new x 10 reads old x
            // 20. With scale 2 it is 0.5, so new x 2 and 3 both read old x 1.
            float intervalW = 1f / scaleData.scale;

            Color32[] newColors = new Color32[w1 * h1];
            IntColor intColor = new IntColor();

            for (int y = 0; y < h1; y++)
            {
                int y0 = (int)(y * intervalW);
                for (int x = 0; x < w1; x++)
                {
                    int index1 = y * w1 + x;
                    int x0 = (int)(x * intervalW);
                    int index2 = y0 * scaleData.oldWidth + x0;

                    newColors[index1] = scaleData.oldColors[index2];

                }
            }

            scaleData.newColors = newColors;
            scaleData.state = 2;
        }).ContinueWith(task => { if (task.IsFaulted) scaleData.state = -1; });
    }

    private void ImageScaleFinish(ScaleData scaleData)
    {
        if (scaleData.callback == null)
        {
            Debug.LogError("图片处理完成了,但是没有回调!");
            return;
        }

        // Texture creation and upload happen here because Update runs on the main thread, which
        // Unity texture calls require.
        Texture2D tex = new Texture2D(scaleData.newWidth, scaleData.newHeight);
        tex.SetPixels32(scaleData.newColors);
        tex.Apply();
        if (scaleData.isSquare)
        {
            tex = CanvertImageToSquare(tex);
        }

        scaleData.callback(tex);

        // The source is destroyed only after the callback, so the callback can still read it.
        if (scaleData.isDestroyTex)
        {
            DestroyImmediate(scaleData.scrTex);
        }

        scaleData.newColors = null;
        scaleData.oldColors = null;

        gcCount += 1;
        if (gcCount > 10)
        {
            GC.Collect();
        }
    }

    /// <summary>
    /// Crops the middle square of the texture, its side the length of the shorter side, and
    /// destroys the input. A 300x200 texture yields a 200x200 one taken from columns 50 to 249; a
    /// square input is returned as is.
    /// </summary>
    private Texture2D CanvertImageToSquare(Texture2D tex)
    {
        if (tex.width == tex.height)
        {
            return tex;
        }
        int x =0;
        int y =0;
        int square =0;
        if (tex.width > tex.height)
        {
            x = (tex.width - tex.height) / 2;
            square = tex.height;
        }
        else
        {
            y = (tex.height - tex.width) / 2;
            square = tex.width;
        }

        Texture2D tempTex = new Texture2D(square,square);
        Color[]colorArr=   tex.GetPixels(x,y,square,square);
        tempTex.SetPixels(colorArr);
        tempTex.Apply();
        Destroy(tex);

        return tempTex;
    }

    /// <summary>
    /// One resize request. Its state moves from 0 to 1, then to 2 or -1.
    /// </summary>
    private class ScaleData
    {
        /// <summary>
        /// 0 未开始,1 进行中,2完成,-1失败
        /// </summary>
        public int state;
        /// <summary>
        /// 缩放倍率
        /// </summary>
        public float scale;
        /// <summary>
        /// 是否处理完成后销毁之前的纹理
        /// </summary>
        public bool isDestroyTex;
        /// <summary>
        /// 是否裁剪为正方形的图片
        /// </summary>
        public bool isSquare;
        public Texture2D scrTex;

        public Color32[] oldColors;
        public int oldWidth;
        public int oldHeight;

        public Color32[] newColors;
        public int newWidth;
        public int newHeight;

        public Action<Texture2D> callback;
    }

    private class IntColor
    {
        public int r;
        public int g;
        public int b;
        public int a;
        public void AddColor(Color32 color32)
        {
            this.r += color32.r;
            this.g += color32.g;
            this.b += color32.b;
            this.a += color32.a;
        }
        public void Division(int d)
        {
            this.r /= d;
            this.g /= d;
            this.b /= d;
            this.a /= d;
        }
        public Color32 ToColor32()
        {
            return new Color32((byte)r, (byte)g, (byte)b, (byte)a);
        }
        public Color32 ToColor32(Color32 color32)
        {
            color32.r = (byte)r;
            color32.g = (byte)g;
            color32.b = (byte)b;
            color32.a = (byte)a;
            return color32;
        }
        public void Clear()
        {
            this.r = 0;
            this.g = 0;
            this.b = 0;
            this.a = 0;
        }
    }
}
