/*
 * After a one-second wait, queues thumbnails at frame 10 for videos 1 to 13 under ./Video. Each
 * result is logged by instance ID and shown in the same RawImage, so the last one to finish stays
 * visible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VideoImageExtractTest : MonoBehaviour
{
    public RawImage rawImage;
    // Start is called before the first frame update
    private IEnumerator Start()
    {
        yield return new WaitForSeconds(1f);
        for (int i = 1; i < 14; i++)
        {
            VideoImageExtract.Get.GetVideoScaleTexture("./Video/" + i + ".mp4", (tex) => {
                Debug.LogError("Image:" + tex.GetInstanceID());
                if (rawImage == null)
                {
                    return;
                }
                rawImage.texture = tex;
                rawImage.SetNativeSize();
            },10);
        }
    }
}
