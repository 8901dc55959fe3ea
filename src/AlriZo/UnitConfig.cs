/*
 * Minimum image height and width, both 200 by default, as fields editable in the inspector.
 */
using UnityEngine;

namespace AlriZo
{
    public class UnitConfig : MonoBehaviour
    {
        public float minImgH = 200f;
        public float minImgW = 200f;
    }
}
