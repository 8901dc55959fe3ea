// Stand-in for part of Unity's engine: the Ray type (origin and unit direction) that the camera
// makes from screen points and physics casts, written from the project's callers.

namespace UnityEngine
{
    public struct Ray
    {
        private Vector3 m_origin;
        private Vector3 m_direction;

        // The direction is kept normalized.
        public Ray(Vector3 origin, Vector3 direction)
        {
            m_origin = origin;
            m_direction = direction.normalized;
        }

        public Vector3 origin
        {
            get { return m_origin; }
            set { m_origin = value; }
        }

        public Vector3 direction
        {
            get { return m_direction; }
            set { m_direction = value.normalized; }
        }

        public Vector3 GetPoint(float distance)
        {
            return m_origin + m_direction * distance;
        }

        public override string ToString()
        {
            return "Origin: " + m_origin.ToString() + ", Dir: " + m_direction.ToString();
        }
    }
}
