/*
 * Holds a text string together with a System.Windows.Rect; both values are set only by the
 * constructor, because the property setters are private.
 */
using System.Windows;

namespace eBook.TextEngine
{
    public class TextPositionInfo
    {
        private string m_Text;
        private Rect m_Position;

        /// <summary>
        /// No null check is made, so the text may be null.
        /// </summary>
        public TextPositionInfo(string text, Rect position)
        {
            this.Text = text;
            this.Position = position;
        }

        public string Text { get { return m_Text; } private set { m_Text = value; } }
        public Rect Position { get { return m_Position; } private set { m_Position = value; } }
    }
}
