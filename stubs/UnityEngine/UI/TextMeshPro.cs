// Stand-in for part of a Unity text package (TMPro: TMP_Text, TextMeshPro, TextMeshProUGUI,
// TMP_InputField), written from the project's callers: not the package's code.
// Text measure: the numbers are this stand-in's own, not the package's. A text is as many lines as
// it has line breaks plus one (none when empty); each line is 1 unit high, and each character is
// 0.5 units wide, so preferredWidth is the longest line's characters times 0.5 and preferredHeight
// is the number of lines. Nothing wraps and no font is read.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>The base of both text components: the text, its colour and its measure.</summary>
    public abstract class TMP_Text : Graphic
    {
        const float CharacterWidth = 0.5f;
        const float LineHeight = 1f;

        [SerializeField] string m_text = "";

        /// <summary>Null is kept as an empty text.</summary>
        public virtual string text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }

        public float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (string line in Lines())
                {
                    longest = Math.Max(longest, line.Length);
                }
                return longest * CharacterWidth;
            }
        }

        public float preferredHeight
        {
            get { return Lines().Length * LineHeight; }
        }

        string[] Lines()
        {
            if (m_text.Length == 0)
            {
                return new string[0];
            }
            return m_text.Replace("\r", string.Empty).Split('\n');
        }
    }

    /// <summary>Text placed in the 3D world.</summary>
    public class TextMeshPro : TMP_Text
    {
    }

    /// <summary>Text on a UI canvas.</summary>
    public class TextMeshProUGUI : TMP_Text
    {
    }

    /// <summary>
    /// A text box. Setting text (null counts as empty) cuts it to characterLimit (0: no limit) and
    /// raises onValueChanged when it changes. onEndEdit is raised with the text when an edit ends
    /// (the start invokes it after typing).
    /// </summary>
    public class TMP_InputField : MonoBehaviour
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [SerializeField] string m_Text = "";
        [SerializeField] int m_CharacterLimit;
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();

        public string text
        {
            get { return m_Text; }
            set
            {
                string next = value ?? "";
                if (m_CharacterLimit > 0 && next.Length > m_CharacterLimit)
                {
                    next = next.Substring(0, m_CharacterLimit);
                }
                if (m_Text == next)
                {
                    return;
                }
                m_Text = next;
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        /// <summary>The most characters text keeps; 0 for no limit. It applies to the next text set.</summary>
        public int characterLimit
        {
            get { return m_CharacterLimit; }
            set { m_CharacterLimit = Math.Max(0, value); }
        }

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit; }
            set { m_OnEndEdit = value; }
        }
    }
}
