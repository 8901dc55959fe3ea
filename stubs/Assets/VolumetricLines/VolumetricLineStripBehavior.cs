// Stand-in of the Volumetric Lines asset's line strip: a line through the given vertices, of a
// colour and a width. The line is not rendered; the component keeps what it would draw.
using UnityEngine;

namespace VolumetricLines
{
    public class VolumetricLineStripBehavior : MonoBehaviour
    {
        [SerializeField]
        private Color m_color;
        [SerializeField]
        private float m_lineWidth;
        [SerializeField]
        private Vector3[] m_lineVertices;

        /// <summary>
        /// Set by the callers once they have given the line its first vertices.
        /// </summary>
        public bool curveInited;

        public Color LineColor
        {
            get { return m_color; }
            set { m_color = value; }
        }

        public float LineWidth
        {
            get { return m_lineWidth; }
            set { m_lineWidth = value; }
        }

        /// <summary>
        /// The vertices the line runs through, as last given to UpdateLineVertices.
        /// </summary>
        public Vector3[] LineVertices
        {
            get { return m_lineVertices; }
        }

        /// <summary>
        /// Redraws the line through a copy of vertices (callers reuse their array).
        /// </summary>
        public void UpdateLineVertices(Vector3[] vertices)
        {
            m_lineVertices = (Vector3[])vertices.Clone();
        }
    }
}
