/*
 * Exposes three inspector settings, an upward distance, a duration and a scale factor, and reads
 * the Image on its own object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Closer : MonoBehaviour
{
    [Header("向上的距离")]public float Upwarddistance;
    [Header("动画时间")]public float Time;
    [Header("放大的倍数")]public float Magnification;

    public void Start_Scale()
    {
        Image closer = transform.GetComponent<Image>();
    }
}
