/*
 * Captures a rectangle of the rendered screen into a texture when TriggerPhotoTake is called.
 * rangeRatio gives the rectangle as fractions of the screen size, with x and y as its offset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
public class CamScreenShot : MonoBehaviour {

    public static bool isUploading;
	public static string webData;
    public Texture2D snapShot;
    WaitForEndOfFrame frameEnd = new WaitForEndOfFrame();

    public Rect rangeRatio;
    public void TriggerPhotoTake()
    {
        StartCoroutine(GetCampFrame());
    }

 
    public IEnumerator GetCampFrame()
    {
        // Waiting for the end of the frame lets ReadPixels copy the finished frame. With a
        // 1920x1080 screen and rangeRatio (0.25, 0, 0.5, 1), a 960x1080 area starting at x 480 is
        // read.
        yield return frameEnd;
        // The previous shot is destroyed, so repeated shots do not pile up textures.
        if (snapShot != null)
        {
            Destroy(snapShot);
        }
        snapShot = new Texture2D((int)(Screen.width* rangeRatio.width), (int)(Screen.height* rangeRatio.height), TextureFormat.ARGB32, false);
        Debug.Log(Screen.width.ToString()+","+ Screen.height.ToString());
        snapShot.ReadPixels(new Rect(Screen.width*rangeRatio.x,Screen.height* rangeRatio.y,Screen.width* rangeRatio.width, Screen.height* rangeRatio.height), 0, 0, false);
        snapShot.Apply(false,false);

    }


}
