/*
 * Makes thumbnail textures from local video files, one video at a time. GetVideoScaleTexture
 * queues requests. Update takes the next one only when none is in progress and starts
 * GetScaleImage, which either loads a cached PNG or plays the video and seeks to the requested
 * frame. The player's frameReady handler renders that frame into a render texture, reads it back
 * and marks the request done. Update then calls back and, when caching is on, writes the result as
 * a PNG; curVideoData and the read flag carry the shared state between these steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Video;

public class VideoImageExtract : MonoBehaviour
{
    Queue<VideoData> queue_videoData = new Queue<VideoData>();
    private VideoPlayer videoPlayer;
    /// <summary>
    /// Default thumbnail size, replaced by Init.
    /// </summary>
    int texWidth=320;
    int texHeight=180;

    /// <summary>
    /// Turns the PNG cache under ImageDataPath on or off.
    /// </summary>
    bool isSaveLoacl=true;

    class VideoData
    {
        public string videoPath;
        /// <summary>
        /// Cache key: the file name followed by its last write time in ticks, so an edited file
        /// gets a new key; empty when caching is off.
        /// </summary>
        public string videoMD5;
        public Action<Texture2D> callback;
        public int frames;

        public Texture2D videoScaleImage;
        public VideoReadState readState;
        public bool isHaveLoaclImage;
    }

    enum VideoReadState
    {
        /// <summary>
        /// 未开始
        /// </summary>
        NotStarted,
        /// <summary>
        /// 渲染中
        /// </summary>
        Rending,
        /// <summary>
        /// 完成
        /// </summary>
        EndRead
    }

    private VideoData curVideoData;

    #region SingleInstance
    private static VideoImageExtract instance;
    public static VideoImageExtract Get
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
                instance = tempObj.GetComponent<VideoImageExtract>();
                if (instance == null)
                {
                    instance = tempObj.AddComponent<VideoImageExtract>();
                }
                // Start uses this field to wire the player's events, so the component is expected
                // to be reached through Get.
                instance.videoPlayer = instance.GetComponent<VideoPlayer>();
                if (instance.videoPlayer == null)
                {
                    instance.videoPlayer = instance.gameObject.AddComponent<VideoPlayer>();
                }
            }
            return instance;
        }
    }
    #endregion


    /// <summary>
    /// 初始化设置
    /// </summary>
    public void Init(int texWidth,int texHeight,bool isSaveLoacl=true)
    {
        this.isSaveLoacl = isSaveLoacl;
        this.texWidth = texWidth;
        this.texHeight = texHeight;
        // FrameReady replaces this render texture once a frame arrives.
        videoImageTexture = RenderTexture.GetTemporary(texWidth, texHeight);
    }


    /// <summary>
    /// 获取视频缩略图（可指定帧数）
    /// </summary>
    public void GetVideoScaleTexture(string videoPath, Action<Texture2D> callback, int frames = 1)
    {
        // A missing file is logged and dropped; its callback is never called.
        if (!File.Exists(videoPath))
        {
            Debug.LogError("本地不存在这个视频文件:" + videoPath);
            return;
        }
        string md5=string.Empty;
        if (isSaveLoacl)
        {
            // Only the name and the timestamp go into the key, so files with the same name and
            // write time in different folders share one cache entry.
            FileInfo fileInfo = new FileInfo(videoPath);
            md5 = fileInfo.Name+fileInfo.LastWriteTime.Ticks;
        }

        VideoData videoData = new VideoData()
        {
            videoPath = videoPath,
            callback = callback,
            frames = frames,
            videoMD5 = md5
        };
        queue_videoData.Enqueue(videoData);
    }

    void Start()
    {
        videoPlayer.playOnAwake = false;
        videoPlayer.waitForFirstFrame = true;
        videoPlayer.audioOutputMode = VideoAudioOutputMode.None;
        videoPlayer.sendFrameReadyEvents = true;
        videoPlayer.frameReady += FrameReady;
        videoPlayer.errorReceived += VideoError;

    }

    void Update()
    {
        // Only one request is active at a time. The frame that dequeues returns early, so
        // completion is checked from the next frame on.
        if (queue_videoData.Count != 0 && curVideoData == null)
        {
            curVideoData = queue_videoData.Dequeue();
            curVideoData.readState = VideoReadState.Rending;
            StartCoroutine(GetScaleImage());
            return;
        }

        if (curVideoData != null)
        {
            if (curVideoData.readState == VideoReadState.EndRead)
            {
                // After a failed cache read the callback receives null. No PNG is written then,
                // because the request is marked as already cached.
                curVideoData.callback(curVideoData.videoScaleImage);

                if (isSaveLoacl && !curVideoData.isHaveLoaclImage)
                {
                    SaveScaleImage(curVideoData.videoScaleImage, curVideoData.videoMD5);
                }

                // Clearing the current request lets the next Update dequeue the following one.
                curVideoData = null;
            }
        }


    }

    IEnumerator GetScaleImage()
    {
        if (isSaveLoacl)
        {
            //查看是否有本地缓存
            string path = ImageDataPath + curVideoData.videoMD5 + ".png";
            if (File.Exists(path))
            {
                curVideoData.isHaveLoaclImage = true;

                // On a cache hit the PNG is read through a file URL and no video is played. A file
                // URL names an absolute path, so the relative editor path is made full first.
                UnityWebRequest request = UnityWebRequest.Get(new Uri(Path.GetFullPath(path)).AbsoluteUri);
                DownloadHandlerTexture loadTexHandle = new DownloadHandlerTexture();
                request.downloadHandler = loadTexHandle;
                yield return request.SendWebRequest();
                if (request.isHttpError || request.isNetworkError)
                {
                    Debug.LogError(request.error);
                    curVideoData.readState = VideoReadState.EndRead;
                }
                else
                {
                    Texture2D t = loadTexHandle.texture;
                    curVideoData.videoScaleImage = t;
                    curVideoData.readState = VideoReadState.EndRead;
                }
                request.Dispose();
                yield break;
            }
        }
        // The frame index is set right after Play; the rest of the work happens in FrameReady as
        // the player sends frames.
        videoPlayer.url = curVideoData.videoPath;
        videoPlayer.Play();
        videoPlayer.frame = curVideoData.frames;
    }

    /// <summary>
    /// Encodes the thumbnail as PNG under ImageDataPath, named by the cache key, and creates the
    /// folder on first use.
    /// </summary>
    private void SaveScaleImage(Texture2D t2d, string name)
    {
        if (!Directory.Exists(ImageDataPath))
        {
            Directory.CreateDirectory(ImageDataPath);
        }
        File.WriteAllBytes(ImageDataPath + name + ".png", t2d.EncodeToPNG());
    }

    private RenderTexture videoImageTexture;
    bool read = false;
    private int tempW;
    private int tempH;
    /// <summary>
    /// Works in two calls toggled by read. The first call hands back the previous render target,
    /// sizes a new one and sends the video into it; the second reads it back and resets read for
    /// the next video.
    /// </summary>
    private void FrameReady(VideoPlayer m_videoPlayer, long index)
    {
        if (!read)
        {
            read = true;
            int w = videoPlayer.texture.width;
            int h = videoPlayer.texture.height;
            // A zero size from the player falls back to the configured thumbnail size.
            if (h == 0)
            {
                h = texHeight;
            }
            if (w == 0)
            {
                w = texWidth;
            }

            //先把大小设置为原大小
            SizeConvert(ref w, ref h);
            if (videoImageTexture != null)
            {
                RenderTexture.ReleaseTemporary(videoImageTexture);
            }
            videoImageTexture = RenderTexture.GetTemporary(w, h);
            videoPlayer.targetTexture = videoImageTexture;
            //下面再设置缩略图大小
            tempW = texWidth;
            tempH = texHeight;
            //高度不够
            if (h < tempH)
            {
                // When the scaled video is shorter than the thumbnail, the read area keeps the
                // thumbnail's aspect but fits the video's height. A 1920x800 video scales to
                // 320x133, so a 236x133 area is read.
                tempW = (int)((float)h / (float)tempH * tempW);
                tempH = h;
            }
        }
        else
        {
            read = false;
            RenderTexture.active = videoImageTexture;
            // ReadPixels copies from the bottom-left corner of the active render texture, so only
            // the tempW by tempH part is taken.
            Texture2D m_DestTexture = new Texture2D(tempW, tempH);
            //读取屏扑数据,就是画出来的像素
            m_DestTexture.ReadPixels(new Rect(0, 0, tempW, tempH), 0, 0);
            m_DestTexture.Apply();

            //清空当前渲染为null;
            RenderTexture.active = null;
            m_videoPlayer.Stop();
            //返回结果
            curVideoData.videoScaleImage = m_DestTexture;
            curVideoData.readState = VideoReadState.EndRead;
        }
    }

    /// <summary>
    /// Scales both sides by the same factor so the width becomes texWidth and the aspect ratio is
    /// kept. For example, 1920x1080 with texWidth 320 divides by 6 and gives 320x180.
    /// </summary>
    public void SizeConvert(ref int w, ref int h)
    {
        float scale = w / (float)texWidth;
        w = (int)(w / scale);
        h = (int)(h / scale);
    }

    /// <summary>
    /// A video the player cannot open or decode raises no frame: it is dropped with a log, as a
    /// missing file is, so the queue goes on to the next one.
    /// </summary>
    private void VideoError(VideoPlayer m_videoPlayer, string message)
    {
        Debug.LogError(message);
        m_videoPlayer.Stop();
        read = false;
        curVideoData = null;
    }

    private void OnDestroy()
    {
        // Unhooking the handlers leaves the player with no callbacks into a destroyed component.
        videoPlayer.frameReady -= FrameReady;
        videoPlayer.errorReceived -= VideoError;
    }

    /// <summary>
    /// 本地存储路径
    /// </summary>
    public string ImageDataPath
    {
        get
        {
            // Mobile builds use the persistent data folder, the editor uses a folder relative to
            // the working directory, and other builds use the data folder.
            if (Application.isMobilePlatform)
            {
                return Application.persistentDataPath + "/VideoScaleImage/";
            }
            else if (Application.isEditor)
            {
                return "./VideoScaleImage/";
            }
            else
            {
                return Application.dataPath + "/VideoScaleImage/";
            }
        }
    }
    /// <summary>
    /// Returns the MD5 of the file's bytes as lowercase hex, two digits per byte. Any failure is
    /// rethrown as an Exception carrying the original message.
    /// </summary>
    public string md5file(string file)
    {
        try
        {
            
            FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read);
            HashAlgorithm algorithm = new MD5CryptoServiceProvider();
            byte[] retVal = algorithm.ComputeHash(fs);
            fs.Close();

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < retVal.Length; i++)
            {
                sb.Append(retVal[i].ToString("x2"));
            }
            return sb.ToString();
        }
        catch (Exception ex)
        {
            throw new Exception("md5file() fail, error:" + ex.Message);
        }
    }
}
