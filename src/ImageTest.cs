/*
 * Loads a local JPEG and requests two half-size copies from ImageScale, the first cropped to a
 * square and the second not. Each copy is shown in its own RawImage, and neither request destroys
 * the shared source.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImageTest : MonoBehaviour
{
    public RawImage rawImage1;
    public RawImage rawImage2;

    private IEnumerator Start()
    {
        WWW www = new WWW("file://G:/111.jpg");
        yield return www;
        Texture2D test = www.texture;

        ImageScale.Instance.Scale(test, 0.5f, (tex) => { 
            rawImage1.texture = tex;
            rawImage1.SetNativeSize();
        },false,true);

        ImageScale.Instance.Scale(test, 0.5f, (tex) => {
            rawImage2.texture = tex;
            rawImage2.SetNativeSize();
        }, false, false);
    }
}
