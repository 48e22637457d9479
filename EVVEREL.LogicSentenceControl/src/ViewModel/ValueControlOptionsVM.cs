using System.Collections.ObjectModel;
using System.Linq;
using EVVEREL.LogicSentenceControl.ValueControls;
using EVVEREL.LogicSentenceControl.View;
using EVVEREL.Patterns;

namespace EVVEREL.LogicSentenceControl.ViewModel
{
    /// <summary>
    /// Value control offering a fixed list of choices, shown as their string forms.
    /// </summary>
    public class ValueControlOptionsVM : ValueControlTextVM
    {
        private IValueControlOptions m_valueControl;
        private ObservableCollection<string> m_items;

        /// <summary>
        /// Get or set the items to be shown on the options control.
        /// </summary>
        public ObservableCollection<string> Items
        {
            get { return m_items; }
            set { SetProperty(ref m_items, value, nameof(Items)); }
        }

        /// <summary>
        /// Gets a value indicting whether the control is editable.
        /// </summary>
        public bool IsEditable => m_valueControl.IsManualEditAllowed;


        /// <summary>
        /// Create a new instance of the ValueControlOptionsVM class.
        /// </summary>
        /// <param name="valueControl">A value control.</param>
        /// <param name="model">The model.</param>
        public ValueControlOptionsVM(IValueControlOptions valueControl,LogicSentenceItem model)
            :base(model)
        {
            Ensure.ParamNotNull(valueControl,"valueControl");
            m_valueControl = valueControl;
            // Options are read once here, so later changes in the source list are not reflected.
            Items = new ObservableCollection<string>(valueControl.GetOptions().Select(x=>x.ToString()));
        }
    }
}
