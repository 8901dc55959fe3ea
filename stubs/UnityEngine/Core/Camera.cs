// Stand-in for Unity's engine (Camera): written from the project's callers, not Unity's code.
using System.Linq;

namespace UnityEngine
{
    /// <summary>A perspective camera that maps between the world and the screen; nothing is drawn.</summary>
    public partial class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;

        /// <summary>
        /// Read-only here, and always the screen's ratio; Unity's Camera.aspect can also be set,
        /// and a set value overrides the screen ratio until ResetAspect is called.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
            }
        }

        float HalfHeight(float depth) { return depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = HalfHeight(local.z);
            float halfWidth = halfHeight * aspect;
            float x = (local.x / halfWidth + 1f) * 0.5f * Screen.width;
            float y = (local.y / halfHeight + 1f) * 0.5f * Screen.height;
            return new Vector3(x, y, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = HalfHeight(position.z);
            float halfWidth = halfHeight * aspect;
            var local = new Vector3((position.x / Screen.width * 2f - 1f) * halfWidth, (position.y / Screen.height * 2f - 1f) * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(near, (near - transform.position).normalized);
        }
    }
}
