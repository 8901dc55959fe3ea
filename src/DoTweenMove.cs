using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class DoTweenMove : MonoBehaviour
{
    public Vector3 point = new Vector3(0, 0, 0);
    public Button movebutton;
    public RectTransform Stacks;
    public float target_X;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void giftMove(RectTransform gift)
    {
        // Invoke finds delayStop by its name string, so renaming that method silently drops the
        // delayed call.
        Invoke("delayStop", 1);
    }
    void delayStop()
    {
    }

    public void BGMove(int count)
    {
    }
}
