// Stand-in of UnityEngine.UI.Text: a label's string and size; preferred sizes are measured with a fixed-width font.
using System;
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        string m_Text = string.Empty;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public int fontSize { get; set; } = 14;

        // Half the font size for a Latin character, the full size for any wider one; rich-text tags take no room.
        float LineWidth(string line)
        {
            float width = 0f;
            foreach (char c in line)
            {
                width += c < 0x80 ? fontSize * 0.5f : fontSize;
            }
            return width;
        }

        string[] Lines()
        {
            return Regex.Replace(m_Text, "<[^>]*>", string.Empty).Split('\n');
        }

        public float preferredWidth
        {
            get
            {
                float widest = 0f;
                foreach (string line in Lines())
                {
                    widest = Math.Max(widest, LineWidth(line));
                }
                return widest;
            }
        }

        // The height of the lines once wrapped to the rect's width.
        public float preferredHeight
        {
            get
            {
                float wrap = ((RectTransform)transform).rect.width;
                int rows = 0;
                foreach (string line in Lines())
                {
                    rows += wrap > 0f ? Math.Max(1, Mathf.CeilToInt(LineWidth(line) / wrap)) : 1;
                }
                return rows * fontSize;
            }
        }
    }
}
