using UnityEngine;

namespace AlriZo
{
    /// <summary>
    /// Slider limits of the style panel, x the minimum and y the maximum.
    /// </summary>
    public class StylePanelData : MonoBehaviour
    {
        public Vector2 defaultLineRadiusRange;
        public Vector2 defaultLayerRangeRange;
        public Vector2 defaultLayerHeightRange;
    }
}
