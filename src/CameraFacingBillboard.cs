/*
 * RotationAlign copies a target transform's rotation onto this object, but only while couldUpdate
 * is set and the node's frame renderer is visible. Start calls ConfigArgu, which finds that
 * renderer through the sibling MetaNode's frame and caches the main camera.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour
{
    public Camera m_Camera;
    public float tick;
    public float startTick;
    public bool couldUpdate = false;
    public float tween = 0.1f;
    public Renderer mRenderer;
    public Transform targetTransform;
    public float lerpSpeed;

    private void Awake()
    {
        startTick = Time.time;
    }

    void Start()
    {
        ConfigArgu();
    }

    /// <summary>
    /// Passing null keeps the current targetTransform, so Start's call leaves an already assigned
    /// target in place.
    /// </summary>
    public void ConfigArgu(Transform inTargetTransform = null)
    {
        mRenderer = gameObject.GetComponent<MetaNode>().frame.GetComponent<Renderer>();
        m_Camera = Camera.main;
        if (inTargetTransform != null)
        {
            targetTransform = inTargetTransform;
        }
    }

    public void RotationAlign()
    {
        if (couldUpdate && mRenderer.isVisible && targetTransform != null)
        {
            transform.rotation = targetTransform.rotation;
        }
    }

    public void BurstLookAt()
    {
    }
}
