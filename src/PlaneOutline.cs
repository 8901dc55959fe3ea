using UnityEngine;

/// <summary>
/// Outlines one node frame at a time. Only which frame is outlined is kept here; drawing the
/// outline is the renderer's part.
/// </summary>
public class PlaneOutline
{
    /// <summary>
    /// The outlined frame, or null when none is.
    /// </summary>
    public static Transform outlineTarget;

    /// <summary>
    /// Outlines this frame instead of the one outlined before.
    /// </summary>
    public static void OutlineEnter(Transform inTransform)
    {
        outlineTarget = inTransform;
    }

    public static void OutlineExit()
    {
        outlineTarget = null;
    }
}
