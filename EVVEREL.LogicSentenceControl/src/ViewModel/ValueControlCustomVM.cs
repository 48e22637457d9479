using System;
using System.Windows.Input;
using EVVEREL.LogicSentenceControl.ValueControls;
using EVVEREL.LogicSentenceControl.View;
using EVVEREL.Patterns;
using SolraBex.Common.Mvvm;

namespace EVVEREL.LogicSentenceControl.ViewModel
{
    /// <summary>
    /// Value control with a button that opens an external editor supplied by IValueControlCustom.
    /// </summary>
    public class ValueControlCustomVM : ValueControlTextVM
    {
        private IMessageBoxService m_messageBoxService;
        private IValueControlCustom m_valueControl;
        /// <summary>
        /// Gets or sets the show value command.
        /// </summary>
        public ICommand CmdEdit { get; set; }
        /// <summary>
        /// Gets the caption of the button in the control.
        /// </summary>
        public string ButtonCaption { get; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is editable.
        /// </summary>
        public bool IsEditable { get; set; }

        /// <summary>
        /// Create a new instance of the ValueControlCustomVM class.
        /// </summary>
        /// <param name="valueControl">A value control.</param>
        /// <param name="model">The model.</param>
        /// <param name="messageBoxService">The message box service.</param>
        public ValueControlCustomVM(IValueControlCustom valueControl,LogicSentenceItem model,IMessageBoxService messageBoxService)
            :base(model)
        {
            Ensure.ParamNotNull(messageBoxService,"messageBoxService");
            m_messageBoxService = messageBoxService;
            m_valueControl = valueControl;
            ButtonCaption = valueControl.ButtonCaption;
            // Decides whether the value may also be typed in directly rather than only set through
            // the editor.
            IsEditable = valueControl.IsManualEditAllowed;
            CmdEdit = new RelayCommand(OnEditButtonClick);
        }

        private void OnEditButtonClick()
        {
            try
            {
                // The editor gets the current value and its result replaces it; if it throws, the
                // value is left unchanged and the error is shown.
                Value = m_valueControl.Edit(Value);
            }
            catch (Exception e)
            {
                m_messageBoxService.Show(e, Properties.Resources.IDS_ERROR_EDIT_VALUE);
            }

        }
    }
}
