// Stand-in for TXTextControl.TextField and TextFieldCollection, from a commercial server text control
// library that no registry serves; only the members the code calls.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TXTextControl
{
    /// <summary>
    /// A named run of the control's text. Once added to a control, Text is that run of the
    /// control's text; Start counts from 1.
    /// </summary>
    public class TextField
    {
        private string m_strText = string.Empty;
        internal ServerTextControl m_control;
        internal int m_iStart;
        internal int m_iLength;

        public bool Editable { get; set; }

        public bool DoubledInputPosition { get; set; }

        public bool ShowActivated { get; set; }

        public int ID { get; set; }

        public string Name { get; set; }

        public string Text
        {
            get { return m_control == null ? m_strText : m_control.Text.Substring(m_iStart, m_iLength); }
            set
            {
                if (m_control == null)
                    m_strText = value ?? string.Empty;
                else
                    m_control.Replace(m_iStart, m_iLength, value ?? string.Empty);
            }
        }

        public int Start
        {
            get { return m_iStart + 1; }
        }

        public int Length
        {
            get { return m_control == null ? m_strText.Length : m_iLength; }
        }
    }

    /// <summary>
    /// The fields of a control, in text order. Enumerating works on a copy, so the text may be
    /// changed meanwhile.
    /// </summary>
    public class TextFieldCollection : IEnumerable
    {
        private ServerTextControl m_control;
        internal List<TextField> m_fields = new List<TextField>();

        internal TextFieldCollection(ServerTextControl control)
        {
            m_control = control;
        }

        /// <summary>
        /// Inserts the field with its text at the control's input position.
        /// </summary>
        public bool Add(TextField field)
        {
            int iPosition = m_control.InputPosition.TextPosition;
            string strText = field.Text;
            m_control.Replace(iPosition, 0, strText);
            field.m_control = m_control;
            field.m_iStart = iPosition;
            field.m_iLength = strText.Length;
            m_fields.Add(field);
            m_fields.Sort((a, b) => a.m_iStart.CompareTo(b.m_iStart));
            return true;
        }

        /// <summary>
        /// The field with the given ID, or null.
        /// </summary>
        public TextField GetItem(int id)
        {
            return m_fields.FirstOrDefault(f => f.ID == id);
        }

        public IEnumerator GetEnumerator()
        {
            return m_fields.ToArray().GetEnumerator();
        }
    }
}
