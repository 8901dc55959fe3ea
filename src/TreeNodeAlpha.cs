/*
 * Fades a node's frame, image and text. ChgUnitAlpha sets each part's alpha to a factor times that
 * part's maximum, keeping its RGB. ChangeUnitStyle replaces the frame and text colours from HTML
 * colour strings.
 */
using UnityEngine;
using TMPro;

public class TreeNodeAlpha : MonoBehaviour
{
    public GameObject frame;
    public TextMeshPro tm;
    public GameObject frontImg;
    
    public float maxFrameAlpha = 1.0f;
    public float maxImageAlpha = 1.0f;
    public float maxTextAlpha = 1.0f;
    public float curAlphaValue = 1.0f;
    public float inFrameAlpha = 0.5f;
    public float frameAlpha = 0.5f;

    public void ChgUnitAlpha(float frameAlpha, float imgAlpha, float textAlpha)
    {
        Color curFrameColor = frame.GetComponent<Renderer>().material.color;
        // frameAlpha 0.5 with maxFrameAlpha 0.8 gives an alpha of 0.4.
        curFrameColor.a = frameAlpha * maxFrameAlpha;
        frame.GetComponent<Renderer>().material.color = curFrameColor;

        Color curImageColor = frontImg.GetComponent<Renderer>().material.color;
        curImageColor.a = imgAlpha * maxImageAlpha;
        frontImg.GetComponent<Renderer>().material.color = curImageColor;

        Color curTextColor = tm.color;
        curTextColor.a = textAlpha * maxTextAlpha;
        tm.color = curTextColor;

        // The parameter hides the field of the same name, so the frameAlpha field is unchanged;
        // this records the factor before the maximum is applied.
        curAlphaValue = frameAlpha;
    }

    public void ChangeUnitStyle(string inFrameColor, string inTextColor)
    {
        Color frameColor;
        Color textColor;
        // The parsed colours replace the old ones outright, alpha included, so any fade set by
        // ChgUnitAlpha is overwritten.
        ColorUtility.TryParseHtmlString(inFrameColor, out frameColor);
        ColorUtility.TryParseHtmlString(inTextColor, out textColor);
        frame.GetComponent<Renderer>().material.color = frameColor;
        tm.color = textColor;
    }
}
