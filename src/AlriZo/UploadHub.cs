/*
 * Fetches local images through UnityWebRequest for two uses. OpenPicture shows an image scaled to
 * fit a given plane. UploadPicture checks the file size, re-encodes the image if needed and posts
 * it to serviceData.servicePath. The trigger methods store their arguments in public fields that
 * the coroutines then read, so both coroutines share that state. Results are reported as DataEvent
 * messages, and a successful upload places the returned URL in imagePath while the success event
 * is posted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using CalreRexFramework;


namespace AlriZo
{
	//==================================
	//
	//
	// 图片上传与获取
	//
	//
	//==================================
	public class UploadHub : BaseHub
	{
        public string imagePath = "";
        public ServiceData serviceData;
        public string localImagePath;
        public string openPath;
        public string nodeTypeDropDownText;
        public string nullValueTipText;
        public Vector3 originScale;
        public RawImage imgPlane;
        public RawImage uploadImage;
        MyJson myJson;

        public void UploadPictureTrigger(string imageOpenPath, RawImage imagePlane,RawImage uploadImg)
        {
            openPath = imageOpenPath;
            imgPlane = imagePlane;
            uploadImage = uploadImg;
            StartCoroutine(UploadPicture());
        }

        public void OpenPictureTrigger(string localPath, string imageOpenPath, string dropDownText, Vector3 originSca, RawImage imagePlane)
        {
            localImagePath = localPath;
            openPath = imageOpenPath;
            nodeTypeDropDownText = dropDownText;
            originScale = originSca;
            imgPlane = imagePlane;
            StartCoroutine(OpenPicture());
        }

        /// <summary>
        /// Stops every coroutine this hub runs, which cancels both an open and an upload in
        /// progress.
        /// </summary>
        public void StopAll()
        {
            StopAllCoroutines();
        }

        public IEnumerator OpenPicture()
        {
            yield return new WaitForSeconds(0.1f);
            UnityWebRequest request = UnityWebRequestTexture.GetTexture(openPath);
            yield return request.SendWebRequest();

            if (request.isNetworkError || request.isHttpError)
            {
                Debug.Log(request.error);
                PostMessage(new DataEvent("GET_IMAGE_FAILURE", this));
            }
            else
            {
                ZenDebug.Log("加载成功");

                // originRatio is the plane's width over height. The callback shrinks one axis so
                // the image keeps its own ratio inside that box. For example, originScale (4,3,1)
                // gives 1.333. A 600x900 texture has a ratio of 0.667, so x becomes 4*0.667/1.333
                // = 2 and y stays 3. A 1600x600 texture (2.667) keeps x at 4, and y becomes
                // 3*1.333/2.667 = 1.5.
                float originRatio = originScale.x / originScale.y;
                // Passed to ImageScale together with the downloaded texture. The scaled result
                // arrives in the callback as t2d.
                float compressRatio = 0.4f;
                ImageScale.Instance.Scale(((DownloadHandlerTexture)request.downloadHandler).texture, compressRatio,
                    (t2d) =>
                    {
                        imgPlane.texture = t2d;
                        var newRatio = (float)imgPlane.texture.width/imgPlane.texture.height;
                        if (newRatio < originRatio)
                        {
                            imgPlane.transform.localScale = new Vector3(originScale.x * newRatio / originRatio,
                                originScale.y, originScale.z);
                        }
                        else
                        {
                            imgPlane.transform.localScale = new Vector3(originScale.x,
                                originScale.y * originRatio / newRatio, originScale.z);
                        }
                        
                    },
                    true,false);
                PostMessage(new DataEvent("OPEN_PICTURE_SUCCESS", this));
            }
            imgPlane.texture = null;
            // The request is disposed on both paths once its result has been handed on.
            request.Dispose();
        }

        public IEnumerator UploadPicture()
        {
            // Stays false when the fetch fails or the file is too large, so the upload part below
            // is skipped.
            bool within1M = false;
            UnityWebRequest request = UnityWebRequestTexture.GetTexture(openPath);
            yield return request.SendWebRequest();

            if (request.isNetworkError || request.isHttpError)
            {
                Debug.Log(request.error);
                PostMessage(new DataEvent("GET_IMAGE_FAILURE", this));
            }
            else
            {
                imgPlane = uploadImage;
                ZenDebug.Log("加载成功");
                // The preview is shown before the size check, so an oversized image still appears
                // in the upload image.
                imgPlane.texture = ((DownloadHandlerTexture)request.downloadHandler).texture;

                // openPath is also read as a local file here, so it must work both as a request
                // URL and as a file path.
                byte[] imageBytes = File.ReadAllBytes(openPath);
                ZenDebug.Log("原图大小：" + imageBytes.Length);
                // 1048576 bytes is 1 MiB. Larger originals post UPLOAD_PICTURE_MORE_BTYE with a
                // tip text and are not uploaded.
                if (imageBytes.Length > 1048576)
                {
                    nullValueTipText = "Image file should not more than 1M";
                    PostMessage(new DataEvent("UPLOAD_PICTURE_MORE_BTYE", this));
                    within1M = false;
                }
                else
                {
                    nullValueTipText = "";
                    within1M = true;
                }
            }

            request.Dispose();

            if (within1M)
            {
                PostMessage(new DataEvent("UPLOADING_TRIGGER", this));
                yield return new WaitForSeconds(0.1f);

                Texture2D t2 = (Texture2D)imgPlane.texture;
                int textureWidth = t2.width;
                int textureHeight = t2.height;
                // Integer division makes this true exactly when width >= height. The longer side
                // becomes 300 and the shorter side is scaled to match: 1200x800 gives 300x200, and
                // 800x1200 gives 200x300.
                if (textureWidth / textureHeight >= 1)
                {
                    textureHeight = (int)(300f * textureHeight / textureWidth);
                    textureWidth = 300;
                }
                else
                {
                    textureWidth = (int)(300f * textureWidth / textureHeight);
                    textureHeight = 300;
                }

                string ext = Path.GetExtension(openPath).ToLower();
                WWWForm form = new WWWForm();
                byte[] imageBytes;
                // PNG files are sent as their original bytes, fetched again by request. Any other
                // extension is re-encoded from the texture as JPEG, so the uploaded bytes may
                // differ in size from the checked original.
                if (ext == ".png")
                {
                    UnityWebRequest setPng = UnityWebRequest.Get(openPath);
                    yield return setPng.SendWebRequest();
                    imageBytes = setPng.downloadHandler.data;
                    form.AddBinaryData("pic", imageBytes, ".png");
                    setPng.Dispose();
                    setPng = null;
                }
                else
                {
                    imageBytes = t2.EncodeToJPG();
                    form.AddBinaryData("pic", imageBytes, ".jpg");
                }
                // The sizes sent are the 300-bound values computed above, not the encoded image's
                // own dimensions.
                form.AddField("width", textureWidth.ToString());
                form.AddField("height", textureHeight.ToString());

                ZenDebug.Log("转码后大小" + imageBytes.Length);

                // 中文字符需要指定字段名称和cn值
                if (serviceData.serviceID == 1)
                {
                    form.AddField("cn", 1);
                }

                UnityWebRequest post = UnityWebRequest.Post(serviceData.servicePath, form);
                yield return post.SendWebRequest();

                if (post.isNetworkError || post.isHttpError)
                {
                    ZenDebug.Log("错误：" + post.error);
                    PostMessage(new DataEvent("UPLOAD_PICTURE_FAILURE", this));
                }
                else
                {
                    ZenDebug.Log("成功:  " + post.downloadHandler.text);

                    // 指令返回类型有两种，Json解析
                    // 有值code则是返回Json，否则为图片资源
                    try
                    {
                        // JsonUtility matches field names exactly, so the response must use Code,
                        // Message and Data, with url inside Data. A body that is not JSON throws
                        // here, and the catch below reports it as a failure.
                        myJson = JsonUtility.FromJson<MyJson>(post.downloadHandler.text);
                        if (myJson.Code == 0)
                        {
                            imagePath = myJson.Data.url;
                            ZenDebug.Log(imagePath);
                            post.Dispose();
                            PostMessage(new DataEvent("UPLOAD_PICTURE_SUCCESS", this));
                        }
                        else
                        {
                            PostMessage(new DataEvent("UPLOAD_PICTURE_FAILURE", this));
                        }
                    }
                    catch (Exception)
                    {
                        PostMessage(new DataEvent("UPLOAD_PICTURE_FAILURE", this));
                    }
                }

                // imagePath is cleared once the response has been handled, so the URL set on
                // success can only be read by code that runs before this line.
                imagePath = "";
                post.Dispose();
                post = null;
            }
        }

        // 临时Json类
        [Serializable]
        public class MyData
        {
            public string url;
        }

        [Serializable]
        public class MyJson
        {
            /// <summary>
            /// Field names must match the JSON keys exactly. A Code of 0 is the only value treated
            /// as success.
            /// </summary>
            public int Code;
            public string Message;
            public MyData Data;
        }
	}

}
