/*
 * Sets or clears the global FOV_SCALING_OFF shader keyword once on Awake, following the serialized
 * flag.
 */
using UnityEngine;

public class VolumetricLineSettings : MonoBehaviour
{
    [SerializeField]
    private bool m_disableFieldOfViewScaling = false;

    void Awake()
    {
        if (m_disableFieldOfViewScaling)
        {
            Shader.EnableKeyword("FOV_SCALING_OFF");
        }
        else
        {
            Shader.DisableKeyword("FOV_SCALING_OFF");
        }
    }
}
