using UnityEngine;

namespace VolumetricLines.Utils
{
    /// <summary>
    /// Extension methods for the Transfrom class
    /// </summary>
    public static class TransformExtensionMethods
    {
        /// <summary>
        /// The scale used as a multiplier for line width
        /// </summary>
        /// <returns>The scale used as a multiplier for line width</returns>
        public static float GetGlobalUniformScaleForLineWidth(this Transform trans)
        {
            //the line width must be determined by the average of the 3 axis scales
            return (trans.lossyScale.x + trans.lossyScale.y + trans.lossyScale.z) / 3f;
        }
    }
}
