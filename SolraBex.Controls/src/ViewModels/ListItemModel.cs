/*
 * Bindable list entries: a display text, plus, in the generic form, a typed value whose ToString
 * gives the default text.
 */
using System.Diagnostics;

namespace SolraBex.Controls.ViewModels
{
    using EVVEREL.Patterns;
    using SolraBex.Common.Mvvm;

    [DebuggerDisplay("{Text}")]
    public class ListItemModel : BindableBase
    {
        protected string m_strText = string.Empty;
        public string Text
        {
            get { return this.m_strText; }
            set { this.SetProperty(ref m_strText, value); }
        }

        /// <summary>
        /// Set by ListItemCollection when the item arrives in a multi-item add; it stays null
        /// otherwise.
        /// </summary>
        internal int? BatchID { get; set; }

        public ListItemModel(string strText)
        {
            m_strText = strText;
        }
    }

    [DebuggerDisplay("{Text} [{this.Value.ToString()}]")]
    public class ListItemModel<T> : ListItemModel
    {
        private T m_value = default(T);
        public T Value
        {
            get { return m_value;}
            set { SetProperty(ref m_value, value); }
        }

        /// <summary>
        /// Text comes from value.ToString(). A null value reaches the base as null text and is then
        /// rejected by the null check.
        /// </summary>
        public ListItemModel(T value) : base(value != null ? value.ToString() : null)
        {
            Ensure.ParamNotNull(value, "value");
            this.m_value = value;
        }

        public ListItemModel(string strDisplayText, T value) : base(strDisplayText)
        {
            Ensure.ParamNotNullOrEmpty(strDisplayText, "strDisplayText");
            Ensure.ParamNotNull(value, "value");
            this.m_value = value;
        }

        /// <summary>
        /// Returns Text, so controls that display the object show its label rather than the value.
        /// </summary>
        public override string ToString()
        {
            return this.Text;
        }
    }
}
