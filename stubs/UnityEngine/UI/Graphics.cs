// Stand-in for part of Unity's engine (UnityEngine.UI: Graphic, Text, Image, RawImage), written from
// the project's callers: not Unity's code. Nothing is drawn: each graphic keeps what it shows.
using UnityEngine;

namespace UnityEngine.UI
{
    /// <summary>The base of what the UI shows: a colour, on an object placed by a RectTransform.</summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] Color m_Color = Color.white;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    /// <summary>A UI label.</summary>
    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";

        /// <summary>Null is kept as an empty text.</summary>
        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }

    /// <summary>A UI picture from a sprite.</summary>
    public class Image : Graphic
    {
        [SerializeField] Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }
    }

    /// <summary>A UI picture from a texture.</summary>
    public class RawImage : Graphic
    {
        [SerializeField] Texture m_Texture;

        public Texture texture
        {
            get { return m_Texture; }
            set { m_Texture = value; }
        }

        /// <summary>
        /// Sizes the rectangle to the texture's pixels: the anchors close to one point and the size
        /// becomes the texture's width and height. Without a texture nothing changes.
        /// </summary>
        public void SetNativeSize()
        {
            var rect = transform as RectTransform;
            if (m_Texture == null || rect == null)
            {
                return;
            }
            rect.anchorMax = rect.anchorMin;
            rect.sizeDelta = new Vector2(m_Texture.width, m_Texture.height);
        }
    }
}
