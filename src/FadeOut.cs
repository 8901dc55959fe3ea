using DG.Tweening;
using UnityEngine;

public class FadeOut : MonoBehaviour
{
    /// <summary>
    /// A field named Time hides UnityEngine.Time inside this class.
    /// </summary>
    [Header("动画快慢")]public float Time;
    [Header("透明度transparency")] public float Transparency;
    public CanvasGroup canvasgroup;



    // Start is called before the first frame update
    void Start()
    {
            
    }

    public void DoorDOFade(CanvasGroup _target)
    {
        
    }
}
