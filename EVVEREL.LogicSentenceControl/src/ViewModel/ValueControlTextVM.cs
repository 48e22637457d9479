using System;
using EVVEREL.LogicSentenceControl.View;
using EVVEREL.Patterns;
using SolraBex.Common.Mvvm;

namespace EVVEREL.LogicSentenceControl.ViewModel
{
    /// <summary>
    /// Base value control holding free text; its Value is written straight into the model item.
    /// </summary>
    public class ValueControlTextVM : ViewModelBase
    {

        /// <summary>
        /// A string representing the value.
        /// </summary>
        private object m_strValue;
        /// <summary>
        /// The underlaying sentence.
        /// </summary>
        private LogicSentenceItem m_underlayingSentenceItem;

        /// <summary>
        /// Notify that Value has changed.
        /// </summary>
        public event EventHandler ValueChanged;


        /// <summary>
        /// Create a new instance of the ValueControlTextVM class.
        /// </summary>
        /// <param name="model">The model.</param>
        public ValueControlTextVM(LogicSentenceItem model)
        {
            Ensure.ParamNotNull(model,"model");
            m_underlayingSentenceItem = model;
        }
        /// <summary>
        /// Gets or sets the Value.
        /// </summary>
        public object Value
        {
            get { return m_strValue; }
            set
            {
                SetProperty(ref m_strValue, value, nameof(Value));
                // Every assignment, even an unchanged one, updates the model and raises
                // ValueChanged, which marks the owning row dirty.
                m_underlayingSentenceItem.Value = value;
                ValueChanged?.Invoke(this,EventArgs.Empty);
            }
        }
    }
}
