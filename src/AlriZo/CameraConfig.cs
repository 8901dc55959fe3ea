/*
 * Plain inspector fields for a camera distance, a vertical offset, their current values and two
 * angles, with no logic.
 */
using UnityEngine;

namespace AlriZo
{
    public class CameraConfig:MonoBehaviour
    {
        public float Distance;
        public float OffsetY;
        public float CurDistance;
        public float CurOffsetY;
        public float DegreeX;
        public float DegreeY;
    }
}
