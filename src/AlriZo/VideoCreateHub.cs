/*
 * Builds a video entry's panel. EditVideoTrigger gets a frame texture for a video path and shows a
 * scaled copy in videoImage. The SaveVideoPic coroutine writes the unscaled frame as a PNG and
 * keeps its path in videoImgSavePath. The panel's direct children tagged Title and URL hold the
 * title (TMP_InputField) and page link (InputField): SetVideoPanel fills them, CleanVideoPanel
 * clears them, and GetVideoPanelInfo copies them plus the image path into a NodeEditCreateHub.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using FrostweepGames.Plugins.Native;



namespace AlriZo
{
    public class VideoCreateHub : MonoBehaviour
    {
        /// <summary>
        /// 加载视频预览图
        /// </summary>
        public Button loadVideoButton;
        public InputField videoPathText;
        public RawImage videoImage;
        public GameObject videoPanel;

        /// <summary>
        /// Set only once the PNG is written and cleared by CleanVideoPanel; until a pending save
        /// finishes it holds its previous value.
        /// </summary>
        public string videoImgSavePath;
        public Vector2 createButtonPos;
        public Vector2 tipTextPos;
        /// <summary>
        /// 用于保存直接存储视频截图到本地指定目录的函数
        /// </summary>
        /// <param name="t2d">视频截图</param>
        public IEnumerator SaveVideoPic(Texture2D t2d)
        {
            // Delays the PNG encode and file write until the end of the frame in which the
            // coroutine started.
            yield return new WaitForEndOfFrame();
    
            byte[] texBytes = t2d.EncodeToPNG();
            string newPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + "/3ZenTree/img";
            
            if (!System.IO.File.Exists(newPath))
            {
                System.IO.Directory.CreateDirectory(newPath);
            }
            // The name is a random number from 0 to 99998; a number already taken is drawn again,
            // so an earlier thumbnail is never overwritten.
            string savePath = newPath + "/" + Random.Range(0,99999) + ".png";
            while (System.IO.File.Exists(savePath))
            {
                savePath = newPath + "/" + Random.Range(0,99999) + ".png";
            }
            print(savePath);
            System.IO.File.WriteAllBytes(savePath, texBytes);
            videoImgSavePath = savePath;

            // The preview is revealed only after the file is written, not when the scaled texture
            // arrives.
            videoImage.gameObject.SetActive(true);
        }



        /// <summary>
        /// 编辑视频触发器
        /// </summary>
        /// <param name="OpenPath"></param>
        public void EditVideoTrigger(string OpenPath)
        {
            VideoImageExtract.Get.GetVideoScaleTexture(OpenPath,t2d =>
            {

                // Unity's == null check also catches an image destroyed before this callback ran.
                if (videoImage == null) return;

                //设定初始面片系数，纵横比系数
                float originRatio = 16.0f / 9.0f;

                //缩放
                float scale = 0.4f;
                ImageScale.Instance.Scale(t2d, scale, t2dd =>
                {
                    videoImage.texture = t2dd;

                    //处理显示缩略图面片大小
                    Texture _img = videoImage.texture;

                    //纵横比系数
                    float newRatio = (float)_img.width / _img.height;

                    // The 1.6 x 0.9 default is a 16:9 quad; the side the image is too short for is
                    // shrunk. A 4:3 frame (ratio 1.333) gives x = 1.6*1.333/1.778 = 1.2, so 1.2 x
                    // 0.9. A 2.333 frame keeps x at 1.6 and gives y = 0.9*1.778/2.333 ≈ 0.686.
                    if (newRatio < originRatio)
                    {
                        //改变面片，使图片铺满面片
                        videoImage.transform.localScale = new Vector3(1.6f * newRatio / originRatio, 0.9f, 1);
                    }
                    else
                    {
                        //改变面片，使图片铺满面片
                        videoImage.transform.localScale = new Vector3(1.6f, 0.9f * originRatio / newRatio, 1);
                    }

                }, true, false);
                // Saves the frame as received, not the 0.4-scaled copy; the coroutine starts here
                // without waiting for the scale callback.
                StartCoroutine(SaveVideoPic(t2d));
            },10);


        }

        public void CleanVideoPanel()
        {
            videoImage.texture = null;
            videoImgSavePath = null;
            // Restores the default 16:9 quad size that EditVideoTrigger resizes.
            videoImage.transform.localScale = new Vector3(1.6f, 0.9f, 1);
            videoImage.gameObject.SetActive(false);
            // Only direct children are examined; a Title child must have a TMP_InputField and a
            // URL child an InputField.
            foreach (Transform child in videoPanel.transform)
            {
                if (child.tag == "Title")
                {
                    child.GetComponent<TMP_InputField>().text = null;
                }
                else if (child.tag == "URL")
                {
                    child.GetComponent<InputField>().text = null;
                }
            }
        }

        public void CloseVideoPanel()
        {
            videoPanel.SetActive(false);
        }

        public void OpenVideoPanel()
        {
            videoPanel.SetActive(true);
            // The preview stays hidden until SaveVideoPic finishes a new thumbnail.
            videoImage.gameObject.SetActive(false);
        }
        public void InitVideoPanel()
        {
            foreach (Transform child in videoPanel.transform)
            {
                if (child.tag == "Title")
                {
                    // Caps the title at 100 characters.
                    child.GetComponent<TMP_InputField>().characterLimit = 100;
                }
            }
        }

        /// <summary>
        /// 设置视频面板为存储的文件参数
        /// </summary>
        /// <param name="title"></param>
        /// <param name="pageLink"></param>
        public void SetVideoPanel(string title,string pageLink)
        {
            foreach (Transform child in videoPanel.transform)
            {
                if (child.tag == "Title")
                {
                    child.GetComponent<TMP_InputField>().text = title;
                }
                else if (child.tag == "URL")
                {
                    child.GetComponent<InputField>().text = pageLink;
                }
            }
        }


        /// <summary>
        /// 获取当前编辑面板数据保存到文件
        /// </summary>
        public void GetVideoPanelInfo(NodeEditCreateHub nech)
        {
            foreach (Transform child in videoPanel.transform)
            {
                if (child.tag == "Title")
                {
                    // Carriage returns are stripped and written back to the field, so the field
                    // and nech.title hold the same text; "A\r\nB" becomes "A\nB".
                    child.GetComponent<TMP_InputField>().text= child.GetComponent<TMP_InputField>().text.Replace("\r", string.Empty);
                    nech.title = child.GetComponent<TMP_InputField>().text;
                }
                else if (child.tag == "URL")
                {
                    nech.pageLink = child.GetComponent<InputField>().text;
                }
            }
            // Null after CleanVideoPanel until a new thumbnail is saved.
            nech.imageLink = videoImgSavePath;
        }

    }
}
